/*
 * Loads per-level progression rewards from a config table into an array in table order, skipping
 * row 0. Lookups treat the array position as level minus one rather than using the stored Level
 * value, so the table must list levels in order starting at 1. The Get...ForLevel methods return
 * one level's values. GetDamageBonusForLevel and GetHealthBonusForLevel instead add up the bonuses
 * of every level up to the one asked for.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;


public class OutOfGameXPStats : Singleton<OutOfGameXPStats>
{
    public OutOfGameLevelStats[] statsArray;

    private enum Column
    {
        Level,  
        RequiredXP,  
        GemReward,
        coinReward,
        ChestType,
        DamageBonus,
        HealthBonus,

        MAX
    }

    private Config m_config;

    #region main stuffs
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("GOOGLE_SHEET_KEY_ECONOMY", "OutOfGameXPStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    private void InitValues()
    {
        List<OutOfGameLevelStats> tempStats = new List<OutOfGameLevelStats>();

		int max = m_config.RowCount;

		for (int index = 1; index < max; ++index)
		{
            int level = m_config.GetInt(index, Column.Level, 0);
            int requiredXP = m_config.GetInt(index, Column.RequiredXP, 0);
            int gemReward = m_config.GetInt(index, Column.GemReward, 0);
            int coinReward = m_config.GetInt(index, Column.coinReward, 0);
			
            ChestTypes? chestTypeReward;
            int needliChestType = m_config.GetInt(index, Column.ChestType, 0);
            // A negative ChestType value means no chest reward and becomes null. Zero and above
            // are cast to ChestTypes as they are.
            if (needliChestType >= 0)
            {
                chestTypeReward = (ChestTypes)needliChestType;
            }
            else
            {
                chestTypeReward = null;
            }

            int damageBonus = m_config.GetInt(index, Column.DamageBonus, 0);
            int healthBonus = m_config.GetInt(index, Column.HealthBonus, 0);

            tempStats.Add( new OutOfGameLevelStats ( level, requiredXP, gemReward, coinReward, chestTypeReward, damageBonus, healthBonus) );
		}

        this.statsArray = tempStats.ToArray();
    }
	#endregion

    // outofgame start from level 1
    public int GetMaxOOGPlayerLevel()
    {
        // The row count doubles as the highest level, because levels map one-to-one onto array
        // positions.
        return statsArray.Length;
    }

    public int GetXPToLevel(int a_level)
    {
        // Level 1 reads index 0, and levels 0 and below are clamped to index 0 as well. A level
        // above the array length throws IndexOutOfRangeException.
        return statsArray[System.Math.Max(a_level - 1, 0)].requiredXP;
    }

    public int GetGemRewardForLevel(int a_level)
    {
        return statsArray[System.Math.Max(a_level-1, 0)].gemReward;
    }

    public int GetCoinRewardForLevel(int a_level)
    {
        return statsArray[System.Math.Max(a_level-1, 0)].coinReward;
    }
    public int GetCurrentDamageBonusForLevel(int a_level)
    {
        return statsArray[System.Math.Max(a_level-1, 0)].damageBonus;
    }
    public int GetCurrentHealthBonusForLevel(int a_level)
    {
        return statsArray[System.Math.Max(a_level-1, 0)].healthBonus;
    }

    public ChestTypes? GetChestRewardTypeForLevel(int a_level)
    {
        return statsArray[System.Math.Max(a_level-1, 0)].chestType;
    }

    /// <summary>
    /// Adds up damageBonus over levels 1 to a_level, with a_level capped at the number of levels.
    /// With per-level bonuses of 2, 3 and 5, level 2 gives 5 and level 10 gives 10. Level 0 or
    /// below gives 0 because the loop never runs.
    /// </summary>
    public int GetDamageBonusForLevel(int a_level)
    {
        if (a_level > statsArray.Length) a_level = statsArray.Length;
        
        int damageBonus = 0;
        for (int i = 0; i < a_level; ++i)
        {
            damageBonus += statsArray[i].damageBonus;
        }
		return damageBonus;
    }

    /// <summary>
    /// Same running total as GetDamageBonusForLevel, taken over healthBonus.
    /// </summary>
    public int GetHealthBonusForLevel(int a_level)
    {
        if (a_level > statsArray.Length) a_level = statsArray.Length;
        
        int healthBonus = 0;
        for (int i = 0; i < a_level; ++i)
        {
            healthBonus += statsArray[i].healthBonus;
        }
		return healthBonus;
    }

}

public class OutOfGameLevelStats
{
    public int level;
    public int requiredXP;
    public int gemReward; 
    public int coinReward;
    public ChestTypes? chestType;
    public int damageBonus;
    public int healthBonus;

    public OutOfGameLevelStats(int level, int requiredXP, int gemReward, int coinReward, ChestTypes? chestType, int damageBonus, int healthBonus)
    {
        this.level = level;
        this.requiredXP = requiredXP;
        this.gemReward = gemReward;
        this.coinReward = coinReward;
        this.chestType = chestType;
        this.damageBonus = damageBonus;
        this.healthBonus = healthBonus;
    }
}
