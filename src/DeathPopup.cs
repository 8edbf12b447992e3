/*
 * HUD popup for the local player's death. Populate shows the killer, or the death wall when there
 * is none, along with a preview of the killer's blob, two ability icons and, in battle royale, the
 * placement. SetRespawnTimeRemaining starts a countdown that Update runs outside battle royale.
 * Update fills a progress image and, when time runs out, swaps two object sets and enables the
 * respawn button. BattleRoyaleContinueToGameEnd moves on to the end-of-game screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathPopup : HUDManagerWrapper
{
	[Header("Other variables")]
	public float popupDelay = 2f;
	[Header("Hierarchy")]
	[SerializeField] Text killerPlayerName;
	[Header("Regular Mode Specific")]
	[SerializeField] Text respawnTimer;
	[SerializeField] Image[] killerAbilityIcons;
	[SerializeField] Image respawnFillProgress;
	[SerializeField] SpawnObjectOnCreate killerBlobSpawner;
	[SerializeField] Button respawnButton;

	[SerializeField] GameObject[] objectsToDisableOnTimerComplete;
	[SerializeField] GameObject[] objectsToEnableOnTimerComplete;

	[SerializeField] GameObject respecHierarchy;

	[SerializeField] GameObject onRespawnReadyPFX;

	[Header("Battle Royale Specific")]
	public Text placementNumber;

	/// <summary>
	/// This counts down in Update and is internal, so other code in the assembly can read or change
	/// it.
	/// </summary>
	internal float timeUntilRespawn;
	/// <summary>
	/// This keeps the full length of the current countdown for the fill ratio.
	/// </summary>
	float respawnDuration;

	ArtContainer killerBlobDisplay;

	public void Populate(Controller killer)
	{
		// Free-for-all deaths are counted overall. While SaveGameManager.PlayGameTime is 10 or
		// less, they are also counted under a per-value event such as Battle.DeathCount.Round_3.
		if (GameModeManager.instance.inFreeForAll)
		{
			Yodo1SdkManager.Instance.SwrveAnalyticsData("Battle.DeathCount.AllCount", null);
			if (SaveGameManager.PlayGameTime <= 10)
				Yodo1SdkManager.Instance.SwrveAnalyticsData($"{"Battle.DeathCount.Round_"}{SaveGameManager.PlayGameTime}", null);
		}
		if (killerBlobSpawner)
		{
			killerBlobDisplay = killerBlobSpawner.GetSpawnedObjectOrSpawnIfNotYetSpawned().GetComponent<ArtContainer>();
		}

		if (respecHierarchy)
		{
			// This hierarchy is hidden during the tutorial and shown otherwise.
			respecHierarchy.SetActive(!GameModeManager.instance.inTutorial);
		}

		// A null killer means death by the wall, so the ability icons are hidden.
		if (killer == null)
		{
			killerPlayerName.text = "THE DEATH WALL";
			for (int i = 0; i < killerAbilityIcons.Length; ++i)
			{
				killerAbilityIcons[i].enabled = false;
			}
		}
		else
		{
			killerPlayerName.text = killer == null ? string.Empty : killer.playerNameString;
			if (killerBlobDisplay)
			{
				killerBlobDisplay.EquipItems(Global.settings.weaponsSingleHanded[killer.equip.weapon],
					Global.settings.hats[killer.equip.hat],
					Global.settings.faces[killer.equip.face],
					Global.settings.tails[killer.equip.tail]);

				UnlockableColour killerColour = Global.settings.colours[killer.equip.colour];
				killerBlobDisplay.SwapMaterial(killerColour.innerMaterial, killerColour.outerMaterial);

				// Layer 5 is Unity's built-in UI layer, and the whole preview is moved onto it.
				Helpers.SetLayerRecursively(killerBlobDisplay.gameObject, 5, true);
			}

			// Both ability icons are filled only when at least two icon images exist.
			if (killerAbilityIcons.Length > 1)
			{
				MetaAbilitiesStats.MetaAbilityStats a1 = MetaAbilitiesStats.sortedStats[killer.ability1];
				killerAbilityIcons[0].sprite = a1.iconSprite;
				killerAbilityIcons[0].enabled = true;

				MetaAbilitiesStats.MetaAbilityStats a2 = MetaAbilitiesStats.sortedStats[killer.ability2];
				killerAbilityIcons[1].sprite = a2.iconSprite;
				killerAbilityIcons[1].enabled = true;
			}
		}

		if (GameModeManager.instance.inBattleRoyale)
		{
			placementNumber.text = PlayerController.localInstance.battleRoyalePlacement.ToString();
		}
	}

	public void SetRespawnTimeRemaining(float respawnTime)
	{
		// Both values start at the full time, and only timeUntilRespawn counts down.
		respawnDuration = timeUntilRespawn = respawnTime;
		respawnButton.enabled = false;

		// Both object sets are put back into their counting state, which is the reverse of what
		// Update does at zero.
		for (int i = 0; i < objectsToDisableOnTimerComplete.Length; ++i)
		{
			objectsToDisableOnTimerComplete[i].SetActive(true);
		}

		for (int i = 0; i < objectsToEnableOnTimerComplete.Length; ++i)
		{
			objectsToEnableOnTimerComplete[i].SetActive(false);
		}

		if (onRespawnReadyPFX)
		{
			onRespawnReadyPFX.SetActive(false);
		}
	}

	void Update()
	{
		if (GameModeManager.instance.inBattleRoyale)
		{
			return;
		}

		// The fill goes from 0 to 1 as time runs out. Example: 2 s left of 5 s gives 0.6.
		respawnFillProgress.fillAmount = 1f - (timeUntilRespawn / respawnDuration);
		if (timeUntilRespawn > 0f)
		{
			timeUntilRespawn -= Time.deltaTime;
			// The label shows whole seconds rounded up, so 2.3 s shows 3 and 0.4 s shows 1.
			int quantisedRespawnTimer = (int)(timeUntilRespawn) + 1;
			respawnTimer.text = quantisedRespawnTimer.ToString();
			// This runs once, on the frame the countdown drops below zero, because the outer check
			// fails from then on.
			if (timeUntilRespawn < 0f)
			{
				for (int i = 0; i < objectsToDisableOnTimerComplete.Length; ++i)
				{
					objectsToDisableOnTimerComplete[i].SetActive(false);
				}

				for (int i = 0; i < objectsToEnableOnTimerComplete.Length; ++i)
				{
					objectsToEnableOnTimerComplete[i].SetActive(true);
				}

				if (onRespawnReadyPFX)
				{
					// Turning the effect off first restarts it even when it is already active.
					onRespawnReadyPFX.SetActive(false);
					onRespawnReadyPFX.SetActive(true);
				}

				respawnButton.enabled = true;
			}
		}
	}

	public void BattleRoyaleContinueToGameEnd()
	{
		// The flag and player data are set before the end screen is shown, with the pause button
		// and pause window switched off first.
		HUDManager.instance.battleRoyaleContinueToGameEnd = true;
		HUDManager.instance.gameEndedPopup.SetPlayerData();

		HUDManager.instance.pauseButton.enabled = false;
		HUDManager.instance.pauseWindowHeirarchy.SetActive(false);

		// The profile's end-of-game update runs before the end screen is displayed.
		PlayerProfile.EndOfGameUpdate(true);
		HUDManager.instance.ShowGameEndedScreen();
	}
}
