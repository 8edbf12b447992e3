using System;
using System.Collections.Generic;




/// <summary>
/// Progress of one reward-task level: which tasks are done and which remain.
/// </summary>
public class RewardTaskData
{
    public int m_currentTaskLevel;

    public RewardTaskLevel.RewardTaskLevelType m_currentTaskType;

    public RewardTaskLevel.RewardType m_rewardType;

    public List<RewardTaskDetailsData> m_finishTask = new List<RewardTaskDetailsData>();

    /// <summary>
    /// Tasks yet to be completed
    /// </summary>
    public List<RewardTaskDetailsData> m_incompleteTask = new List<RewardTaskDetailsData>();

    public bool m_isTimeOut;

    public RewardTaskData()
    {
    }

    //If the current level data has been completed
    public bool CheckTaskIsFinish()
    {
        // An empty incomplete list counts as finished, even if no task was ever added.
        bool m_taskIsKill = false;
        if (m_incompleteTask.Count <= 0)
        {
            m_taskIsKill = true;
        }
        return m_taskIsKill;
    }
}
