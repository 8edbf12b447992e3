/*
 * Runs the in-game tutorial as a linear sequence of TutorialStep children and shows one at a time.
 * Start collects and hides every step. Only in tutorial mode does it show the first step and
 * schedule the second after four seconds. Steps call AdvanceStep when their goal is met, and
 * gameplay events are passed on to the current step. Five milestone analytics events are guarded
 * by flags saved in persistent prefs, so each is sent at most once per profile; skipping the
 * tutorial sends whichever remain.
 */
using dalratra;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Child steps in hierarchy order, inactive ones included; this order is the tutorial order.
	/// </summary>
	private TutorialStep[] steps;

	/// <summary>
	/// Index into steps of the current step; -1 before the first AdvanceStep.
	/// </summary>
	private int stepIdx;

	/// <summary>
	/// Current step; null before the first advance, and it stays the last shown step once the index
	/// passes the end.
	/// </summary>
	internal TutorialStep step;

	/// <summary>
	/// Read every frame by the BotWithFireball step, which advances when it is true; the
	/// PlayerUseFireBall step clears it.
	/// </summary>
	public bool touchTutorialFire;

	public GameObject SkipButton;

	public TutorialTips tips;

	public static TutorialManager instance;

	public const string NoviceGuide1stStateKey = "NoviceGuide1stStateKey";

	public const string NoviceGuide2ndStateKey = "NoviceGuide2ndStateKey";

	public const string NoviceGuide3rdStateKey = "NoviceGuide3rdStateKey";

	public const string NoviceGuide4thStateKey = "NoviceGuide4thStateKey";

	public const string NoviceGuide5thStateKey = "NoviceGuide5thStateKey";

	private bool NoviceGuide1stState
	{
		get
		{
			// Any non-zero stored value counts as done; a missing key defaults to 0, meaning not
			// done.
			return PlayfabPrefs.GetInt("NoviceGuide1stStateKey", 0) != 0;
		}
		set
		{
			PlayfabPrefs.SetInt("NoviceGuide1stStateKey", (!value) ? 0 : 1, true);
		}
	}

	private bool NoviceGuide2ndState
	{
		get
		{
			return PlayfabPrefs.GetInt("NoviceGuide2ndStateKey", 0) != 0;
		}
		set
		{
			PlayfabPrefs.SetInt("NoviceGuide2ndStateKey", value ? 1 : 0, true);
		}
	}

	private bool NoviceGuide3rdState
	{
		get
		{
			return PlayfabPrefs.GetInt("NoviceGuide3rdStateKey", 0) != 0;
		}
		set
		{
			PlayfabPrefs.SetInt("NoviceGuide3rdStateKey", (!value) ? 0 : 1, true);
		}
	}

	private bool NoviceGuide4thState
	{
		get
		{
			return PlayfabPrefs.GetInt("NoviceGuide4thStateKey", 0) != 0;
		}
		set
		{
			PlayfabPrefs.SetInt("NoviceGuide4thStateKey", value ? 1 : 0, true);
		}
	}

	private bool NoviceGuide5thState
	{
		get
		{
			return PlayfabPrefs.GetInt("NoviceGuide5thStateKey", 0) != 0;
		}
		set
		{
			PlayfabPrefs.SetInt("NoviceGuide5thStateKey", value ? 1 : 0, true);
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Skip button visibility follows a remote switch, but the button is hidden again below
		// outside tutorial mode.
		if (Yodo1OnlineManager.OpenSkipTutorial)
		{
			SkipButton.SetActive(true);
		}
		else
		{
			SkipButton.SetActive(false);
		}
		steps = GetComponentsInChildren<TutorialStep>(true);
		for (int i = 0; i < steps.Length; i++)
		{
			steps[i].Hide();
		}
		if (!GameModeManager.instance.inTutorial)
		{
			tips.gameObject.SetActive(false);
			SkipButton.SetActive(false);
			return;
		}
		// Starting at -1 makes the first AdvanceStep show steps[0].
		stepIdx = -1;
		AdvanceStep();
		// If the player is still on step 0 after four seconds, step 1 is shown automatically;
		// otherwise the scheduled call does nothing.
		Invoke("AutoStartSecondStep", 4f);
	}

	private void AutoStartSecondStep()
	{
		if (stepIdx == 0)
		{
			AdvanceStep();
		}
	}

	public void AdvanceStep()
	{
		// The index moves even past the end; in that case the old step stays visible and nothing
		// new is shown.
		stepIdx++;
		if (step)
		{
			// Logs the completion event of the step being left before switching to the next one.
			PlayfabManager.instance.LogEvent(step.onCompleteAnalyticsEventName);
		}
		if (stepIdx < steps.Length)
		{
			if (step != null)
			{
				step.Hide();
			}
			step = steps[stepIdx];
			step.Show();
		}
	}

	public static bool HasPlayedTutorial()
	{
		return true;
	}

	public void OnNPCCollected()
	{
		step.OnNPCCollected();
	}

	public void OnSkillSelected()
	{
		step.OnSkillSelected();
	}

	public void OnKilledBot()
	{
		step.OnKilledBot();
	}

	public void OnStunnedBot()
	{
		step.OnStunnedBot();
	}

	public void OnBlock()
	{
		step.OnBlock();
	}

	public bool BotIsChargeDamageableOnly()
	{
		return step is TutorialStep_KillBotWithCharge;
	}

	/// <summary>
	/// Returns the first step in hierarchy order whose hudElement matches, or null.
	/// </summary>
	public TutorialStep GetStep(TutorialStep.HUDElementsToEnable type)
	{
		for (int i = 0; i < steps.Length; i++)
		{
			if (steps[i].hudElement == type)
			{
				return steps[i];
			}
		}
		return null;
	}

	public void SkipTutorial()
	{
		PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null, GUIUtils.GetTermTranslation("NoviceTutrialTips_Tip"), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.Default, delegate
		{
			// Setting the index to Length-2 makes the next advance show the last step. E.g. with
			// 10 steps the index becomes 8, and AdvanceStep raises it to 9 and shows steps[9].
			// This runs only after the player confirms the popup.
			stepIdx = steps.Length - 2;
			AdvanceStep();
			AnalyticsEventSkipGuide();
		});
		MenuManager.instance.popupController.PopupOrQueue(popupInfo);
	}

	public void AnalyticsEvent1st()
	{
		// The saved flag makes this milestone send at most once per profile, even if the tutorial
		// is replayed.
		if (NoviceGuide1stState)
		{
			return;
		}
		NoviceGuide1stState = true;
		Yodo1SdkManager.Instance.SwrveAnalyticsData("NoviceGuide.1stStep");
	}

	public void AnalyticsEvent2nd()
	{
		if (!NoviceGuide2ndState)
		{
			NoviceGuide2ndState = true;
			Yodo1SdkManager.Instance.SwrveAnalyticsData("NoviceGuide.2ndStep");
		}
	}

	public void AnalyticsEvent3rd()
	{
		if (!NoviceGuide3rdState)
		{
			NoviceGuide3rdState = true;
			Yodo1SdkManager.Instance.SwrveAnalyticsData("NoviceGuide.3rdStep");
		}
	}

	public void AnalyticsEvent4th()
	{
		if (!NoviceGuide4thState)
		{
			NoviceGuide4thState = true;
			Yodo1SdkManager.Instance.SwrveAnalyticsData("NoviceGuide.4thStep");
		}
	}

	public void AnalyticsEvent5th()
	{
		if (!NoviceGuide5thState)
		{
			NoviceGuide5thState = true;
			// Rank information is derived from the current Elo and the number of ranked games
			// completed.
			Yodo1SdkManager.Instance.SwrveAnalyticsData("NoviceGuide.5thStep");
			LevelIconStats.LevelIcon levelIconStatsForElo = Singleton<LevelIconStats>.Instance.GetLevelIconStatsForElo(PlayerProfile.GetElo(), PlayerProfile.GetStatInt(PlayerProfileStats.GamesRankedCompleted, 0));
			Yodo1SdkManager.Instance.SwrveAnalyticsData("UserLevel" + "." + 1);
			Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>
			{
				{
					"Prop_UserLevel",
					"1"
				}
			});
			Yodo1SdkManager.Instance.SwrveAnalyticsData("EloLevel" + "." + levelIconStatsForElo.rankName.ToLower() + "_" + levelIconStatsForElo.romanLevel);
			Yodo1SdkManager.Instance.ToutiaoAnalyticsData("update_level", "level", "1");
			Yodo1SdkManager.Instance.ToutiaoAnalyticsData("update_level", "elo", levelIconStatsForElo.rankName.ToLower() + "_" + levelIconStatsForElo.arabiclevel);
		}
	}

	public void AnalyticsEventSkipGuide()
	{
		Yodo1SdkManager.Instance.SwrveAnalyticsData("NoviceGuide.SkipGuide");
		// Each of these sends only the milestones not yet recorded, so skipping after reaching
		// some milestones fills in just the rest.
		AnalyticsEvent1st();
		AnalyticsEvent2nd();
		AnalyticsEvent3rd();
		AnalyticsEvent4th();
		AnalyticsEvent5th();
	}
}
