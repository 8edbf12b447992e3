using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tip box of the tutorial HUD. Steps set its text and move it to a screen corner so it does not
/// cover what the step asks for.
/// </summary>
public class TutorialTips : MonoBehaviour
{
	public enum Edge
	{
		TopLeft,
		BottomLeft
	}

	public Text des;

	[SerializeField]
	private Vector2 margin = new Vector2(20f, 20f);

	/// <summary>
	/// Anchors the box to the corner and sets it inside by the margin; the box's pivot is its centre.
	/// </summary>
	public void RectPos(Edge a_edge)
	{
		RectTransform rect = GetComponent<RectTransform>();
		float top = a_edge == Edge.TopLeft ? 1f : 0f;
		rect.anchorMin = new Vector2(0f, top);
		rect.anchorMax = new Vector2(0f, top);
		float x = rect.sizeDelta.x * 0.5f + margin.x;
		float y = rect.sizeDelta.y * 0.5f + margin.y;
		rect.anchoredPosition = new Vector2(x, a_edge == Edge.TopLeft ? -y : y);
	}
}
