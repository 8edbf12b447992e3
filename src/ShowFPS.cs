/*
 * Counts frames in Update and, every 0.1 seconds of real time, turns the count into a
 * frames-per-second figure that OnGUI draws in large red text; both steps run only while IsShowFPS
 * is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour
{
	private float m_LastUpdateShowTime = 0f;
	private float m_UpdateShowDeltaTime = 0.1f;
	private int m_FrameUpdate = 0;
	private float m_FPS = 0;

	private readonly bool IsShowFPS = false;

	void Start()
	{
		if (IsShowFPS)
		{ m_LastUpdateShowTime = Time.realtimeSinceStartup; }
	}

	void OnGUI()
	{
		if (IsShowFPS)
		{
			GUIStyle fontColor = new GUIStyle();

			fontColor.normal.textColor = new Color(1, 0, 0);

			fontColor.fontSize = 60;

			GUI.Label(new Rect(Screen.width / 2 - 100, 100, 100, 100), "FPS:" + m_FPS.ToString("f2"), fontColor);
		}
	}

	void Update()
	{
		if (IsShowFPS)
		{
			m_FrameUpdate++;

			if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
			{
				// Six frames over 0.1 seconds gives 60 FPS; the frame counter and start time then
				// reset for the next window.
				m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
				m_FrameUpdate = 0;
				m_LastUpdateShowTime = Time.realtimeSinceStartup;
			}
		}
	}
}
