/*
 * Runs the in-match scoreboard. Each joining controller gets a pooled HUDScoreboardEntry keyed by
 * its PlayerId. A coroutine re-sorts the controller list at a fixed interval, gives each entry its
 * rank, and tracks the leader and the highest-level player. In team modes it also keeps both team
 * totals, updates their labels and feed messages, and ends the game at the win score.
 * OnPlayerJoined and OnPlayerLeft change controllers and entries together, because the refresh
 * loop looks up an entry for every listed controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDScoreboard : MonoBehaviour
{
	[SerializeField]
	private float refreshRateFreeForAll = 1f;
	[SerializeField]
	private float refreshRateTeamMode = 0.5f;
	[Header("Hierarchy")]
	[SerializeField]
	private GameObject freeForAllModeContainer;
	[SerializeField]
	private GameObject teamModeContainer;
	[SerializeField]
	private RectTransform teamModeImgBackground;
	[Header("Free-For-All Mode")]
	[SerializeField]
	private GameObject entryPrefab;
	[SerializeField]
	private int entriesToShow = 6;
	private List<Controller> controllers = new List<Controller>();
	public Dictionary<int, HUDScoreboardEntry> entries = new Dictionary<int, HUDScoreboardEntry>();
	private RecycleStack recyclePool = new RecycleStack();
	/// <summary>
	/// Orders controllers best first by score, then level, then xp. Health and then PlayerId break
	/// ties only when both have a controlled player; otherwise such ties return 0.
	/// </summary>
	public static System.Comparison<Controller> ScoreComparison = delegate(Controller x, Controller y)
	{
		int order = y.score.CompareTo(x.score);
		if (order == 0)
		{
			order = y.level.CompareTo(x.level);
			if (order == 0)
			{
				order = y.xp.CompareTo(x.xp);
				if (order == 0 && y.controlledPlayer != null && x.controlledPlayer != null)
				{
					order = y.controlledPlayer.health.CompareTo(x.controlledPlayer.health);
					if (order == 0)
					{
						order = y.PlayerId.CompareTo(x.PlayerId);
					}
				}
			}
		}
		return order;
	};
	/// <summary>
	/// Puts controllers still alive (player present and not dead) before those who are out. Two
	/// alive ones compare equal, and two out ones sort by ascending battleRoyalePlacement.
	/// </summary>
	public static System.Comparison<Controller> BRComparison = delegate(Controller a, Controller b)
	{
		bool aIsOut = a.controlledPlayer == null || a.controlledPlayer.isDead;
		bool bIsOut = b.controlledPlayer == null || b.controlledPlayer.isDead;
		if (!(aIsOut || bIsOut))
		{
			return 0;
		}
		if (!aIsOut)
		{
			return -1;
		}
		if (!bIsOut)
		{
			return 1;
		}
		return a.battleRoyalePlacement.CompareTo(b.battleRoyalePlacement);
	};
	/// <summary>
	/// PlayerId of the controller currently flagged as highest level; it is 0 after that player
	/// leaves, so the next refresh picks anew.
	/// </summary>
	private int highestLevelPlayerId;
	[Header("Team Mode")]
	[SerializeField]
	private Text ownTeamsScoreLabel;
	[SerializeField]
	private Animator ownTeamScoreAnim;
	[SerializeField]
	private Text otherTeamsScoreLabel;
	[SerializeField]
	private Animator otherTeamScoreAnim;
	[SerializeField]
	private RectTransform ownTeams;
	[SerializeField]
	private RectTransform otherTeams;
	private int highestLevel = -1;
	internal int ownTeamsScore_part1;
	internal int ownTeamsScore_part2;
	/// <summary>
	/// The total is stored as two ints that sum to it. The setter splits the value into a random
	/// first part in [0, value) plus the remainder, e.g. 10 may become 3 and 7, and the getter adds
	/// them back.
	/// </summary>
	internal int ownTeamsScore
	{
		get
		{
			return ownTeamsScore_part1 + ownTeamsScore_part2;
		}
		set
		{
			int part1 = UnityEngine.Random.Range(0, value);
			ownTeamsScore_part1 = part1;
			ownTeamsScore_part2 = value - part1;
		}
	}
	internal int otherTeamsScore;
	public static HUDScoreboard instance;

	public static Controller leaderController
	{
		get;
		private set;
	}

	private void Awake()
	{
		if (instance != null)
		{
			throw new UnityException("Singleton instance already exists");
		}
		instance = this;
	}

	private void Start()
	{
		freeForAllModeContainer.SetActive(value: true);
		teamModeContainer.SetActive(GameModeManager.instance.teamsEnabled);
		StartCoroutine(RefreshLoopFFA());
		// In 5v5 the background is mirrored around Y, and the two team score groups swap sides
		// depending on whether the local player spawns at the top.
		if (GameModeManager.instance.inTEAM_5V5 && SpawnPosManager.instance)
		{
			if (SpawnPosManager.instance.isPlayerInTop)
			{
				teamModeImgBackground.rotation = Quaternion.Euler(0f, 0f, 0f);
				ownTeams.anchoredPosition = new Vector3(-205f, -5f, 0f);
				otherTeams.anchoredPosition = new Vector3(205f, -5f, 0f);
			}
			else
			{
				teamModeImgBackground.rotation = Quaternion.Euler(0f, 180f, 0f);
				otherTeams.anchoredPosition = new Vector3(-84f, -5f, 0f);
				ownTeams.anchoredPosition = new Vector3(84f, -5f, 0f);
			}
		}
	}

	private System.Collections.IEnumerator RefreshLoopFFA()
	{
		// One WaitForSeconds is reused, and the interval is read only once, so later changes to
		// refreshRateFreeForAll do not apply.
		WaitForSeconds pause = new WaitForSeconds(refreshRateFreeForAll);
		while (true)
		{
			yield return pause;
			if (PhotonGameController.instance.isGameEnded)
			{
				break;
			}
			controllers.Sort(ScoreComparison);
			// Reset on each pass, and only a strictly higher level takes over, so among equal
			// levels the earliest in sort order gets the flag; e.g. sorted levels 3, 5, 5 flag the
			// first 5.
			highestLevel = 0;
			for (int i = 0; i < controllers.Count; i++)
			{
				Controller controller = controllers[i];
				int playerId = controller.PlayerId;
				// Every controller in the list needs an entry under its PlayerId, or this lookup
				// throws.
				entries[playerId].Refresh(i);
				if (controller.controlledPlayer != null)
				{
					if (i == 0)
					{
						leaderController = controller;
					}
					int level = controller.level;
					if (level > highestLevel)
					{
						// The leader indicator is told only when the holder changes, and never in
						// 5v5.
						if (playerId != highestLevelPlayerId)
						{
							if (!GameModeManager.instance.inTEAM_5V5)
							{
								Player.UpdateLeaderIndicator(playerId);
							}
							highestLevelPlayerId = playerId;
						}
						highestLevel = level;
					}
				}
			}
		}
	}

    public void OnScoreAdded(Controller a_controllerGettingScore, byte a_scoreAmount)
    {
        if (!GameModeManager.instance.teamsEnabled)
        {
            return;
        }
        // Threshold for the close-to-victory message: the win score minus a configured margin,
        // e.g. 100 - 20 = 80.
        int scoreToWin = GameModeManager.instance.GetScoreToWin() - dalratra.Singleton<DefaultVariables>.Instance.GetInt("ScoreBeforeAlmostWinning");
        if (a_controllerGettingScore.team == PlayerController.localInstance.team)
        {
            // The old total is kept so each message fires only on the update that crosses its
            // threshold, e.g. 78 plus 5 crosses 80 once.
            int ownTeamsScore = this.ownTeamsScore;
            this.ownTeamsScore += a_scoreAmount;
            if (ownTeamsScore < scoreToWin && this.ownTeamsScore >= scoreToWin)
            {
                HUDManager.instance.teamFeed.ShowOwnTeamCloseVictory();
            }
            // The winning message fires when the own total moves from at most the other total to
            // above it.
            if (this.ownTeamsScore > this.otherTeamsScore && ownTeamsScore <= this.otherTeamsScore)
            {
                HUDManager.instance.teamFeed.ShowOwnTeamIsWinning();
            }
            this.ownTeamsScoreLabel.text = ((this.ownTeamsScore >= GameModeManager.instance.GetScoreToWin()) ? GameModeManager.instance.GetScoreToWin().ToString() : this.ownTeamsScore.ToString());
            if (this.ownTeamScoreAnim != null)
            {
                this.ownTeamScoreAnim.Play("Pulse");
            }
            // Reaching the win score ends the game; the other team's branch mirrors this.
            if (this.ownTeamsScore >= GameModeManager.instance.GetScoreToWin())
            {
                PhotonGameController.instance.GameEnded();
                return;
            }
        }
        else
        {
            int otherTeamsScore = this.otherTeamsScore;
            this.otherTeamsScore += a_scoreAmount;
            if (otherTeamsScore < scoreToWin && this.otherTeamsScore >= scoreToWin)
            {
                HUDManager.instance.teamFeed.ShowOtherTeamCloseVictory();
            }
            if (this.otherTeamsScore > this.ownTeamsScore && otherTeamsScore <= this.ownTeamsScore)
            {
                HUDManager.instance.teamFeed.ShowOwnTeamIsLosing();
            }
            this.otherTeamsScoreLabel.text = ((this.otherTeamsScore >= GameModeManager.instance.GetScoreToWin()) ? GameModeManager.instance.GetScoreToWin().ToString() : this.otherTeamsScore.ToString());
            if (this.otherTeamScoreAnim != null)
            {
                this.otherTeamScoreAnim.Play("Pulse");
            }
            if (this.otherTeamsScore >= GameModeManager.instance.GetScoreToWin())
            {
                PhotonGameController.instance.GameEnded();
            }
        }
    }

	private void OnDestroy()
	{
		recyclePool.Clear();
	}

	public void OnPlayerJoined(Controller a_controller)
	{
		if (PhotonGameController.instance.isGameEnded)
		{
			return;
		}
		controllers.Add(a_controller);
		// Entries are reused from the pool, reparented under the free-for-all container with a
		// reset transform, and told to show only the first entriesToShow ranks.
		Transform transform = recyclePool.RetrieveOrCreate(entryPrefab, setActive: true).transform;
		Helpers.ParentAndResetTransform(transform, freeForAllModeContainer.transform);
		HUDScoreboardEntry component = transform.GetComponent<HUDScoreboardEntry>();
		component.Init(a_controller, entriesToShow);
		// PlayerIds must be unique, since Dictionary.Add throws on a repeated key.
		entries.Add(a_controller.PlayerId, component);
	}

	public void RefreshEntryColor(Controller a_controller)
	{
		if (PhotonGameController.instance.isGameEnded)
		{
			return;
		}
		foreach (HUDScoreboardEntry value in entries.Values)
		{
			if (value.controller == a_controller)
			{
				value.RefreshColor();
				break;
			}
		}
	}

	public void OnPlayerLeft(Controller a_controller)
	{
		if (a_controller == null)
		{
			return;
		}
		if (PhotonGameController.instance.isGameEnded)
		{
			return;
		}
		int playerId = a_controller.PlayerId;
		if (!entries.ContainsKey(playerId))
		{
			return;
		}
		// Clearing the holder lets the next refresh assign the flag and notify the leader
		// indicator again.
		if (playerId == highestLevelPlayerId)
		{
			highestLevelPlayerId = 0;
			highestLevel = -1;
		}
		HUDScoreboardEntry hUDScoreboardEntry = entries[playerId];
		controllers.Remove(a_controller);
		entries.Remove(playerId);
		// The Unity null check skips entries whose GameObject is already destroyed; live ones go
		// back to the pool for reuse.
		if (hUDScoreboardEntry != null && hUDScoreboardEntry.gameObject)
		{
			recyclePool.Recycle(hUDScoreboardEntry.gameObject);
		}
	}
}
