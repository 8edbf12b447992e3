/*
 * Extends the health bar over a player with name, level and XP, skill charge bars, a collected
 * stat pip star display and a status effect indicator. Init binds the player and picks name,
 * colour and game mode layout, ResetBar clears everything back to a start state, and Update runs
 * the XP animation and counts down active status effects. Status effects sit in a list, and which
 * one is shown is decided by its index in statusEffectDisplayPriority, the lower index winning.
 * The duration bar follows that winner, and the player's name is hidden while any effect is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public sealed class StatsBar : HealthBar
{
	private List<StatusEffectAndDuration> statusEffects = new List<StatusEffectAndDuration>();

	[Header("Tuning")]
	public float lerpDurationXP = 0.2f;

	[Header("Hierarchy")]
	[SerializeField]
	private GameObject progressCircleHierarchy;
	[SerializeField]
	private GameObject maxAmountHierarchy;
	[SerializeField]
	private Text maxText;

	[SerializeField]
	private GameObject battleRoyaleHierarchy;
	[SerializeField]
	private GameObject notBattleRoyaleHierarchy;

	[SerializeField]
	Image xpBar;
	[SerializeField]
	Text amountLabel;

	public Text playerName;
	Controller player;

	[SerializeField]
	Animator levelAnimator;
	[SerializeField]
	Animator maxLevelAnimator;

	[SerializeField]
	private Transform emoteParent;

	public CanvasGroup canvasGroup;

	[Header("Stat pips")]
	[SerializeField]
	private Text statPipsCollectedText;
	[SerializeField]
	private GameObjectWithIndex[] statPipAmountDisplays;
	[SerializeField]
	private GameObject onStatPipCollectedPFX;

	[Header("Skill charge bars")]
	[SerializeField]
	private Image[] chargeBars;
	[SerializeField]
	private GameObject[] chargeBarContainers;
	[SerializeField]
	private GameObject[] chargeFilledPFX;

	[Header("Status Effects")]
	[SerializeField]
	private GameObject stunnedStatus;
	[SerializeField]
	private GameObject counteringStatus;
	[SerializeField]
	private GameObject immuneStatus;
	[SerializeField]
	private GameObject statusDurationBarRoot;
	[SerializeField]
	private Image statusDurationBar;
	[SerializeField]
	private List<StatusEffectTypes> statusEffectDisplayPriority;

	public RectTransform GetMainRectTransform()
	{
		return amountLabel.rectTransform;
	}
	
	protected override void Awake()
	{
		base.Awake();

		// A default speed until LerpXPTo replaces it with one scaled to the gap.
		lerpSpeedXP = 1f / lerpDurationXP;

		if (statPipsCollectedText)
		{
			statPipsCollectedText.text = "0";
		}
        
		// At start only the first star display is shown, matching the "0" count.
		if (statPipAmountDisplays.Length > 0)
		{
			statPipAmountDisplays[0].gameObject.SetActive(true);
			for (int i = 1; i < statPipAmountDisplays.Length; i++)
			{
				statPipAmountDisplays[i].gameObject.SetActive(false);
			}	
		}
		
		if (onStatPipCollectedPFX)
		{
			onStatPipCollectedPFX.SetActive(false);
		}
	}

	void OnEnable()
	{
		// OnEnable can fire before Init, so nothing runs until a player is bound; after that a
		// human player's name is refreshed from the account.
		if (player == null)
			return;

		if (!player.isBot)
		{
			string playerName = SaveGameAccountInfo.Instance.DisplayName;
			SetName(playerName);
		}
	}

	public override void Init(Controller a_player, bool? a_allied, int a_maxAmount)
	{
		base.Init(a_player, a_allied, a_maxAmount);

		string playerName = a_player.playerNameString;
		// Human players show the account display name; bots keep their own name string.
		if (!a_player.isBot)
		{
			playerName = SaveGameAccountInfo.Instance.DisplayName;
		}

		SetName(playerName);

		maxAmount = a_maxAmount;
		player = a_player;

		bool battleRoyaleGamemode = GameModeManager.instance.inBattleRoyale;
		if (battleRoyaleHierarchy)
		{
			battleRoyaleHierarchy.SetActive(battleRoyaleGamemode);
		}
		if (notBattleRoyaleHierarchy)
		{
			notBattleRoyaleHierarchy.SetActive(!battleRoyaleGamemode);
		}
	}

	public void SetName(string a_playerNameString)
	{
		playerName.text = a_playerNameString;
	}

	public override void SetTeam(bool? a_allied)
	{
		base.SetTeam(a_allied);
		// A null team means the player's own bar, which uses its own name colour.
		if (a_allied == null)
		{
			playerName.color = Global.settings.myNameColour;
			return;
		}
		playerName.color = a_allied.Value ? Global.settings.allyNameColour : Global.settings.enemyNameColour;
	}

	public override void ResetBar(float a_health, int a_level, float a_xp, float a_maxXP)
	{
		base.ResetBar(a_health, a_level, a_xp, a_maxXP);
		
		// Level is set without the level-up animation, and lastChargeAmount is reset so the next
		// charge gain plays its effect again.
		SetLevel(a_level, false);
		SetXPFraction(a_xp, a_maxXP);
        
		lastChargeAmount = 0;
        
		statusEffects.Clear();
		stunnedStatus.SetActive(false);
		counteringStatus.SetActive(false);
		immuneStatus.SetActive(false);
		statusDurationBar.fillAmount = 0;
		statusDurationBarRoot.SetActive(false);
		playerName.gameObject.SetActive(true);

		for (int i = 0; i < chargeBars.Length; i++)
		{
			chargeBars[i].fillAmount = 0;
		}
	}

	private float lerpFromAmountXP;
	private float lerpToAmountXP;
	private float lerpMaxAmountXP;

	private float lerpSpeedXP;

	private int maxAmount;

	public void LerpXPTo(float a_oldAmount, float a_newAmount, float a_max)
	{
		lerpFromAmountXP = a_oldAmount;
		lerpToAmountXP = a_newAmount;
		lerpMaxAmountXP = a_max;
        
		// The speed grows with the gap so every animation takes lerpDurationXP; from 20 to 60 over
		// 0.2 s the speed is 200 per second.
		lerpSpeedXP = (1f / lerpDurationXP) * (lerpToAmountXP - lerpFromAmountXP);
	}

	protected override void Update()
	{
		base.Update();

		// A zero target means no XP animation is running; CancelXPLerp stops one by setting it.
		if (lerpToAmountXP != 0)
		{
			UpdateLerp(ref lerpFromAmountXP, ref lerpToAmountXP, lerpSpeedXP);
			SetXPFraction(lerpFromAmountXP, lerpMaxAmountXP);
		}

		if (statusEffects.Count > 0)
		{
			UpdateStatusEffectBar();
		}
	}

	protected override void FinishLerpingHealth()
	{
		// Heals are reported to MedalsManager only for human players, with the fill before and
		// after the heal.
		if (!player.isBot)
		{
			MedalsManager.instance.OnHeal(healthGainStartPercent, healthBarMain.fillAmount);
		}

		base.FinishLerpingHealth();
	}
	private void UpdateStatusEffectBar()
	{
		int highestPriority = int.MaxValue;
		float timeFillAmount = 0;

		for (int i = 0; i < statusEffects.Count; i++)
		{
			statusEffects[i].remainingTime -= Time.deltaTime;

			// IndexOf gives -1 for a type missing from the list, which then ranks above every
			// listed type.
			int thisPriority = statusEffectDisplayPriority.IndexOf(statusEffects[i].effect);
			if (thisPriority < highestPriority)
			{
				highestPriority = thisPriority;
				// Remaining over total, so a stun of 2 s with 0.5 s left fills the bar to 0.25.
				timeFillAmount = statusEffects[i].remainingTime / statusEffects[i].totalDuration;
			}
		}

		statusDurationBar.fillAmount = timeFillAmount;
	}


	private int lastChargeAmount;
	public void UpdateChargeAmount(float a_amount, int a_charge)
	{
		// With three bars, charge 1 and amount 0.4, the fills become 1, 0.4 and 0.
		for (int i = 0; i < chargeBars.Length; i++)
		{
			if (i < a_charge)
			{
				chargeBars[i].fillAmount = 1;
			}
			else if (i == a_charge)
			{
				chargeBars[i].fillAmount = a_amount;
			}
			else if (i > a_charge)
			{
				chargeBars[i].fillAmount = 0;
			}
		}
		// When the charge count rises, the effect on the bar that just filled is switched off and
		// on to restart it; going from 1 to 2 restarts chargeFilledPFX[1].
		if (a_charge > lastChargeAmount && a_charge - 1 >= 0 && a_charge - 1 < chargeFilledPFX.Length)
		{
			chargeFilledPFX[a_charge - 1].SetActive(false);
			chargeFilledPFX[a_charge - 1].SetActive(true);
		}
		
		lastChargeAmount = a_charge;
	}

	public void SetInGrass(bool a_inGrass)
	{
		// In grass the whole bar goes transparent and the stars are hidden; on leaving, the last
		// star count is shown again without the collect effect.
		canvasGroup.alpha = a_inGrass ? 0f : 1f;
		if (a_inGrass)
		{
			for (int i = 0; i < statPipAmountDisplays.Length; i++)
			{
				statPipAmountDisplays[i].gameObject.SetActive(false);
			}	
		}
		else
		{
			SetStatPipsCollected(lastStatPipsCollected, false);
		}
	}

	public void SetLevel(int a_level, bool a_playLevelUpAnimation)
	{
		amountLabel.text = a_level.ToString();
		// In 5v5 the cap is the player's own team5v5MaxLevel, and a level above it shows the max
		// layout with a different term.
		if (GameModeManager.instance.inTEAM_5V5)
		{
			maxAmount = player.team5v5MaxLevel;
			if (a_level <= maxAmount)
			{
				progressCircleHierarchy.SetActive(a_level < maxAmount);
				maxAmountHierarchy.SetActive(a_level == maxAmount);	
				maxText.text = GUIUtils.GetTermTranslation("StatsBarMax");
			}
			else
			{
				progressCircleHierarchy.SetActive(false);
				maxAmountHierarchy.SetActive(true);
				maxText.text = GUIUtils.GetTermTranslation("StatsBarMgaicBomb");
			}
		}
		else
		{
			maxAmount = PlayerStats.Instance.GetMaxPlayerLevel();
			progressCircleHierarchy.SetActive(a_level < maxAmount);
			maxAmountHierarchy.SetActive(a_level == maxAmount);	
			maxText.text = GUIUtils.GetTermTranslation("StatsBarMax");
		}
		
		if (a_playLevelUpAnimation)
		{
			// A level-up that lands exactly on the cap plays the max trigger instead of the normal
			// one.
			if (a_level == maxAmount)
			{
				maxLevelAnimator.SetTrigger("LevelMax");
			}
			else
			{
				levelAnimator.SetTrigger("LevelUp");
			}
		}
	}

	public void SetXPFraction(float a_amount, float a_max)
	{
		xpBar.fillAmount = a_amount / a_max;
	}

	public void CancelXPLerp()
	{
		lerpToAmountXP = 0f;
	}

	public void OnStatusEffectStart(StatusEffectTypes a_type, float a_duration)
	{
		//if there's already an identical effect, remove the old one
		for (int i = 0; i < statusEffects.Count; i++)
		{
			// Re-applying an effect replaces the old entry, so its duration restarts.
			if (statusEffects[i].effect == a_type)
			{
				statusEffects.RemoveAt(i);
				break;
			}
		}

		//determine what the highest priority status effect currently on the player is
		int highestPriority = int.MaxValue;
		for (int i = 0; i < statusEffects.Count; i++)
		{
			int thisPriority = statusEffectDisplayPriority.IndexOf(statusEffects[i].effect);
			if (thisPriority < highestPriority)
			{
				highestPriority = thisPriority;
			}
		}

		//add the new effect
		statusEffects.Add(new StatusEffectAndDuration(a_duration, a_type));

		//if the new effect is higher priority, set it as the displayed one
		if (statusEffectDisplayPriority.IndexOf(a_type) < highestPriority)
		{
			stunnedStatus.SetActive(false);
			counteringStatus.SetActive(false);
			immuneStatus.SetActive(false);
			StatusToGameObject(a_type).SetActive(true);
			statusDurationBar.fillAmount = 1;
			statusDurationBarRoot.SetActive(true);
			playerName.gameObject.SetActive(false);
		}
	}

	public void OnStatusEffectEnd(StatusEffectTypes a_type)
	{
		//find and remove the finished status effect
		for (int i = 0; i < statusEffects.Count; i++)
		{
			if (statusEffects[i].effect == a_type)
			{
				statusEffects.RemoveAt(i);
				break;
			}
		}

		//determine what the highest priority status effect is now
		int highestPriority = int.MaxValue;
		StatusEffectTypes? highestEffect = null;
		for (int i = 0; i < statusEffects.Count; i++)
		{
			int thisPriority = statusEffectDisplayPriority.IndexOf(statusEffects[i].effect);
			if (thisPriority < highestPriority)
			{
				highestPriority = thisPriority;
				highestEffect = statusEffects[i].effect;
			}
		}
		
		//disable the just-ending effect and set the new one (or none)
		StatusToGameObject(a_type).SetActive(false);
		if (!highestEffect.HasValue)
		{
			statusDurationBarRoot.SetActive(false);
			playerName.gameObject.SetActive(true);
		}
		else
		{
			StatusToGameObject(highestEffect.Value).SetActive(true);
		}
	}

	private int lastStatPipsCollected = 0;
	public void SetStatPipsCollected(int a_statPipsCollected, bool a_playCollectedPFX = true)
	{
		if (!statPipsCollectedText)
		{
			return;
		}
		// An unchanged count with the effect requested returns early; calls without the effect, as
		// from SetInGrass, always redraw.
		if (lastStatPipsCollected == a_statPipsCollected & a_playCollectedPFX)
		{
			return;
		}
		lastStatPipsCollected = a_statPipsCollected;
		
		statPipsCollectedText.text = a_statPipsCollected.ToString();

		//pick which star display to show
		int selection = -1;
		for (int i = 0; i < statPipAmountDisplays.Length; i++)
		{
			// Shows the display before the first one whose index exceeds the count; with indices
			// 0, 3 and 6, a count of 4 shows the second, and 10 falls to the last.
			if (statPipAmountDisplays[i].index > a_statPipsCollected)
			{
				if (i > 0)
				{
					selection = i - 1;
				}
				else
				{
					selection = 0;
				}
				break;
			}
		}

		if (selection == -1)
		{
			selection = statPipAmountDisplays.Length - 1;
		}

		for (int i = 0; i < statPipAmountDisplays.Length; i++)
		{
			statPipAmountDisplays[i].gameObject.SetActive(i == selection);
		}
		
		//show star collected pfx
		if (a_playCollectedPFX)
		{
			onStatPipCollectedPFX.SetActive(false);
			onStatPipCollectedPFX.SetActive(true);
		}
	}

	private GameObject StatusToGameObject(StatusEffectTypes a_type)
	{
		switch (a_type)
		{
			// Each of the three enum values has its own indicator object.
			case StatusEffectTypes.Stun:
				return stunnedStatus;

			case StatusEffectTypes.Immune:
				return immuneStatus;

			case StatusEffectTypes.Counter:
				return counteringStatus;
		}

		return null;
	}

	private class StatusEffectAndDuration
	{
		public float totalDuration;
		public float remainingTime;
		public StatusEffectTypes effect;

		public StatusEffectAndDuration(float a_duration, StatusEffectTypes a_type)
		{
			totalDuration = a_duration;
			remainingTime = a_duration;
			effect = a_type;
		}
	}

	public enum StatusEffectTypes
	{
		/// <summary>
		/// The order here does not set display priority; the serialized priority list does.
		/// </summary>
		Immune, Counter, Stun
	}
}
