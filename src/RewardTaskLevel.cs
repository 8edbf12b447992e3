/*
 * Holds reward-task levels read from the RewardTaskLevel tab. Load creates and loads a Config,
 * then InitValues turns each row after row 0 into a RewardTaskLevelData keyed by its Level cell in
 * allData. The getters look a level up in that dictionary and fall back to Basic, null or
 * RewardType.Null when it is absent. GetLevelDataForType uses a level type's numeric value as the
 * level key.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardTaskLevel : dalratra.Singleton<RewardTaskLevel>
{
    public Dictionary<int, RewardTaskLevelData> allData = new Dictionary<int, RewardTaskLevelData>();

    enum Column
    {
        // The keys start at A1 and increment on each row
        Level,
        LevelType,
        Tasks,
        RewardType,
        MAX
    };

    #region VARIABLE

    Config m_config;

    public enum RewardTaskLevelType
    {
        Basic = 0,
        Brave,
        Knight,
        General,
        Marquis,
        King
    }

    public enum RewardType
    {
        Null,
        DoubleSteriousChestAndSettleGold,   // double all stuff in sterious chest and settle gold in last chest
        AngelsPower,    // better red chest
        DevilsPower,    // better black chest
        SettleChestUpgrade, // upgrade settle chest
        DailyLegendChest
    }

    #endregion

    public void Load(bool a_forceUpdateFromGoogle)
	{

		m_config = new Config(
			"YOUR_REWARD_TASKS_SHEET_ID",
			"RewardTaskLevel",
			null);
		m_config.Load(a_forceUpdateFromGoogle);
		
		InitValues();
	}

    private void InitValues()
    {
        int count = m_config.RowCount;
        // Row 0 is skipped. A Level value repeated in a later row makes Dictionary.Add throw, and
        // an unknown LevelType or RewardType name makes Enum.Parse throw.
        for (int i = 1; i < count; i++)
        {
            int level = m_config.GetInt(i, Column.Level, 0);
            RewardTaskLevelType type = (RewardTaskLevelType)System.Enum.Parse(typeof(RewardTaskLevelType), m_config.GetString(i, Column.LevelType));
            string tasks = m_config.GetString(i, Column.Tasks);
            RewardType reward = (RewardType)System.Enum.Parse(typeof(RewardType), m_config.GetString(i, Column.RewardType));

            // The Tasks cell is a comma list such as "3,7,12", which becomes [3, 7, 12]. An empty
            // entry, as from a trailing comma, fails int.Parse.
            allData.Add(level, new RewardTaskLevelData(level, type, tasks.Split(','), reward));
        }
    }

    public RewardTaskLevelType GetTypeForLevel(int _level)
    {
        RewardTaskLevelType type = RewardTaskLevelType.Basic;
        if (allData.ContainsKey(_level))
        {
            type = allData[_level].levelType;
        }
        return type;
    }

    /// <summary>
    /// Returns the stored array itself, not a copy, so edits by the caller change the entry in
    /// allData; null means the level is missing.
    /// </summary>
    public int[] GetTaskArrayForLevel(int _level)
    {
        int[] taskArray = null;
        if (allData.ContainsKey(_level))
        {
            taskArray = allData[_level].taskArray;
        }
        return taskArray;
    }

    public RewardType GetRewardTypeForLevel(int _level)
    {
        RewardType type = RewardType.Null;
        if (allData.ContainsKey(_level))
        {
            type = allData[_level].rewardType;
        }
        return type;
    }

    /// <summary>
    /// The enum value is the key, so Knight (2) returns the entry for level 2 and Basic (0) the
    /// entry for level 0.
    /// </summary>
    public RewardTaskLevelData GetLevelDataForType(RewardTaskLevelType _type)
    {
        RewardTaskLevelData dat = null;
        if (allData.ContainsKey((int)_type))
        {
            dat = allData[(int)_type];
        }
        return dat;
    }
}

public class RewardTaskLevelData
{
    public int level;
    public RewardTaskLevel.RewardTaskLevelType levelType;
    public int[] taskArray;
    public RewardTaskLevel.RewardType rewardType;

    public RewardTaskLevelData(int _level, RewardTaskLevel.RewardTaskLevelType _levelType, string[] _taskArray, RewardTaskLevel.RewardType _rewardType)
    {
        level = _level;
        levelType = _levelType;
        taskArray = System.Array.ConvertAll<string, int>(_taskArray, int.Parse);
        rewardType = _rewardType;
    }
}
