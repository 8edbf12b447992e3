/*
 * Tracks the frame rate using unscaled real time: once more than fpsUpdateInterval seconds have
 * passed, Update recomputes the rate over that window and the average since Start, then starts a
 * new window. Toggle switches the component off, which stops Update and freezes the last values.
 */
using UnityEngine;

public class Framerate : MonoBehaviour
{
    private const string FORMAT = "FPS: {0:F1}\nAVG: {1:F1}";

    [SerializeField]
    private float fpsUpdateInterval = 0.5f;// How often should the number update?

    internal float m_fpsRecent;
    private float m_startTimeRecent;
    private int m_startFrameCountRecent;
    private float m_fpsOverall;
    private float m_startTimeOverall;
    private float m_startFrameCountOverall;
    /// <summary>
    /// Set by whichever instance ran Awake last.
    /// </summary>
    public static Framerate Instance;

    private void Awake()
    {
        Instance = this;
    }
    public void Toggle()
    {
        enabled = !enabled;
    }

    private void Start()
    {
        m_startTimeOverall = m_startTimeRecent = Time.realtimeSinceStartup;
        m_startFrameCountOverall = m_startFrameCountRecent = Time.frameCount;
    }

    private void Update()
    {
        // Measure average frames per second
        var currentTime = Time.realtimeSinceStartup;
        var timeSpan = currentTime - m_startTimeRecent;
        // Example: 36 frames over 0.6 s gives 36 / 0.6 = 60 frames per second.
        if (timeSpan > fpsUpdateInterval)
        {
            int frameCount = Time.frameCount;
            m_fpsRecent = ((frameCount - m_startFrameCountRecent) / timeSpan);
            m_fpsOverall = ((frameCount - m_startFrameCountOverall) / (currentTime - m_startTimeOverall));
            m_startTimeRecent = currentTime;
            m_startFrameCountRecent = frameCount;
        }
    }
}
