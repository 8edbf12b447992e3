/*
 * Describes reward tasks read from a sheet. Load builds a Config for the RewardTaskDetails tab,
 * loads it, then runs InitValues; after that, GetRewardDetailsForNumbers reads one row into a
 * RewardTaskDetailsData. That data object turns the task and reward type strings into enums and
 * starts uncompleted and unreceived. It answers IsComplete by comparing its progress counter with
 * the first task value. Load must run before any lookup, because m_config stays null until then.
 */
using UnityEngine;

public class RewardTaskDetails : dalratra.Singleton<RewardTaskDetails>
{

    /// <summary>
    /// Member order is the column index used for every read: Numbers is column 0 and RewardValue
    /// column 6, so reordering members remaps every cell read.
    /// </summary>
    enum Column
    {
        // The keys start at A1 and increment on each row
        Numbers,
        TaskType,
        TaskFinishMode,
        TaskValue1,
        TaskValue2,
        RewardType,
        RewardValue,
        MAX,
    };

    #region VARIABLE

    Config m_config;

    public enum TaskType
    {
        Kill,   // kill 'TaskValue1' enemy
        Rank,   // catch up or get 'TaskValue1'
        GetCoins,
        BombKill,
        BattleMaxLevel
    }

    public enum RewardType
    {
        HealthBonus,
        DamageBonus,
        SpeedBonus
    }

    #endregion

    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config(
            "YOUR_REWARD_TASKS_SHEET_ID",
            "RewardTaskDetails",
            null);
        m_config.Load(a_forceUpdateFromGoogle);

        InitValues();
    }

    private void InitValues()
    {
    }

    /// <summary>
    /// The argument is the row index for every read, while the returned numbers field comes from
    /// that row's Numbers cell, so the two values can differ. Int cells pass 0 as their fallback
    /// argument.
    /// </summary>
    public RewardTaskDetailsData GetRewardDetailsForNumbers(int _numbers)
    {
        int numbers = m_config.GetInt(_numbers, Column.Numbers, 0);
        string taskType = m_config.GetString(_numbers, Column.TaskType);
        string taskFinishMode = m_config.GetString(_numbers, Column.TaskFinishMode);
        int taskValue1 = m_config.GetInt(_numbers, Column.TaskValue1, 0);
        int taskValue2 = m_config.GetInt(_numbers, Column.TaskValue2, 0);
        string rewardType = m_config.GetString(_numbers, Column.RewardType);
        int rewardValue = m_config.GetInt(_numbers, Column.RewardValue, 0);

        RewardTaskDetailsData data = new RewardTaskDetailsData(numbers, taskType, taskFinishMode, taskValue1, taskValue2, rewardType, rewardValue);
        return data;
    }
}

public class RewardTaskDetailsData
{
    public int numbers;
    public RewardTaskDetails.TaskType taskType;
    public string taskFinishMode;
    public int taskValue1, taskValue2;
    public RewardTaskDetails.RewardType rewardType;
    public int rewardValue;

    public bool IsReceive;
    public int QuantityCompleted;

    public RewardTaskDetailsData(int _numbers, string _taskType, string _taskFinishMode, int _taskValue1, int _taskValue2, string _rewardType, int _rewardValue)
    {
        numbers = _numbers;
        // Enum.Parse is case-sensitive here and throws on a name that matches no TaskType member,
        // so a mistyped sheet cell makes construction fail.
        taskType = (RewardTaskDetails.TaskType)System.Enum.Parse(typeof(RewardTaskDetails.TaskType), _taskType);
        taskFinishMode = _taskFinishMode;
        taskValue1 = _taskValue1;
        taskValue2 = _taskValue2;
        rewardType = (RewardTaskDetails.RewardType)System.Enum.Parse(typeof(RewardTaskDetails.RewardType), _rewardType);
        rewardValue = _rewardValue;

        Init();
    }

	private void Init()
    {
        IsReceive = false;
        this.QuantityCompleted = 0;
    }

    /// <summary>
    /// Every listed task type uses one rule: the task is done once QuantityCompleted reaches
    /// taskValue1. With taskValue1 of 5, a count of 4 gives false and 5 gives true. A value outside
    /// the listed members returns false.
    /// </summary>
    public bool IsComplete()
    {
        bool IsComplete = false;
        switch (this.taskType)
        {
            case RewardTaskDetails.TaskType.Kill:
            case RewardTaskDetails.TaskType.Rank:
            case RewardTaskDetails.TaskType.GetCoins:
            case RewardTaskDetails.TaskType.BombKill:
            case RewardTaskDetails.TaskType.BattleMaxLevel:
            {
                if (this.QuantityCompleted >= this.taskValue1)
                {
                    IsComplete = true;
                }
                break;
            }
        }
        return IsComplete;
    }
}
