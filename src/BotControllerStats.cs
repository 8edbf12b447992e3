/*
 * Loads bot behaviour tuning from the BotControllerStats sheet and picks the profile that fits the
 * local player. In that sheet each column after the first is one difficulty profile and each row
 * is one property. ReadBotControllerStats turns every such column into a
 * SingleDifficultyBotControllerStats, and InitValues then sorts the list by eloRating. GetBotStats
 * relies on that ascending order to return the profile whose eloRating is nearest the player's
 * rating. Load must have run, with at least one profile column, before GetBotStats is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using dalratra;

public class BotControllerStats : Singleton<BotControllerStats>
{
	/// <summary>
	/// One difficulty profile: a flat set of public values copied from one sheet column, with
	/// eloRating as the key that GetBotStats sorts and matches on.
	/// </summary>
	public class SingleDifficultyBotControllerStats
	{
		public int eloRating;
		public int profileLevel;
		public float fleePriority;
		public float attackPriority;
		public float pickupPriority;
		public float detectionDistance;
		public float minHealthDifferenceToFlee;
		public float maxHealthDifferenceToFlee;
		public float healthDetectionInaccuracy;
		public float groupCheckRadius;
		public int groupCheckNumber;
		public float timeStuckInWallBeforeMovingAway;
		public int targetUpdatesToSkipAfterBeingStuckInWall;
		public float minDelayBeforeAttack;
		public float maxDelayBeforeAttack;
		public float maxHealthPercentToUseHeal;
		public float maxRangeToUseShield;
		public float maxRangeToUseCounter;
		public float maxRangeToUseDash;
		public float maxRangeToUseSlam;
		public float maxRangeToUseFireball;
		public float maxRangeToUseHook;
		public float maxRangeToUseSpinAttack;
		public float maxRangeToUseJumpAttack;
		public float minDotAngleToUseFireball;
		public float minDotAngleToUseHook;
		public float maxHealthPercentToUseHealthPickup;
		public float minRangeToUseBomb;
		public float maxRangeToUseBomb;
		public float minDotAngleToUseBomb;
		public float onKillEmoteChance;
		public float onDeathEmoteChance;
		public int playerStatsIndex;
		public int eloCosmeticVariance;
		public int profileLevelCosmeticVariance;
		public float grassLoseTargetChance;
		public float timeAfterDeathWallDamageToFocusCenter;

		public float damageBonus;
		public float healthBonus;
		public float speedBonus;

		/// <summary>
		/// Parameters are positional and mostly float, so a swapped pair still compiles;
		/// ReadBotControllerStats must pass them in exactly this order.
		/// </summary>
		public SingleDifficultyBotControllerStats(
			int eloRating
			, int profileLevel
			, float fleePriority
			, float attackPriority
			, float pickupPriority
			, float detectionDistance
			, float minHealthDifferenceToFlee
			, float maxHealthDifferenceToFlee
			, float healthDetectionInaccuracy
			, float groupCheckRadius
			, int groupCheckNumber
			, float timeStuckInWallBeforeMovingAway
			, int targetUpdatesToSkipAfterBeingStuckInWall
			, float minDelayBeforeAttack
			, float maxDelayBeforeAttack
			, float maxHealthPercentToUseHeal
			, float maxRangeToUseShield
			, float maxRangeToUseCounter
			, float maxRangeToUseDash
			, float maxRangeToUseSlam
			, float maxRangeToUseFireball
			, float maxRangeToUseHook
			, float maxRangeToUseSpinAttack
			, float maxRangeToUseJumpAttack
			, float minDotAngleToUseFireball
			, float minDotAngleToUseHook
			, float maxHealthPercentToUseHealthPickup
			, float minRangeToUseBomb
			, float maxRangeToUseBomb
			, float minDotAngleToUseBomb
			, float onKillEmoteChance
			, float onDeathEmoteChance
			, int playerStatsIndex
			, int eloCosmeticVariance
			, int profileLevelCosmeticVariance
			, float grassLoseTargetChance
			, float timeAfterDeathWallDamageToFocusCenter
			, float damageBonus
			, float healthBonus
			, float speedBonus) {
			this.eloRating = eloRating;
			this.profileLevel = profileLevel;
			this.fleePriority = fleePriority;
			this.attackPriority = attackPriority;
			this.pickupPriority = pickupPriority;
			this.detectionDistance = detectionDistance;
			this.minHealthDifferenceToFlee = minHealthDifferenceToFlee;
			this.maxHealthDifferenceToFlee = maxHealthDifferenceToFlee;
			this.healthDetectionInaccuracy = healthDetectionInaccuracy;
			this.groupCheckRadius = groupCheckRadius;
			this.groupCheckNumber = groupCheckNumber;
			this.timeStuckInWallBeforeMovingAway = timeStuckInWallBeforeMovingAway;
			this.targetUpdatesToSkipAfterBeingStuckInWall = targetUpdatesToSkipAfterBeingStuckInWall;
			this.minDelayBeforeAttack = minDelayBeforeAttack;
			this.maxDelayBeforeAttack = maxDelayBeforeAttack;
			this.maxHealthPercentToUseHeal = maxHealthPercentToUseHeal;
			this.maxRangeToUseShield = maxRangeToUseShield;
			this.maxRangeToUseCounter = maxRangeToUseCounter;
			this.maxRangeToUseDash = maxRangeToUseDash;
			this.maxRangeToUseSlam = maxRangeToUseSlam;
			this.maxRangeToUseFireball = maxRangeToUseFireball;
			this.maxRangeToUseHook = maxRangeToUseHook;
			this.maxRangeToUseSpinAttack = maxRangeToUseSpinAttack;
			this.maxRangeToUseJumpAttack = maxRangeToUseJumpAttack;
			this.minDotAngleToUseFireball = minDotAngleToUseFireball;
			this.minDotAngleToUseHook = minDotAngleToUseHook;
			this.maxHealthPercentToUseHealthPickup = maxHealthPercentToUseHealthPickup;
			this.minRangeToUseBomb = minRangeToUseBomb;
			this.maxRangeToUseBomb = maxRangeToUseBomb;
			this.minDotAngleToUseBomb = minDotAngleToUseBomb;
			this.onKillEmoteChance = onKillEmoteChance;
			this.onDeathEmoteChance = onDeathEmoteChance;
			this.playerStatsIndex = playerStatsIndex;
			this.eloCosmeticVariance = eloCosmeticVariance;
			this.profileLevelCosmeticVariance = profileLevelCosmeticVariance;
			this.grassLoseTargetChance = grassLoseTargetChance;
			this.timeAfterDeathWallDamageToFocusCenter = timeAfterDeathWallDamageToFocusCenter;
			this.damageBonus = damageBonus;
			this.healthBonus = healthBonus;
			this.speedBonus = speedBonus;
		}
	}

	private enum Column
	{
		MAX = 0,
	}

	/// <summary>
	/// Sheet row index for each property, used as the first index with the profile column second.
	/// Row 0 holds property names and is never read. A few names differ from the fields they feed:
	/// MinHealthDistanceToFlee fills minHealthDifferenceToFlee, and ProfileLevelVariance fills
	/// profileLevelCosmeticVariance.
	/// </summary>
	private enum Row
	{
		Property = 0,
		EloRating = 1,
		ProfileLevel = 2,
		FleePriority = 3,
		AttackPriority = 4,
		PickupPriority = 5,
		DetectionDistance = 6,
		MinHealthDistanceToFlee = 7,
		MaxHealthDistanceToFlee = 8,
		HealthDetectionInaccuracy = 9,
		GroupCheckRadius = 10,
		GroupCheckNumber = 11,
		TimeStuckInWallBeforeMovingAway = 12,
		TargetUpdatesToSkipAfterBeingStuckInWall = 13,
		MinDelayBeforeAttack = 14,
		MaxDelayBeforeAttack = 15,
		MaxHealthPercentToUseHeal = 16,
		MaxRangeToUseShield = 17,
		MaxRangeToUseCounter = 18,
		MaxRangeToUseDash = 19,
		MaxRangeToUseSlam = 20,
		MaxRangeToUseFireball = 21,
		MaxRangeToUseHook = 22,
		MaxRangeToUseSpinAttack = 23,
		MaxRangeToUseJumpAttack = 24,
		MinDotAngleToUseFireball = 25,
		MinDotAngleToUseHook = 26,
		MaxHealthPercentToUseHealthPickup = 27,
		MinRangeToUseBomb = 28,
		MaxRangeToUseBomb = 29,
		MinDotAngleToUseBomb = 30,
		OnKillEmoteChance = 31,
		OnDeathEmoteChance = 32,
		PlayerStatsIndex = 33,
		EloCosmeticVariance = 34,
		ProfileLevelVariance = 35,
		GrassLoseTargetChance = 36,
		TimeAfterDeathWallDamageToFocusCenter = 37,
		DamageBonus = 38,
		HealthBonus = 39,
		SpeedBonus = 40,
	}

	private Config m_config;

	/// <summary>
	/// Replaces the config with a freshly loaded copy, passing the force flag through to
	/// Config.Load, then rebuilds the sorted profile list.
	/// </summary>
	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "BotControllerStats");
		m_config.Load(a_forceUpdateFromGoogle);
		
		InitValues();
	}

	/// <summary>
	/// Sorting must follow reading because sheet columns can appear in any rating order.
	/// GetBotStats treats the first and last entries as the lowest and highest ratings and stops
	/// scanning once the gap grows.
	/// </summary>
	private void InitValues()
	{
		ReadBotControllerStats();
		// Ascending by eloRating; List.Sort is not stable, so profiles with equal ratings may end
		// up in either order.
		botStats.Sort(
			delegate (SingleDifficultyBotControllerStats bot1, SingleDifficultyBotControllerStats bot2) {
				return bot1.eloRating.CompareTo(bot2.eloRating);
			}
		);
	}

	private void ReadBotControllerStats()
	{
		// Clearing first lets Load run again without duplicating profiles.
		botStats.Clear();
		int colCount = m_config.ColumnCount;
		// Column 0 holds property names, so profiles start at column 1; a sheet with only that
		// column leaves botStats empty.
		for (int col = 1; col < colCount; ++col)
		{
			// Each call reads this profile's value from the property's row, using GetInt or
			// GetFloat to match the field's type.
			int eloRating = m_config.GetInt(Row.EloRating, col);
			int profileLevel = m_config.GetInt(Row.ProfileLevel, col);
			float fleePriority = m_config.GetFloat(Row.FleePriority, col);
			float attackPriority = m_config.GetFloat(Row.AttackPriority, col);
			float pickupPriority = m_config.GetFloat(Row.PickupPriority, col);
			float detectionDistance = m_config.GetFloat(Row.DetectionDistance, col);
			float minHealthDifferenceToFlee = m_config.GetFloat(Row.MinHealthDistanceToFlee, col);
			float maxHealthDifferenceToFlee = m_config.GetFloat(Row.MaxHealthDistanceToFlee, col);
			float healthDetectionInaccuracy = m_config.GetFloat(Row.HealthDetectionInaccuracy, col);
			float groupCheckRadius = m_config.GetFloat(Row.GroupCheckRadius, col);
			int groupCheckNumber = m_config.GetInt(Row.GroupCheckNumber, col);
			float timeStuckInWallBeforeMovingAway = m_config.GetFloat(Row.TimeStuckInWallBeforeMovingAway, col);
			int targetUpdatesToSkipAfterBeingStuckInWall = m_config.GetInt(Row.TargetUpdatesToSkipAfterBeingStuckInWall, col);
			float minDelayBeforeAttack = m_config.GetFloat(Row.MinDelayBeforeAttack, col);
			float maxDelayBeforeAttack = m_config.GetFloat(Row.MaxDelayBeforeAttack, col);
			float maxHealthPercentToUseHeal = m_config.GetFloat(Row.MaxHealthPercentToUseHeal, col);
			float maxRangeToUseShield = m_config.GetFloat(Row.MaxRangeToUseShield, col);
			float maxRangeToUseCounter = m_config.GetFloat(Row.MaxRangeToUseCounter, col);
			float maxRangeToUseDash = m_config.GetFloat(Row.MaxRangeToUseDash, col);
			float maxRangeToUseSlam = m_config.GetFloat(Row.MaxRangeToUseSlam, col);
			float maxRangeToUseFireball = m_config.GetFloat(Row.MaxRangeToUseFireball, col);
			float maxRangeToUseHook = m_config.GetFloat(Row.MaxRangeToUseHook, col);
			float maxRangeToUseSpinAttack = m_config.GetFloat(Row.MaxRangeToUseSpinAttack, col);
			float maxRangeToUseJumpAttack = m_config.GetFloat (Row.MaxRangeToUseJumpAttack, col);
			float minDotAngleToUseFireball = m_config.GetFloat(Row.MinDotAngleToUseFireball, col);
			float minDotAngleToUseHook = m_config.GetFloat(Row.MinDotAngleToUseHook, col);
			float maxHealthPercentToUseHealthPickup = m_config.GetFloat(Row.MaxHealthPercentToUseHealthPickup, col);
			float minRangeToUseBomb = m_config.GetFloat(Row.MinRangeToUseBomb, col);
			float maxRangeToUseBomb = m_config.GetFloat(Row.MaxRangeToUseBomb, col);
			float minDotAngleToUseBomb = m_config.GetFloat(Row.MinDotAngleToUseBomb, col);
			float onKillEmoteChance = m_config.GetFloat(Row.OnKillEmoteChance, col);
			float onDeathEmoteChance = m_config.GetFloat(Row.OnDeathEmoteChance, col);
			int playerStatsIndex = m_config.GetInt(Row.PlayerStatsIndex, col);
			int eloCosmeticVariance = m_config.GetInt(Row.EloCosmeticVariance, col);
			int profileLevelCosmeticVariance = m_config.GetInt(Row.ProfileLevelVariance, col);
			float grassLoseTargetChance = m_config.GetFloat(Row.GrassLoseTargetChance, col);
			float timeAfterDeathWallDamageToFocusCenter = m_config.GetFloat(Row.TimeAfterDeathWallDamageToFocusCenter, col);
			float damageBonus = m_config.GetFloat(Row.DamageBonus, col);
			float healthBonus = m_config.GetFloat(Row.HealthBonus, col);
			float speedBonus = m_config.GetFloat(Row.SpeedBonus, col);
			// Arguments follow the constructor's parameter order one for one. Adding a property
			// needs a Row entry, a read above, a constructor parameter and an argument here, all
			// in matching positions.
			SingleDifficultyBotControllerStats newBotStats = new SingleDifficultyBotControllerStats(
				eloRating 
				, profileLevel
				, fleePriority
				, attackPriority
				, pickupPriority
				, detectionDistance
				, minHealthDifferenceToFlee
				, maxHealthDifferenceToFlee
				, healthDetectionInaccuracy
				, groupCheckRadius
				, groupCheckNumber
				, timeStuckInWallBeforeMovingAway
				, targetUpdatesToSkipAfterBeingStuckInWall
				, minDelayBeforeAttack
				, maxDelayBeforeAttack
				, maxHealthPercentToUseHeal
				, maxRangeToUseShield
				, maxRangeToUseCounter
				, maxRangeToUseDash
				, maxRangeToUseSlam
				, maxRangeToUseFireball
				, maxRangeToUseHook
				, maxRangeToUseSpinAttack
				, maxRangeToUseJumpAttack
				, minDotAngleToUseFireball
				, minDotAngleToUseHook
				, maxHealthPercentToUseHealthPickup
				, minRangeToUseBomb
				, maxRangeToUseBomb
				, minDotAngleToUseBomb
				, onKillEmoteChance
				, onDeathEmoteChance
				, playerStatsIndex
				, eloCosmeticVariance
				, profileLevelCosmeticVariance
				, grassLoseTargetChance
				, timeAfterDeathWallDamageToFocusCenter
				, damageBonus
				, healthBonus
				, speedBonus
			);
			botStats.Add (newBotStats);
		}
	}

	/// <summary>
	/// Holds profiles in ascending eloRating order once InitValues has run; GetBotStats indexes the
	/// first and last entries directly, so the list must not be empty when queried.
	/// </summary>
	private List<SingleDifficultyBotControllerStats> botStats = new List<SingleDifficultyBotControllerStats>();

	/// <summary>
	/// Clamps the player's rating to the profile range, then searches within that range for the
	/// closest eloRating.
	/// </summary>
	public SingleDifficultyBotControllerStats GetBotStats ()
	{
		// Requires PlayerController.localInstance to be set; its eloRating is the value matched.
		int level = PlayerController.localInstance.eloRating;

		// In the tutorial the rating is forced to -9000, which selects the first profile unless
		// the lowest profile is rated -9000 or less.
		if (GameModeManager.instance.inTutorial) {
			level = -9000;
		}
		// Ratings outside the sorted range return the lowest or highest profile without scanning;
		// with profiles at 0 and 1000, a rating of 1500 gets the 1000 profile.
		if (level < botStats[0].eloRating) {
			return botStats[0];
		} else if (level > botStats[botStats.Count - 1].eloRating) {
			return botStats[botStats.Count - 1];
		} else {
			// The scan keeps the smallest absolute gap seen; bestMatch stays null if the filter
			// below skips every profile.
			int smallestGap = int.MaxValue;
			SingleDifficultyBotControllerStats bestMatch = null;
			for (int i = 0; i < botStats.Count; ++i) {
				// Profiles with a negative eloRating are only considered during the tutorial;
				// elsewhere they can still be returned by the clamp above when the rating is below
				// the first profile.
				if (botStats [i].eloRating >= 0 || GameModeManager.instance.inTutorial) {
					int gap = Mathf.Abs(botStats [i].eloRating - level);
					// Because the list is sorted, gaps shrink toward the best match and then grow,
					// so the first gap that fails to shrink ends the scan. With profiles at 0, 500
					// and 1000 and a rating of 700, the gaps are 700, 200, then 300, returning the
					// 500 profile. At 750 the tie of 250 also keeps the 500 profile, so ties
					// favour the lower rating.
					if (gap >= smallestGap) {
						// If this gap is the same or greater than the smallest, we've passed the best point in the range, so just return
						// the one we found earlier.
						break;
					} else {
						smallestGap = gap;
						bestMatch = botStats [i];
					}
				}
			}
			// Null only when no profile passed the filter, for example when all are rated below
			// zero outside the tutorial.
			return bestMatch;
		}
	}
}
