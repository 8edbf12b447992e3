/*
 * Shows what the player will earn at the next level. Coins, gems and a chest come from the reward
 * tables looked up with the current level. Ability groups light up when an ability's unlock level
 * equals the next level, capped at the maximum level. Everything is recomputed each time the
 * screen is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NextRewardScreen : MonoBehaviour
{
	[SerializeField]
	private List<NextRewardChest> chestGroups;

	[SerializeField]
	private List<NextRewardAbility> abilityGroups;

	[SerializeField]
	private GameObject gemsGroup;

	[SerializeField]
	private Text gemsAmountText;

	[SerializeField]
	private GameObject coinsGroup;

	[SerializeField]
	private Text coinsAmountText;

	[SerializeField]
	private GameObject runeSlotGroup;

	private void OnEnable()
	{
		UpdateRewards();
	}

	private void UpdateRewards()
	{
		int playerLevel = PlayerProfile.GetStatInt( PlayerProfileStats.Level );
		// The next level is capped at the maximum; for example, with a maximum of 30, a level-30
		// player checks level 30 again.
		int playerLevelToCheckFor = playerLevel + 1;
		if ( playerLevelToCheckFor > OutOfGameXPStats.Instance.GetMaxOOGPlayerLevel() )
		{
			playerLevelToCheckFor = OutOfGameXPStats.Instance.GetMaxOOGPlayerLevel();
		}
		// Coin, chest and gem rewards are looked up with playerLevel, not playerLevelToCheckFor.
		int goldReward = OutOfGameXPStats.Instance.GetCoinRewardForLevel( playerLevel );
		coinsGroup.SetActive( goldReward > 0 );
		if ( goldReward > 0 )
		{
			//coins
			coinsAmountText.text = goldReward.ToString();
		}

		// Null when the level gives no chest; then no group matches, and every chest group is
		// hidden.
		ChestTypes? chestReward = OutOfGameXPStats.Instance.GetChestRewardTypeForLevel( playerLevel );
		for ( int i = 0; i < chestGroups.Count; i++ )
		{
			chestGroups[i].uiGroup.SetActive( chestGroups[i].type == chestReward );
		}

		for ( int i = 0; i < abilityGroups.Count; i++ )
		{
			// sortedStats is indexed by ability type, and a group shows only on an exact
			// unlock-level match.
			abilityGroups[i].uiGroup.SetActive( MetaAbilitiesStats.sortedStats[abilityGroups[i].type].unlockLevel == playerLevelToCheckFor );
		}

		int gemReward = OutOfGameXPStats.Instance.GetGemRewardForLevel( playerLevel );
		gemsGroup.SetActive( gemReward > 0 );
		if ( gemReward > 0 )
		{
			gemsAmountText.text = gemReward.ToString();
		}
	}

	/// <summary>
	/// Inspector entry pairing a chest type with the UI group shown for it.
	/// </summary>
	[System.Serializable]
	public class NextRewardChest
	{
		public ChestTypes type;
		public GameObject uiGroup;
	}

	[System.Serializable]
	public class NextRewardAbility
	{
		public Warrior.Ability.EAbilityType type;
		public GameObject uiGroup;
	}
}
