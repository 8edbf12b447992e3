/*
 * Tracks a ladder of reward-task levels, where each level holds a list of tasks and only the first
 * incomplete task is active. Init parses the saved JSON for the current level and rebuilds its
 * finished and incomplete lists from comma-separated task numbers. When every task is done, it
 * advances to the next configured level. It then fills m_allLevel, treating lower levels as
 * finished and higher ones as untouched. Game events enter through OnRewardTaskComplete, which
 * filters them and adds progress to t_cacheData; Save folds that cache into the active task,
 * capped at its target, and writes the state back. ReceiveCurrentFinishTask pays the task's stat
 * bonus and moves it to the finished list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using dalratra;
using Yodo1JSON;

public class RewardTaskManager : MonoBehaviour
{
    /// <summary>
    /// The level being played; Init also stores this same object in m_allLevel under its level
    /// number, so changes made through either reference are visible in both.
    /// </summary>
    internal RewardTaskData m_currentLevel;
    //本级别
    public Dictionary<int, RewardTaskData> m_allLevel = new Dictionary<int, RewardTaskData>(); /*所有等级的任务，key=level，Value=级别内容*/
    /// <summary>
    /// Save returns without writing unless this is set, so every path that wants a write sets it
    /// just before calling Save.
    /// </summary>
    private bool DataChanged;
    public static RewardTaskManager Instance;
    private bool Initialized;

    /// <summary>
    /// Progress gathered for the active task since the last Save; it is not bounded here, and Save
    /// clamps it when folding it into QuantityCompleted.
    /// </summary>
    private int t_cacheData;
    #region Tips
    /// <summary>
    /// These tip flags are not reset by Init, so running Init again on focus does not raise a tip
    /// that this component has already raised.
    /// </summary>
    private bool IsShowInitTips;/* 是否显示悬赏开启提示 */
    private bool IsShowFirstTaskTips;
    private bool IsDailyRewardTips;
    internal bool IsShowInitTipsForMainButton;
    internal bool IsDailyRewardTipsForMainButton;
    internal bool IsShowTipsForIncompletedRound;
    #endregion
    /// <summary>
    /// Invoked with true to request a tip, or with the result of CheckCurrentTaskIsFinish after
    /// progress or a claim.
    /// </summary>
    internal Action<bool> CurrentTaskChangeDelegate;
    /// <summary>
    /// Invoked when the double mysterious-chest reward is granted for the first time.
    /// </summary>
    internal Action MysteriousGiftDelegate;

    private void Awake()
    {
        // The first instance to wake keeps the static slot; later copies do not replace it.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// 进入游戏调用初始化
    /// </summary>
    public void Init()
    {
        t_cacheData = 0;
        DataChanged = false;
        // Rebuilt from scratch because Init runs again on application focus, and Add would
        // otherwise throw on the keys that already exist.
        m_allLevel = new Dictionary<int, RewardTaskData>();
        m_currentLevel = new RewardTaskData();
        // Reads the string Save wrote; if the result is null, or lacks CurrentTaskType, the player
        // starts fresh at level 1 through InitCurrentTaskData.
        Dictionary<string, object> _parsePlayerSaveLevelData = 
            (Dictionary<string, object>)JSONObject.Deserialize(RewardTaskSaveGameData.RewardTaskCurrentLevel);

        if (_parsePlayerSaveLevelData != null)
        {
            // Save always writes all five keys together, so the presence of this key is taken to
            // mean the others exist as well.
            if (_parsePlayerSaveLevelData.ContainsKey("CurrentTaskType"))
            {
                // Enum.Parse accepts either a member name or its numeric string, so it reads
                // whichever form the serializer wrote for the enum.
                m_currentLevel.m_currentTaskType = (RewardTaskLevel.RewardTaskLevelType)Enum.Parse(typeof(RewardTaskLevel.RewardTaskLevelType), _parsePlayerSaveLevelData["CurrentTaskType"].ToString());
                m_currentLevel.m_currentTaskLevel = int.Parse(_parsePlayerSaveLevelData["CurrentTaskLevel"].ToString());
                // The reward type is not saved; it is recomputed from the level configuration on
                // each load.
                m_currentLevel.m_rewardType = Singleton<RewardTaskLevel>.Instance.GetRewardTypeForLevel(m_currentLevel.m_currentTaskLevel);
                // m_isTimeOut acts as the "open" flag: OnRewardTaskComplete ignores events while
                // it is false, so a saved level reopens only once Global.IsPassDay reports a day
                // since the refresh timestamp.
                if (IsPassDay())
                {
                    m_currentLevel.m_isTimeOut = true;
                }
                else
                {
                    m_currentLevel.m_isTimeOut = false;
                }
                // A comma-separated list of task numbers, such as "3,7,12" becoming [3,7,12]; an
                // empty string means no task has been finished.
                string _parsePlayerFinishArray = _parsePlayerSaveLevelData["FinishTaskArray"].ToString();
                if (!string.IsNullOrEmpty(_parsePlayerFinishArray))
                {
                    int[] _playerFinishArray = Array.ConvertAll<string, int>(_parsePlayerFinishArray.Split(new char[] { ',' }), int.Parse);
                    for (int i = 0; i < _playerFinishArray.Length; i++)
                    {
                        RewardTaskDetailsData _details = Singleton<RewardTaskDetails>.Instance.GetRewardDetailsForNumbers(_playerFinishArray[i]);
                        // Restored tasks are marked received, and the count-based types listed
                        // below get full progress (QuantityCompleted = taskValue1) so they show as
                        // complete; other types keep the progress the lookup returned.
                        _details.IsReceive = true;
                        switch (_details.taskType)
                        {
                            case RewardTaskDetails.TaskType.BattleMaxLevel:
                            case RewardTaskDetails.TaskType.Rank:
                            case RewardTaskDetails.TaskType.Kill:
                            case RewardTaskDetails.TaskType.GetCoins:
                            case RewardTaskDetails.TaskType.BombKill:
                                _details.QuantityCompleted = _details.taskValue1;
                                break;
                        }
                        m_currentLevel.m_finishTask.Add(_details);
                    }
                }

                string _parseIncompleteArray = _parsePlayerSaveLevelData["IncompleteTaskArray"].ToString();
                if (!string.IsNullOrEmpty(_parseIncompleteArray))
                {
                    int[] _playerIncompleteArray = Array.ConvertAll<string, int>(_parseIncompleteArray.Split(new char[] { ',' }), int.Parse);
                    for (int i = 0; i < _playerIncompleteArray.Length; i++)
                    {
                        // List order is kept, because element 0 is the only task that receives
                        // progress and can be claimed.
                        m_currentLevel.m_incompleteTask.Add(Singleton<RewardTaskDetails>.Instance.GetRewardDetailsForNumbers(_playerIncompleteArray[i]));
                    }

                    // Only the active task's progress is saved, so it is applied to element 0
                    // alone.
                    m_currentLevel.m_incompleteTask[0].QuantityCompleted = int.Parse(_parsePlayerSaveLevelData["QuantityCompleted"].ToString());

                    /**检测是否显示悬赏任务开启tip*/
                    if (ShowCurrentTaskTips() && !IsShowInitTips)
                    {
                        IsShowInitTips = true;
                        CurrentTaskChangeDelegate?.Invoke(true);
                    }
                    Debug.Log("悬赏任务数据本地加载完成! 当前任务进度：" + m_currentLevel.m_incompleteTask[0].QuantityCompleted + "/" + m_currentLevel.m_incompleteTask[0].taskValue1);
                }
                else /* 已从Resource加载完未完成数据，进入下一级 */
                {
                    // All tasks at this level are done; a refresh timestamp is ensured so
                    // IsPassDay has a start point, with login time as a fallback.
                    if (string.IsNullOrEmpty(RewardTaskSaveGameData.RewardTaskRefreshTimeStamp))
                    {
                        RewardTaskSaveGameData.RewardTaskRefreshTimeStamp = Global.LoginTime.ToString();
                        Debug.Log("本级悬赏任务已经完成，没有保存刷新任务时间戳，现在保存！");
                    }
                    // If level + 1 exists, the level is replaced with a fresh, closed copy and
                    // saved at once, so the next load starts there; it opens immediately only if a
                    // day has already passed.
                    if (NextLevel())
                    {
                        m_currentLevel = LoadRewardTaskDataForLevel(m_currentLevel.m_currentTaskLevel + 1,false);
                        if (IsPassDay())
                        {
                            m_currentLevel.m_isTimeOut = true;
                            CurrentTaskChangeDelegate?.Invoke(true);
                        }
                        DataChanged = true;
                        Save();
                        Debug.Log("本级悬赏任务已经完成，悬赏任务已更新");
                    }
                    else
                    {
                        // At the top level there is nothing to advance to, so only the
                        // daily-reward tip is considered, based on its own timestamp.
                        if (DailyRewardIsPassDay())
                        {
                            /*超过一天没领取通天塔奖励显示TIPS*/
                            if (!IsDailyRewardTips)
                            {
                                IsDailyRewardTips = true;
                                CurrentTaskChangeDelegate?.Invoke(true);
                            }
                        }
                        Debug.Log("已没有更高级悬赏任务");
                    }
                }
            }
            else
            {
                InitCurrentTaskData();
            }
        }
        else
        {
            InitCurrentTaskData();
        }

        // The current level is added first; InitFinishAndIncompleteTaskData skips that level
        // number, so the key is never added twice.
        m_allLevel.Add(m_currentLevel.m_currentTaskLevel, m_currentLevel);
        InitFinishAndIncompleteTaskData();
        Initialized = true;
        // Runs on every Init; this is harmless because each extra reward is guarded by a saved
        // flag.
        CompatibleOldPlayer();
    }

    /// <summary>
    /// 是否显示任务提示
    /// </summary>
    /// <returns></returns>
    public bool ShowCurrentTaskTips()
    {
        // True only for an untouched level: a day has passed, nothing is finished, and the active
        // task has zero progress. This reads m_incompleteTask[0], so the list must not be empty.
        bool isTips = false;
        if (IsPassDay() && m_currentLevel.m_finishTask.Count == 0 && m_currentLevel.m_incompleteTask[0].QuantityCompleted == 0)
        {
            isTips = true;
        }
        return isTips;
    }
	
    /// <summary>
    /// 兼容旧玩家
    /// </summary>
    void CompatibleOldPlayer()
    {
        // Walks from the current level down to 1 and grants the extra reward of every level with
        // no incomplete tasks; lower levels are loaded fully finished, so all of their rewards
        // apply.
        for (int i = m_currentLevel.m_currentTaskLevel; i > 0; i--)
        {
            if (m_allLevel.ContainsKey(i) && m_allLevel[i].m_incompleteTask.Count <= 0)
            {
                RewardTaskExtraReward(m_allLevel[i].m_rewardType);
            }
        }
    }
    /// <summary>
    /// 任务额外惊喜
    /// </summary>
    public void RewardTaskExtraReward(RewardTaskLevel.RewardType _rewardType)
    {
        // Each case is guarded by a persisted boolean, so it takes effect once; reward types
        // without a case do nothing.
        switch (_rewardType)
        {
            case RewardTaskLevel.RewardType.DoubleSteriousChestAndSettleGold:
                if (!RewardTaskSaveGameData.DoubleSteriousChestAndSettleGold)
                {
                    RewardTaskSaveGameData.DoubleSteriousChestAndSettleGold = true;
                    // Adds the configured maximum to the receive count and then notifies
                    // listeners.
                    MysteriousGiftSaveGameData.MysteriousGiftReceiveCound += Yodo1OnlineManager.MysteriousGiftReceiveMaxCound;
                    MysteriousGiftDelegate?.Invoke();
                }
                break;
            case RewardTaskLevel.RewardType.AngelsPower:
                if (!RewardTaskSaveGameData.AngelsPower)
                {
                    RewardTaskSaveGameData.AngelsPower = true;
                    // Sets how many rounds the power stays active, taken from an online config
                    // value.
                    RewardTaskSaveGameData.RewardTaskAngelsPowerCount = Yodo1OnlineManager.AngelsPowerShowRound;/* 赋值天使之力显示回合数 */
                }
                break;
            case RewardTaskLevel.RewardType.DevilsPower:
                if (!RewardTaskSaveGameData.DevilsPower)
                {
                    RewardTaskSaveGameData.DevilsPower = true;
                    RewardTaskSaveGameData.RewardTaskDevilsPowerCount = Yodo1OnlineManager.DevilsPowerShowRound;
                }
                break;
            case RewardTaskLevel.RewardType.SettleChestUpgrade:
                if (!RewardTaskSaveGameData.SettleChestUpgrade)
                {
                    RewardTaskSaveGameData.SettleChestUpgrade = true;
                }
                break;
            case RewardTaskLevel.RewardType.DailyLegendChest:
                if (!RewardTaskSaveGameData.DailyLegendChest)
                {
                    RewardTaskSaveGameData.DailyLegendChest = true;
                }
                break;
        }
    }

    #region 方法判定
    /// <summary>
    /// 等级是否存在更高级悬赏任务
    /// </summary>
    /// <returns></returns>
    public bool NextLevel()
    {
        // Checks only level + 1, so levels are assumed to be numbered without gaps.
        return Singleton<RewardTaskLevel>.Instance.allData.ContainsKey(m_currentLevel.m_currentTaskLevel + 1);
    }
    /// <summary>
    /// 是否经过一天
    /// </summary>
    /// <returns></returns>
    public bool IsPassDay()
    {
        return Global.IsPassDay(RewardTaskSaveGameData.RewardTaskRefreshTimeStamp);
    }
    /// <summary>
    /// 任务奖励是否经过一天
    /// </summary>
    /// <returns></returns>
    public bool DailyRewardIsPassDay()
    {
        return Global.IsPassDay(RewardTaskSaveGameData.RewardTaskDailyRewardTimeStamp);
    }
    #endregion

    /// <summary>
    /// 初始化悬赏任务
    /// </summary>
    void InitCurrentTaskData()
    {
        // A new player starts at level 1 with all tasks incomplete, and the level opens
        // immediately rather than after a day.
        m_currentLevel = LoadRewardTaskDataForLevel(1,false);
        /* 新玩家解锁后直接显示 */
        m_currentLevel.m_isTimeOut = true;
        // Uses a strict comparison, while OnRewardTaskComplete accepts level >= unlock. For
        // example, with unlock 5, a level-5 player earns progress without the tip, and a level-6
        // player also gets the tip.
        if (PlayerProfile.GetStatInt(PlayerProfileStats.Level) > Yodo1OnlineManager.RewardTaskUnlockLevel
            && !IsShowFirstTaskTips)
        {
            IsShowFirstTaskTips = true;
            /* 主界面提示 */
            CurrentTaskChangeDelegate?.Invoke(true);
        }
        Debug.Log("初始化悬赏任务成功! 第一等级任务数量; " + m_currentLevel.m_incompleteTask.Count);
    }
    /// <summary>
    /// 载入悬赏任务数据
    /// </summary>
    /// <param name="_level"></param>
    /// <param name="_isComplete"></param>
    private RewardTaskData LoadRewardTaskDataForLevel(int _level, bool _isComplete)
    {
        // Builds a level from config; with _isComplete every task goes into m_finishTask and the
        // level is open, otherwise every task goes into m_incompleteTask and the level starts
        // closed.
        RewardTaskData _taskData = new RewardTaskData();
        _taskData.m_currentTaskLevel = _level;
        _taskData.m_currentTaskType = Singleton<RewardTaskLevel>.Instance.GetTypeForLevel(_taskData.m_currentTaskLevel);
        _taskData.m_rewardType = Singleton<RewardTaskLevel>.Instance.GetRewardTypeForLevel(_taskData.m_currentTaskLevel);

        int[] _phaseTaskArray = Singleton<RewardTaskLevel>.Instance.GetTaskArrayForLevel(_taskData.m_currentTaskLevel);
        for (int i = 0; i < _phaseTaskArray.Length; i++)
        {
            if (_isComplete)
            {
                _taskData.m_finishTask.Add(Singleton<RewardTaskDetails>.Instance.GetRewardDetailsForNumbers(_phaseTaskArray[i]));
            }
            else
            {
                _taskData.m_incompleteTask.Add(Singleton<RewardTaskDetails>.Instance.GetRewardDetailsForNumbers(_phaseTaskArray[i]));
            }
        }
        _taskData.m_isTimeOut = _isComplete;
        return _taskData;
    }
    /// <summary>
    /// 初始化已完成任务与未完成任务
    /// </summary>
    void InitFinishAndIncompleteTaskData()
    {
        // Indexes allData by j from 1 to Count, so level keys must be exactly 1..Count. For
        // example, with 4 levels and current level 2, level 1 is loaded finished and levels 3 and
        // 4 untouched.
        for (int j = 1; j <= Singleton<RewardTaskLevel>.Instance.allData.Count; j++)
        {
            int _level = Singleton<RewardTaskLevel>.Instance.allData[j].level;
            if (_level < m_currentLevel.m_currentTaskLevel)
            {
                m_allLevel.Add(_level, LoadRewardTaskDataForLevel(_level, true));
            }
            else if (_level > m_currentLevel.m_currentTaskLevel)
            {
                m_allLevel.Add(_level, LoadRewardTaskDataForLevel(_level, false));
            }
        }
    }

    /// <summary>
    /// 领取当前完成任务
    /// </summary>
    public void ReceiveCurrentFinishTask()
    {
        // Only the first incomplete task can be claimed, and only once IsComplete is true.
        if (m_currentLevel.m_incompleteTask.Count <= 0)
        {
            Debug.Log("当前等级悬赏任务已全部完成！");
            return;
        }
        RewardTaskDetailsData _config = m_currentLevel.m_incompleteTask[0];
        if (_config.IsComplete())
        {
            // The order matters: the reward is paid, the task is moved to the finished list, and
            // Save runs. When this empties the list, Save stamps the refresh time, and the next
            // Init advances the level.
            GetReward(_config);
            _config.IsReceive = true;
            m_currentLevel.m_finishTask.Add(_config);
            m_currentLevel.m_incompleteTask.Remove(_config);
            DataChanged = true;
            Save();
            // Reports whether the new active task is already complete.
            CurrentTaskChangeDelegate?.Invoke(CheckCurrentTaskIsFinish());
        }
    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    void GetReward(RewardTaskDetailsData _data)
    {
        // Adds the value both to a per-source running total and to the global stat; reward types
        // without a case only refresh the UI.
        switch (_data.rewardType)
        {
            case RewardTaskDetails.RewardType.DamageBonus:
                RewardTaskSaveGameData.DamageBonusFromRewardTask += _data.rewardValue;
                SaveGameManager.DamageBonus += _data.rewardValue;
                break;
            case RewardTaskDetails.RewardType.HealthBonus:
                RewardTaskSaveGameData.HealthBonusFromRewardTask += _data.rewardValue;
                SaveGameManager.HealthBonus += _data.rewardValue;
                break;
            case RewardTaskDetails.RewardType.SpeedBonus:
                RewardTaskSaveGameData.SpeedBonusFromRewardTask += _data.rewardValue;
                SaveGameManager.SpeedBonus += _data.rewardValue;
                break;
        }
        PropertyUI.Instance.Refresh();
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void Save()
    {
        if (!DataChanged)
        {
            return;
        }
        /* 数据持久化 */
        if (t_cacheData > 0 && m_currentLevel.m_incompleteTask.Count > 0)
        {
            if (m_currentLevel.m_incompleteTask[0].QuantityCompleted + t_cacheData >
                m_currentLevel.m_incompleteTask[0].taskValue1)
            {
                m_currentLevel.m_incompleteTask[0].QuantityCompleted = 
                    m_currentLevel.m_incompleteTask[0].taskValue1;
            }
            else
            {
                m_currentLevel.m_incompleteTask[0].QuantityCompleted += t_cacheData;
            }
        }
        t_cacheData = 0;

        Dictionary<string, object> _savePlayerLevelData = new Dictionary<string, object>();
        _savePlayerLevelData.Add("CurrentTaskType", m_currentLevel.m_currentTaskType);
        _savePlayerLevelData.Add("CurrentTaskLevel", m_currentLevel.m_currentTaskLevel);

        // Joins task numbers with commas, the same format Init splits.
        string _saveFinishArray = "";
        for (int i = 0; i < m_currentLevel.m_finishTask.Count; i++)
        {
            if (i == 0)
            {
                _saveFinishArray = m_currentLevel.m_finishTask[i].numbers.ToString();
            }
            else
            {
                _saveFinishArray += string.Format(",{0}", m_currentLevel.m_finishTask[i].numbers);
            }
        }
        _savePlayerLevelData.Add("FinishTaskArray", _saveFinishArray);

        string _saveIncompleteArray = "";
        for (int i = 0; i < m_currentLevel.m_incompleteTask.Count; i++)
        {
            if (i == 0)
            {
                _saveIncompleteArray = m_currentLevel.m_incompleteTask[i].numbers.ToString();
            }
            else
            {
                _saveIncompleteArray += string.Format(",{0}", m_currentLevel.m_incompleteTask[i].numbers);
            }
        }
        _savePlayerLevelData.Add("IncompleteTaskArray", _saveIncompleteArray);
        // An empty incomplete list means the level is finished, so the day wait before the next
        // level restarts from login time.
        if (string.IsNullOrEmpty(_saveIncompleteArray))
        {
            RewardTaskSaveGameData.RewardTaskRefreshTimeStamp = Global.LoginTime.ToString();
        }

        int _number = 0;
        if (m_currentLevel.m_incompleteTask.Count > 0)
        {
            _number = m_currentLevel.m_incompleteTask[0].QuantityCompleted;
        }
        // Only the active task's progress is persisted, or 0 when there is none.
        _savePlayerLevelData.Add("QuantityCompleted", _number);

        // The whole level state is stored as a single JSON string.
        RewardTaskSaveGameData.RewardTaskCurrentLevel = JSONObject.Serialize(_savePlayerLevelData);

        DataChanged = false;
    }

    /// <summary>
    /// 检测当前任务是否以完成
    /// </summary>
    public bool CheckCurrentTaskIsFinish()
    {
        // Returns false once no tasks remain, so listeners get false after the last claim.
        if (m_currentLevel.m_incompleteTask.Count <= 0)
        {
            return false;
        }
        if (m_currentLevel.m_incompleteTask[0].IsComplete())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测当前游戏模式
    /// </summary>
    bool IsCurrentMode(string _mode)
    {
        // An empty mode matches any game mode; only the two recognised names map to
        // GameModeManager flags, and any other name never matches.
        bool _isCorrect = false;
        if (string.IsNullOrEmpty(_mode))
        {
            _isCorrect = true;
        }
        else if (_mode.Equals("LadderTournament"))
        {
            _isCorrect = GameModeManager.instance.inFreeForAll;
        }
        else if (_mode.Equals("Infiniti"))
        {
            _isCorrect = GameModeManager.instance.inInfiniti;
        }
        return _isCorrect;
    }

    /// <summary>
    /// 完成任务相关
    /// </summary>
    public void OnRewardTaskComplete(RewardTaskDetails.TaskType _type, params object[] _args)
    {
        /* 先检测等级 */
        if (PlayerProfile.GetStatInt(PlayerProfileStats.Level) < Yodo1OnlineManager.RewardTaskUnlockLevel)
        {
            return;
        }
        /* 是否过期 */
        if (!m_currentLevel.m_isTimeOut)
        {
            return;
        }
        /* 是否已全部完成 */
        if (m_currentLevel.m_incompleteTask.Count <= 0)
        {
            return;
        }
        if (!IsCurrentMode(m_currentLevel.m_incompleteTask[0].taskFinishMode))
        {
            return;
        }
        /* 任务是否以完成，当前任务是否可领取 */
        if (m_currentLevel.m_incompleteTask[0].IsComplete())
        {
            return;
        }
        /* 当前任务修改信号 */
        if (_type != m_currentLevel.m_incompleteTask[0].taskType)
        {
            return;
        }

        // The argument layout depends on the type: Kill takes (int, name), Rank and GetCoins take
        // (int), and BombKill takes (name, DamageTypes). The unboxing casts throw if the types
        // differ.
        switch (_type)
        {
            case RewardTaskDetails.TaskType.Kill:
                OnKillEnemy((int)_args[0], _args[1].ToString());
                break;
            case RewardTaskDetails.TaskType.Rank:
                OnTheRankingList((int)_args[0]);
                break;
            case RewardTaskDetails.TaskType.GetCoins:
                // Coin progress is saved immediately; the other types only mark DataChanged and
                // wait for a later Save, such as on a claim or on focus.
                OnGetCoins((int)_args[0]);
                DataChanged = true;
                Save();
                break;
            case RewardTaskDetails.TaskType.BombKill:
                OnKillEnemyForBomb(_args[0].ToString(), (Player.DamageTypes)_args[1]);
                break;
            case RewardTaskDetails.TaskType.BattleMaxLevel:
                OnAchieveBattleMaxLevel();
                break;
        }
        DataChanged = true;
        CurrentTaskChangeDelegate?.Invoke(CheckCurrentTaskIsFinish());
    }

    /// <summary>
    /// 排名任务
    /// </summary>
    void OnTheRankingList(int _ranking)
    {
        // Counts one only when the ranking is at or better than taskValue2. For example, with
        // taskValue2 = 3, rank 2 counts and rank 4 does not.
        if (_ranking <= m_currentLevel.m_incompleteTask[0].taskValue2)
        {
            t_cacheData++;
        }
    }

    /// <summary>
    /// 击杀敌人任务
    /// </summary>
    void OnKillEnemy(int _myLevel, string _killName)
    {
        // Each call counts as one, whatever the arguments.
        t_cacheData++;
    }

    /// <summary>
    /// 金币任务
    /// </summary>
    void OnGetCoins(int _coins)
    {
        // Progress grows by the amount of coins gained rather than by one.
        t_cacheData += _coins;
        Debug.Log("悬赏任  获得金币：" + _coins);
    }

    /// <summary>
    /// 炸弹击杀
    /// </summary>
    void OnKillEnemyForBomb(string _killName, Player.DamageTypes _type)
    {
        t_cacheData++;
    }

    /// <summary>
    /// 达到对局最高等级
    /// </summary>
    void OnAchieveBattleMaxLevel()
    {
        t_cacheData++;
    }

    /// <summary>
    /// Unity passes true when the application gains focus, whatever the parameter is called.
    /// </summary>
    private void OnApplicationFocus(bool pause)
    {
        if (pause)
        {
            if (Initialized)
            {
                // Save must run before Init, because Init resets t_cacheData and rebuilds from the
                // saved string; cached progress would be lost otherwise.
                Save();
                Init();
            }
            if (RewardTaskPanel.Instance != null)
            {
                // Refreshes the open panel to the level Init may just have changed.
                RewardTaskPanel.Instance.SelectRewardTaskType(m_currentLevel.m_currentTaskLevel);
            }
        }
    }
}
