/*
 * Runs the free-chest opening as a linear state machine. SetState stamps the entry time and runs
 * each state's one-time action, while Update polls clicks and elapsed time to step Idle, Open,
 * ShowingPrize and ChestDisappear forward through AdvanceState. CalculateRewards asks the
 * inventory save to use a free chest; the success callback fills the rewards array and advances,
 * and the failure callback shows a popup and drops back to ChestAppear. Awake spawns the chest and
 * hidden reward cards once and records the camera size that ShowingPrize zooms from and Finished
 * restores. States Update ignores, such as ChestAppear and Opening, wait for a public call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class FreeChestReward : MonoBehaviour
{
	/// <summary>
	/// Sizes both the rewards and rewardCards arrays, which share slot indices;
	/// OnChestOpenSuccessful also wraps its slot counter at this count.
	/// </summary>
	public const int NUM_REWARDS_FROM_CHEST = 3;

	enum States
	{
		/// <summary>
		/// Declaration order is the flow, because AdvanceState moves to the next value; advancing
		/// past Finished yields an undeclared value that both Update and SetState throw on.
		/// </summary>
		ChestAppear, CalculateRewards, Idle, Opening, Open, ShowingPrize, ChestDisappear, NextChestOrClaimPrompt, NextChestFallingIn, Finished
	}

	[Header("Chest")]
	[SerializeField]
	GameObject chestPrefab;
	[SerializeField]
	Transform chestParentContainer;
	[SerializeField]
	string animIntroName = "FX_LootBox_Intro";
	[SerializeField]
	string animOpenTrigger = "Open";
	[SerializeField]
	string animDisappearTrigger = "Disappear";
	[SerializeField]
	string anim2DTo3DTrigger = "SwitchTo3D";

	[SerializeField]
	Material purpleChestMaterial, purpleKeyMaterial;

	[Header("Rewards")]
	public Camera camera3D;
	[SerializeField]
	Transform rewardCardParentContainer;
	[SerializeField]
	GameObject rewardCardPrefab;
	public GameObject OKButton;

	LootBox lootBoxScript;

	// Rewards
	ChestRewardCard[] rewardCards = new ChestRewardCard[NUM_REWARDS_FROM_CHEST];

	// States
	States state;
	ChestTypes chestType;
	float stateStartTime;
	/// <summary>
	/// These three durations are in seconds and are compared with Time.time minus stateStartTime.
	/// </summary>
	float rewardsShowingDuration = 0.5f;
	float prizeDisplayDuration = 2f;
	float disappearAnimDuration = 0.5f;
	/// <summary>
	/// Reached only at the very end of ShowingPrize, since the zoom stops updating once the state
	/// advances.
	/// </summary>
	float zoomedInOrthoSize = 2.5f;
	float cameraStartingOrthoSize;

	/// <summary>
	/// Slots left null by OnChestOpenSuccessful get no card in ShowingPrize.
	/// </summary>
	ChestRewardScreen.Reward[] rewards = new ChestRewardScreen.Reward[NUM_REWARDS_FROM_CHEST];

	PanelSwitchNotifier panelSwitchNotifier;

	// Components
	Animator chestAnimator { get { return lootBoxScript.lootBoxAnimator; } }

	/// <summary>
	/// Set in Awake, so the most recently awoken instance is the one reachable here.
	/// </summary>
	public static FreeChestReward instance;

	// States API
	public void AdvanceState()
	{
		SetState(state + 1);
	}

	public void ResetState()
	{
		SetState(States.ChestAppear);
	}

	public void SetFinishState()
	{
		SetState(States.Finished);
	}

	void Awake()
	{
		instance = this;

		SpawnLootBox();
		SpawnRewardCards();

		// Read before any zoom so ResetFromChestAppear can restore the unzoomed size.
		cameraStartingOrthoSize = camera3D.orthographicSize;
		panelSwitchNotifier = gameObject.GetComponent<PanelSwitchNotifier>();
	}

	void Update()
	{
		switch (state)
		{
			case States.Idle:
				// Any press of mouse button 0 counts, wherever it lands.
				if (Input.GetMouseButtonDown(0))
				{
					AdvanceState();
				}
				break;
			case States.Open:
				if (Time.time > stateStartTime + rewardsShowingDuration)
				{
					AdvanceState();
				}
				break;
			case States.ShowingPrize:
				if (Time.time > stateStartTime + prizeDisplayDuration)
				{
					AdvanceState();
				}
				else
				{
					// The fraction runs from 0 to 1 across the prize window; with a starting size
					// of 5, one second into the two-second window gives 5 + (2.5 - 5) * 0.5 =
					// 3.75.
					camera3D.orthographicSize = Mathf.LerpUnclamped(cameraStartingOrthoSize, zoomedInOrthoSize, (Time.time - stateStartTime) / prizeDisplayDuration);
				}
				break;
			case States.ChestDisappear:
				if (Time.time > stateStartTime + disappearAnimDuration)
				{
					AdvanceState();
				}
				break;
			default:
				throw new UnityException("Unhandled State " + state);

			case States.ChestAppear:
			case States.CalculateRewards:
			case States.Opening:
			case States.NextChestOrClaimPrompt:
			case States.NextChestFallingIn:
			case States.Finished:
				break;
		}
	}

	void SpawnLootBox()
	{
		var go = Instantiate(chestPrefab, chestParentContainer);
		lootBoxScript = go.GetComponent<LootBox>();
		if (lootBoxScript == null)
			throw new UnityException("Could not find LootBox component on '" + chestPrefab.name + "'");

		lootBoxScript.SwapMaterials(purpleChestMaterial, purpleKeyMaterial);

		// Runs after the chest is instantiated so the new chest's children are under this object
		// when relays are linked.
		AnimationEventRelay.LinkChildAnimRelays(gameObject);
	}

	void SpawnRewardCards()
	{
		for (int i = 0; i < rewardCards.Length; ++i)
		{
			var go = Instantiate(rewardCardPrefab, rewardCardParentContainer);
			rewardCards[i] = go.GetComponent<ChestRewardCard>();
			if (rewardCards[i] == null)
				throw new UnityException("Could not find ChestRewardCard component on '" + rewardCardPrefab + "'");

			// Cards start hidden; ShowingPrize activates only the slots that hold a reward.
			rewardCards[i].gameObject.SetActive(false);
		}
	}

	void SetState(States a_state)
	{
		var prevState = state;
		state = a_state;
		// Every transition, including re-entering the same state, restarts the timer Update
		// measures against.
		stateStartTime = Time.time;

		switch (state)
		{
			case States.CalculateRewards:
				// Currency buttons stay disabled until Finished or until the open fails.
				UICurrencyController.instance.SetButtonsEnabled (false);
				// Control continues in OnChestOpenSuccessful or OnChestOpenFailed.
				SaveGameBase<SaveGameInventory>.Instance.UseChest(ChestTypes.Free, OnChestOpenSuccessful, OnChestOpenFailed, 1);
				break;
			case States.Idle:
				chestAnimator.SetTrigger("Excited");

				AudioController.Play("UI_Loot_Unlock");
				break;
			case States.Opening:
				chestAnimator.SetTrigger(animOpenTrigger);
				break;
			case States.Open:
				AudioController.Play("UI_Loot_Open");
				// Switching the effect object off before on makes it re-enable even when it is
				// already active.
				lootBoxScript.openPFX.SetActive (false);
				lootBoxScript.openPFX.SetActive (true);
				break;
			case States.ShowingPrize:
				for (int i = 0; i < rewardCards.Length; ++i)
				{
					if (rewards[i] == null) continue;
					rewardCards[i].gameObject.SetActive(true);
					// The slot index doubles as the card's position through the cast.
					rewardCards[i].Populate(rewards[i], (ChestRewardCard.Positions)i, true);
				}
				break;
			case States.ChestDisappear:
				chestAnimator.SetTrigger(animDisappearTrigger);
				break;
			case States.NextChestOrClaimPrompt:
				OKButton.SetActive(true);
				lootBoxScript.openPFX.SetActive (false);
				break;
			case States.Finished:
				// Finished lasts only for this call: ResetState re-enters ChestAppear, so state is
				// ChestAppear afterwards.
				ResetState();
				ResetFromChestAppear();
				UICurrencyController.instance.SetButtonsEnabled (true);
				break;
			default:
				throw new UnityException("Unhandled State " + state);
			case States.ChestAppear:
			case States.NextChestFallingIn:
				break;
		}
	}

	void ResetFromChestAppear()
	{
		OKButton.SetActive(false);
		for (int i = 0; i < rewardCards.Length; ++i)
		{
			rewardCards[i].gameObject.SetActive(false);
		}

		camera3D.orthographicSize = cameraStartingOrthoSize;
	}
		
	public void OnChestOpenSuccessful(List<string> a_obtainedItemsID, List<string> a_duplicateIds, string freetime, bool isFree)
	{	
		PlayerProfile.AddStat (PlayerProfileStats.FreeChestOpen, 1);
		PlayfabManager.instance.LogEvent (StaticStrings.AnalyticEvents.purchasedChest, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.chestType, ChestTypes.Free.ToString()));
		// A random starting slot spreads items across card positions; starting at 2 with two items
		// fills slots 2 and then 0.
		int rewardIndex = UnityEngine.Random.Range(0, NUM_REWARDS_FROM_CHEST);
		// Clears the previous opening's rewards so stale cards are not shown.
		System.Array.Clear(rewards, 0, rewards.Length);
		PlayfabManager.instance.nextFreeChestTime = ConvertTime (freetime);
		for (int i = 0; i < a_obtainedItemsID.Count; i++)
		{
			// a_duplicateIds is read at the same index, so it must be at least as long as
			// a_obtainedItemsID.
			rewards[rewardIndex] = new ChestRewardScreen.Reward(a_obtainedItemsID[i], a_duplicateIds[i]);
			if (a_obtainedItemsID[i].StartsWith ("GemPack"))
			{
				// Currency items were credited by UseChest; only non-currency items with no duplicate
				// id get unseen markers below.
			}
			else if (a_obtainedItemsID[i].StartsWith ("Gem_"))
			{
			}
			else if (a_obtainedItemsID[i].StartsWith ("Coin_"))
			{
			}
			else if (a_obtainedItemsID[i].StartsWith ("PowerGelPack"))
			{
			}
			else if (string.IsNullOrEmpty(a_duplicateIds[i]))
			{
				if (rewards [rewardIndex].itemType == ChestItemTypes.Rune)
				{
					NotiIcon.SetCatalogueItemNotSelected (a_obtainedItemsID [i]);

					NotiIcon.SetParentItemNotSelected (NotiIcon.ParentIcons.Upgrades_Runes);
					NotiIcon.SetParentItemNotSelected (NotiIcon.ParentIcons.MainMenu_Upgrades);
				}
				else
				{
					NotiIcon.SetCatalogueItemNotSelected (a_obtainedItemsID [i]);

					// Types not listed here get only the loadout marker below.
					switch (SelectionMenuEquipment.GetTypeFromPlayFabItemId (a_obtainedItemsID [i]))
					{
						case SelectionMenuEquipment.EquipmentTypes.COLOR:
							NotiIcon.SetParentItemNotSelected (NotiIcon.ParentIcons.Equipment_Color);
							break;

						case SelectionMenuEquipment.EquipmentTypes.HAT:
							NotiIcon.SetParentItemNotSelected (NotiIcon.ParentIcons.Equipment_Hats);
							break;

						case SelectionMenuEquipment.EquipmentTypes.FACE:
							NotiIcon.SetParentItemNotSelected (NotiIcon.ParentIcons.Equipment_Faces);
							break;

						case SelectionMenuEquipment.EquipmentTypes.TAIL:
							NotiIcon.SetParentItemNotSelected (NotiIcon.ParentIcons.Equipment_Tails);
							break;

						case SelectionMenuEquipment.EquipmentTypes.WEAPON:
							NotiIcon.SetParentItemNotSelected (NotiIcon.ParentIcons.Equipment_Weapons);
							break;
					}

					NotiIcon.SetParentItemNotSelected (NotiIcon.ParentIcons.MainMenu_Loadout);
				}
			}

			rewardIndex++;
			// Wraps to slot 0, so a fourth item would overwrite the first slot's reward.
			if (rewardIndex > NUM_REWARDS_FROM_CHEST - 1)
				rewardIndex = 0;
		}
		MenuManager.instance.equipMenu.PopulateItemsList ();
		PanelManager.Instance.DisableScreen (PanelID.SpinningAnimator);
		// Moves from CalculateRewards to Idle, where the chest waits for a tap.
		AdvanceState ();
	}

	public void OnChestOpenFailed ()
    {
		PanelManager.Instance.DisableScreen (PanelID.SpinningAnimator);

		PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(
			GUIUtils.GetTermTranslation("CHEST_OPEN_FILD_TITLE"),
			null,
			GUIUtils.GetTermTranslation("CHEST_OPEN_FILD_CONTENT").Replace("\\n", "\n"),
			GUIUtils.GetTermTranslation("YES"),
			PopupWindowContainer.PopupIDs.SingleOption,
			null,
			null,
			null
		);
		MenuManager.instance.popupController.PopupOrQueue (popupInfo, true);
		UICurrencyController.instance.SetButtonsEnabled (true);
		SetState(States.ChestAppear);
		panelSwitchNotifier.Switch ();
    }

	DateTime ConvertTime (string date)
	{
		// Null or empty input returns the current UTC time; a failed parse returns
		// DateTime.MinValue because TryParseExact overwrites the out value.
		DateTime convertedTimeUnity = DateTime.UtcNow;

		if (!string.IsNullOrEmpty (date))
		{
			if (!date.EndsWith ("Z"))
			{
				// Appends the suffix so timestamps without it still match the format.
				date += "Z";
			}
			if (!DateTime.TryParseExact (date, "yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out convertedTimeUnity))
			{
				Debug.LogError ("Cannot convert time");
			}
			else
			{
				// The trailing Z in the format is matched as a literal, so the kind is set to UTC
				// here.
				convertedTimeUnity = DateTime.SpecifyKind (convertedTimeUnity, DateTimeKind.Utc);
			}
		}

		return convertedTimeUnity;
	}

	public void OnAndroidBackButtonPushed()
	{
		switch (state)
		{
		// In the prompt, back finishes and fades to the main menu; in Idle it opens the chest like
		// a tap.
		case States.NextChestOrClaimPrompt:
			SetFinishState();
			ChestFadeOut.instance.FadeOutChest(PanelID.MainMenu);
			break;
		case States.Idle:
			AdvanceState();
			break;
		}
	}
}
