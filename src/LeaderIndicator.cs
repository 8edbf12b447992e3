/*
 * Places an arrow at the screen edge that points toward the target transform set through
 * SetLeadersTransform. The arrow is hidden while that target is near or absent. Each frame, the
 * offset to the target sets the arrow's anchor around the canvas centre and its rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderIndicator : MonoBehaviour
{
	[Header("Hierarchy")]
	[SerializeField]
	private RectTransform parentRectTransform;
	[SerializeField]
	private RectTransform mainCanvasTransform;
	[SerializeField]
	private RectTransform arrowTransform;
	[SerializeField]
	private GameObject enableInTeamMode;
	private RectTransform leadersTransform;
	[Header("Tuning")]
	[SerializeField]
	private float cutOffWidth = 9f;
	[SerializeField]
	private float cutOffHeight = 5f;
	private Vector3 arrowEulerAngles = Vector3.zero;
	private Vector3 leaderDirection;
	private Vector2 anchoredPosition;
	[SerializeField]
	private Color alliedFlagColour;
	[SerializeField]
	private Color enemyFlagColour;
	[SerializeField]
	private Image[] teamTintImages;
	private bool isVisible;
	[Range(0f, 1f)]
	[SerializeField]
	private float radius;

	public static LeaderIndicator instance;

	public void SetLeadersTransform(RectTransform a_leadersTransform, bool? a_friendly = null)
	{
		enableInTeamMode.SetActive(GameModeManager.instance.teamsEnabled);
		leadersTransform = a_leadersTransform;
		// Without a_friendly the tint stays as it was; otherwise every tint image takes the ally
		// or enemy colour.
		if (a_friendly.HasValue)
		{
			for (int i = 0; i < teamTintImages.Length; i++)
			{
				teamTintImages[i].color = ((!a_friendly.Value) ? enemyFlagColour : alliedFlagColour);
			}
		}
	}

	private void Awake()
	{
		if (instance != null)
		{
			throw new UnityException("Singleton instance already exists");
		}
		instance = this;
		isVisible = false;
		mainCanvasTransform.gameObject.SetActive(value: false);
		enableInTeamMode.SetActive(GameModeManager.instance.teamsEnabled);
	}

	private void Update()
	{
		if (leadersTransform != null)
		{
			leaderDirection = leadersTransform.position - parentRectTransform.position;
			float value = Mathf.Abs(leaderDirection.x);
			float value2 = Mathf.Abs(leaderDirection.y);
			// Inside the cutoff box, by default |dx| under 9 and |dy| under 5, the target counts
			// as close and the arrow is hidden.
			if (value < cutOffWidth && value2 < cutOffHeight)
			{
				if (isVisible)
				{
					isVisible = false;
					mainCanvasTransform.gameObject.SetActive(value: false);
				}
			}
			else
			{
				leaderDirection.Normalize();
				// The direction is unit length, so radius 0.5 reaches the edge; e.g. direction (1,
				// 0) with radius 0.4 gives anchor (0.9, 0.5).
				anchoredPosition.x = 0.5f + leaderDirection.x * radius;
				anchoredPosition.y = 0.5f + leaderDirection.y * radius;
				mainCanvasTransform.anchorMin = (mainCanvasTransform.anchorMax = anchoredPosition);
				// Atan2(-x, y) converted to degrees gives 0 for a target straight up and -90 for
				// one to the right.
				arrowEulerAngles.z = Mathf.Atan2(0f - leaderDirection.x, leaderDirection.y) * 57.29578f;
				arrowTransform.localEulerAngles = arrowEulerAngles;
				if (!isVisible)
				{
					isVisible = true;
					mainCanvasTransform.gameObject.SetActive(value: true);
				}
			}
		}
		else if (isVisible)
		{
			isVisible = false;
			mainCanvasTransform.gameObject.SetActive(value: false);
		}
	}
}
