/*
 * Draws one scoreboard row. The scoreboard calls Refresh with the controller's 0-based rank, which
 * updates the name, score and rank text. It then either starts an animated move to that row or
 * parks the row outside the visible ranks, and Update eases the row toward its target. Outside 5v5
 * it also shows a crown on the rank-0 player.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDScoreboardEntry : MonoBehaviour
{
	[Header("Hierarchy")]
	[SerializeField]
	private Text positionText;
	[SerializeField]
	private Text playerNameText;
	[SerializeField]
	private Text scoreText;
	[Header("Movement")]
	[SerializeField]
	private float topMostYPos = -40f;
	[SerializeField]
	private float rowHeight = 30f;
	[SerializeField]
	private float moveSpeed = 1f;
	[SerializeField]
	private AnimationCurve moveCurve;

	internal int position = -1;

	private int score = -1;

	private RectTransform rectTransform;

	private float moveFromY;

	private float moveToY;

	private float moveProgess;

	private Vector2 anchoredPos;

	private int highestPosToShow;

	private const int minCrownScore = 50;

	public Controller controller
	{
		get;
		private set;
	}

	public void Init(Controller a_playerController, int a_highestPosToShow)
	{
		controller = a_playerController;
		highestPosToShow = a_highestPosToShow;
		if (rectTransform == null)
		{
			rectTransform = GetComponent<RectTransform>();
		}
		anchoredPos = new Vector2(0f, highestPosToShow);
		playerNameText.text = string.Empty;
		RefreshColor();
	}

	public void RefreshColor()
	{
		if (!controller.isBot)
		{
			// The suffix is appended only once, however often the colour is refreshed.
			if (!base.gameObject.name.Contains("OWN"))
			{
				base.gameObject.name += " (OWN PLAYER)";
			}
			playerNameText.color = Color.yellow;
		}
		else if (GameModeManager.instance.teamsEnabled)
		{
			bool isAlly = controller.team == PlayerController.localInstance.team;
			playerNameText.color = (isAlly ? Global.settings.allyNameColour : Global.settings.enemyNameColour);
		}
		else
		{
			playerNameText.color = Color.white;
		}
	}

	private float GetScoreboardPosY(int a_position)
	{
		// Row 0 sits at topMostYPos; e.g. the defaults -40 and 30 put row 2 at -100.
		return topMostYPos - (float)a_position * rowHeight;
	}

	public void Refresh(int a_position)
	{
		if (!controller.isBot)
		{
			playerNameText.text = SaveGameBase<SaveGameAccountInfo>.Instance.DisplayName;
		}
		else if (string.IsNullOrEmpty(playerNameText.text))
		{
			playerNameText.text = controller.playerNameString;
		}
		int score = controller.score;
		// score starts at -1, so the first Refresh always writes the text.
		if (this.score != score)
		{
			this.score = score;
			scoreText.text = this.score.ToString();
		}
		if (position != a_position)
		{
			position = a_position;
			positionText.text = (position + 1).ToString();
			// Visible rows animate from their current y to the row's slot.
			if (position < highestPosToShow)
			{
				controller.isInScoreboard = true;
				moveFromY = anchoredPos.y;
				moveToY = GetScoreboardPosY(position);
				moveProgess = 0f;
				base.gameObject.SetActive(true);
			}
			else
			{
				controller.isInScoreboard = false;
				if (!controller.isBot)
				{
					// Non-bot rows past the cutoff stay half a row under the last visible slot:
					// the defaults give -40 - 6.5 * 30 = -235.
					anchoredPos.y = topMostYPos - ((float)highestPosToShow + 0.5f) * rowHeight;
				}
				else
				{
					base.gameObject.SetActive(false);
					anchoredPos.y = GetScoreboardPosY(position);
				}
				// Progress 1 stops Update from moving this row.
				moveProgess = 1f;
				rectTransform.anchoredPosition = anchoredPos;
			}
		}
		if (!GameModeManager.instance.inTEAM_5V5 && controller && controller.controlledPlayer && controller.controlledPlayer.artContainer)
		{
			// The crown is created once per player and after that only toggled; it shows for rank
			// 0 with a score of at least 50.
			if (controller.controlledPlayer.m_crownObj == null)
			{
				ArtContainer artContainer = controller.controlledPlayer.artContainer;
				controller.controlledPlayer.m_crownObj = Object.Instantiate(artContainer.Crown, artContainer.artObject.gameObject.transform.parent, worldPositionStays: false);
				controller.controlledPlayer.m_crownObj.transform.localPosition = new Vector3(0f, 3f, 0f);
				controller.controlledPlayer.m_crownObj.transform.localScale = Vector3.one * 2f;
			}
			controller.controlledPlayer.m_crownObj.SetActive(position == 0 && controller.score >= minCrownScore);
		}
	}

	private void Update()
	{
		if (moveProgess < 0.999999f)
		{
			moveProgess += moveSpeed * Time.deltaTime;
			if (moveProgess > 1f)
			{
				moveProgess = 1f;
			}
			// LerpUnclamped lets curve values outside 0..1 overshoot the target; with moveSpeed 1
			// a move lasts one second.
			anchoredPos.y = Mathf.LerpUnclamped(moveFromY, moveToY, moveCurve.Evaluate(moveProgess));
			rectTransform.anchoredPosition = anchoredPos;
		}
	}
}
