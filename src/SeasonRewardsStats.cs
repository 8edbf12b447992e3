/*
 * Reads the SeasonRewardsStats tab into an array of per-season reward tiers. Each row after row 0
 * becomes one SeasonRewardsStat holding its four tier cells as strings, in column order, and
 * GetStatForSeason indexes that array.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeasonRewardsStats : dalratra.Singleton<SeasonRewardsStats>
{
    private Config m_config;
    private SeasonRewardsStat[] stats;

    enum Column
    {
        RewardTier1,
        RewardTier2,
        RewardTier3,
        RewardTier4,
        MAX,
    };

    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config(
            "YOUR_STATS_SHEET_ID",
            "SeasonRewardsStats",
            null);
        m_config.Load(a_forceUpdateFromGoogle);

        InitValues();
    }

    private void InitValues()
    {
        List<SeasonRewardsStat> statList = new List<SeasonRewardsStat>();

        for (int i = 1; i < m_config.RowCount; ++i)
        {
            SeasonRewardsStat stat = new SeasonRewardsStat(new string[]
                {
                    m_config.GetString(i, Column.RewardTier1),
                    m_config.GetString(i, Column.RewardTier2),
                    m_config.GetString(i, Column.RewardTier3),
                    m_config.GetString(i, Column.RewardTier4)
                });
            
            statList.Add(stat);
        }

        stats = statList.ToArray();
    }

    public SeasonRewardsStat GetStatForSeason(int a_season)
    {
        // Seasons are 1-based: season 1 returns stats[0], built from sheet row 1. Season 0, or any
        // season above the number of data rows, throws IndexOutOfRangeException.
        return stats[a_season - 1];
    }

    public class SeasonRewardsStat
    {
        public string[] rewardTiers;

        public SeasonRewardsStat(string[] a_data)
        {
            // Keeps the given array itself rather than a copy.
            rewardTiers = a_data;
        }
    }
}
