/*
 * Drives a tabbed reward-task screen where each tab maps to a task level, and selecting a tab
 * highlights it and rebuilds the panel from RewardTaskManager data. Type 0 is a summary view of
 * the player's accumulated bonuses and podium figure. Any other type shows the level's current,
 * last finished or first locked subtask with a progress bar, its reward and a claim-button state.
 * Claiming goes from OnReceiveRewardButtonDelegate to OnCurrentTaskComplete; when the level's
 * incomplete list empties, the manager is re-initialised and the new current level is reselected.
 * currentShowType and isShowPlayer carry state between RefreshPanel, OnRewardCallback and the
 * button handlers.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using dalratra;

public class RewardTaskPanel : MonoBehaviour {

    /// <summary>
    /// Set only by the first Awake to run; any later instance leaves it pointing at the first one.
    /// </summary>
    public static RewardTaskPanel Instance;
    [Header("Display Data")]
    [SerializeField] private TaskTabButton[] taskTabButtons;
    [SerializeField] private TaskDetails[] taskDetails;
    [SerializeField] private TaskRewardDetails[] rewardDetails;

    [Header("Tasks")]
    [SerializeField] private GameObject taskParent;
    [SerializeField] private GameObject myRewardParent;
    [SerializeField] private GameObject img_finish;
    [SerializeField] private GameObject img_lock;

    [SerializeField] private Image img_title;//任务标题背景
    [SerializeField] private Text t_title;//任务标题

    [SerializeField] private Text t_ultimateReward;//最终奖励

    [SerializeField] private GameObject img_ultimateRewardParent;

    [SerializeField] private Image img_leftTaskType;

    [SerializeField] private Text t_leftTaskTips;

    [SerializeField] private Text t_leftTaskProgress;

    [SerializeField] private RectTransform rect_bottomParent;

    [SerializeField] private RectTransform rect_bottomValue;

    [SerializeField] private Text img_bottomTips;

    [SerializeField] private Image img_rightRewardType;

    [SerializeField] private Text t_rightRewardTips;

    [SerializeField] private RewardReceiveRewardBtnCtrl t_rightReceiveBtnCtrl;

    [SerializeField] private RewardTaskRewardPanel _rewardTaskRewarPanel;

    [SerializeField] private GameObject t_detialsObj;

    [SerializeField] private GameObject t_taskRewardDetialsObj;

    [SerializeField] private GameObject t_dailyRewardDetialsObj;

    [SerializeField] private RewardTaskDailyRewardBtnCtrl t_rightDailyRewardBtnCtrl;

    [Header("MyReward")]
    [SerializeField] private Text t_myRewardHealthBonus;
    [SerializeField] private Text t_myRewardDamageBonus;
    [SerializeField] private Text t_myRewardSpeedBonus;

    [Header("Reward3D")]
    [SerializeField] private GameObject t_PlayerObj;
    [SerializeField] private SpawnObjectOnCreate playerPreviews;
    internal ArtContainer playerArt;
    [SerializeField] private Transform podiumParent;
    //3D位置
    private Vector3 vec1 = new Vector3(-636.63f, -361.1f, 0f);

    /// <summary>
    /// RefreshPanel applies vec1 to m_3DParent for task-level tabs and vec2 for the type 0 summary
    /// tab.
    /// </summary>
    private Vector3 vec2 = new Vector3(-682.7f, -361.1f, 0f);

    [SerializeField] private RectTransform m_3DParent;

    [SerializeField] private Text rightRewardAnimation;

    [Header("DailyReward")]
    [SerializeField] private ChestObtainedScreen dailyRewardPanel;

    /// <summary>
    /// Cleared at the start of every RefreshPanel and set only when the shown level has finished
    /// tasks and no further level follows; OnRewardCallback does nothing while it is false.
    /// </summary>
    private bool isShowPlayer = false;

    /// <summary>
    /// Holds the int tab value cast to the enum, so a value of 0 selects the summary view in
    /// RefreshPanel.
    /// </summary>
    private RewardTaskLevel.RewardTaskLevelType currentShowType;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        // Opens on the summary tab with the daily reward side only when NextLevel is false, the
        // current level has no incomplete tasks and the daily reward is not yet due; otherwise it
        // opens on the current level's tab. RefreshDailyReward is needed here because the summary
        // branch of RefreshPanel never switches the detail objects.
        if(!RewardTaskManager.Instance.NextLevel() && RewardTaskManager.Instance.m_currentLevel.m_incompleteTask.Count <= 0 && !RewardTaskManager.Instance.DailyRewardIsPassDay())
        {
            SelectRewardTaskType(0);
            RefreshDailyReward();
            return;
        }
        SelectRewardTaskType(RewardTaskManager.Instance.m_currentLevel.m_currentTaskLevel);
    }

    /// <summary>
    /// Plays "Pressed" on the tab whose buttonType equals the argument and "Normal" on every other
    /// tab. Only tabs whose type has an entry in m_allLevel get a finished or incomplete
    /// background; the rest keep their current sprite. It then rebuilds the panel and hides the
    /// reward text that OnCurrentTaskComplete shows. RefreshPanel can call back into this method
    /// when a level rolls over.
    /// </summary>
    public void SelectRewardTaskType(int _rewardTaskType)
    {
        for (int i = 0; i < taskTabButtons.Length; i++)
        {
            if (_rewardTaskType == (int)taskTabButtons[i].buttonType)
            {
                taskTabButtons[i].tabButtonAnimators.SetTrigger("Pressed");
            }
            else
            {
                taskTabButtons[i].tabButtonAnimators.SetTrigger("Normal");
            }
            if(RewardTaskManager.Instance.m_allLevel.ContainsKey((int)taskTabButtons[i].buttonType))
            {
                if(RewardTaskManager.Instance.m_allLevel[(int)taskTabButtons[i].buttonType].CheckTaskIsFinish())
                {
                    taskTabButtons[i].img_back.sprite = taskTabButtons[i].s_finishBack;
                }
                else
                {
                    taskTabButtons[i].img_back.sprite = taskTabButtons[i].s_incompletedBack;
                }
            }
        }
        currentShowType = (RewardTaskLevel.RewardTaskLevelType)_rewardTaskType;
        RefreshPanel();
        rightRewardAnimation.gameObject.SetActive(false);
    }

    private void RefreshPanel()
    {
        isShowPlayer = false;
        // Placeholder until a lookup replaces it; the lines after both branches read its s_title
        // and buttonType.
        TaskTabButton taskTabButton = new TaskTabButton();
        string subfix = "";
        if (currentShowType == 0)
        {
            m_3DParent.anchoredPosition3D = vec2;

            if (!myRewardParent.activeSelf) 
                myRewardParent.SetActive(true);
            if(taskParent.activeSelf) 
                taskParent.SetActive(false);
            if (img_finish.activeSelf)
                img_finish.SetActive(false);
            if (img_lock.activeSelf)
                img_lock.SetActive(false);
            // Enum.Parse throws unless PlayerFeatType holds a member name of RewardTaskLevelType;
            // OnCurrentTaskComplete writes it from m_currentTaskType.ToString().
            taskTabButton = GetTaskButtonForType((RewardTaskLevel.RewardTaskLevelType)Enum.Parse(typeof(RewardTaskLevel.RewardTaskLevelType),
                SaveGameManager.PlayerFeatType));
            // Each bonus is shown as a translated label followed by "+N%".
            t_myRewardHealthBonus.text = string.Format("{0} +{1}%",GUIUtils.GetTermTranslation("Property_Health"), RewardTaskSaveGameData.HealthBonusFromRewardTask);
            t_myRewardDamageBonus.text = string.Format("{0} +{1}%", GUIUtils.GetTermTranslation("Property_Attack"), RewardTaskSaveGameData.DamageBonusFromRewardTask);
            t_myRewardSpeedBonus.text = string.Format("{0} +{1}%", GUIUtils.GetTermTranslation("Property_Speed"), RewardTaskSaveGameData.SpeedBonusFromRewardTask);
            subfix = GUIUtils.GetTermTranslation("RewardTaskMedal"); 
            t_PlayerObj.SetActive(true);
            // Loads the figure and podium for the saved feat type under podiumParent.
            _rewardTaskRewarPanel.getPlayerAndPodium(SaveGameManager.PlayerFeatType, podiumParent, playerPreviews);
            
            // The title sits at the local origin here and is raised 22 units in the level view,
            // where the ultimate reward line appears.
            t_title.transform.localPosition = Vector3.zero;
            if (img_ultimateRewardParent.activeSelf)
                img_ultimateRewardParent.SetActive(false);
        }
        else
        {
            m_3DParent.anchoredPosition3D = vec1;

            if (myRewardParent.activeSelf)
                myRewardParent.SetActive(false);
            if (!taskParent.activeSelf) 
                taskParent.SetActive(true);
            if (img_finish.activeSelf)
                img_finish.SetActive(false);
            if (img_lock.activeSelf)
                img_lock.SetActive(false);
            if (!t_taskRewardDetialsObj.activeSelf)
                t_taskRewardDetialsObj.SetActive(true);
            if (t_dailyRewardDetialsObj.activeSelf)
                t_dailyRewardDetialsObj.SetActive(false);
            if (!img_ultimateRewardParent.activeSelf)
                img_ultimateRewardParent.SetActive(true);
            taskTabButton = GetTaskButtonForType(currentShowType);
            // The indexer throws if the level is missing from m_allLevel, so only types present
            // there may reach this branch.
            RewardTaskData rewardTaskData = RewardTaskManager.Instance.m_allLevel[(int)currentShowType];
            RewardTaskDetailsData rewardTaskDetailsData;
            TaskDetails taskDetails;
            TaskRewardDetails rewardDetails;
            // Three cases follow: the shown level is the current one; another level with finished
            // tasks, shown as completed; or a level with nothing finished, shown as locked.
            if (currentShowType == RewardTaskManager.Instance.m_currentLevel.m_currentTaskType)
            {
                t_PlayerObj.SetActive(false);
                if (rewardTaskData.m_incompleteTask.Count > 0)
                {
                    if(!t_detialsObj.activeSelf)
                        t_detialsObj.SetActive(true);
                    rewardTaskDetailsData = rewardTaskData.m_incompleteTask[0];
                    // Bar width = parent width × finished / (finished + incomplete); for example 2
                    // finished, 3 incomplete and a 500-wide parent give 200. The denominator
                    // cannot be zero because this branch requires incomplete tasks.
                    rect_bottomValue.sizeDelta = new Vector2(rect_bottomParent.sizeDelta.x * ((float)rewardTaskData.m_finishTask.Count / 
                        (float)(rewardTaskData.m_finishTask.Count + rewardTaskData.m_incompleteTask.Count)), rect_bottomValue.sizeDelta.y);
                    // The "Unpromoted" term is a format string taking the finished count and the
                    // total, for example 2 and 5.
                    img_bottomTips.text = String.Format(GUIUtils.GetTermTranslation("Unpromoted"), rewardTaskData.m_finishTask.Count, 
                        (rewardTaskData.m_finishTask.Count + rewardTaskData.m_incompleteTask.Count));
                    // When m_isTimeOut is set, the button follows the first incomplete task. It
                    // shows Receive if that task is complete, Video if the immediate-complete
                    // switch is on and the skip counter has reached the configured round, and
                    // Incompleted otherwise. When m_isTimeOut is clear, a countdown is shown.
                    if (rewardTaskData.m_isTimeOut)
                    {
                        if (rewardTaskDetailsData.IsComplete())
                        {
                            t_rightReceiveBtnCtrl.SetState(RewardReceiveRewardBtnCtrl.RewardTaskReceiveButtonState.Receive);
                        }
                        else if (Yodo1OnlineManager.RewardTaskCompleteImmediatelySwitch &&
                            RewardTaskSaveGameData.RewardTaskCompleteImmediatelyCount >= Yodo1OnlineManager.RewardTaskCompleteImmediatelyShowRound)
                        {
                            t_rightReceiveBtnCtrl.SetState(RewardReceiveRewardBtnCtrl.RewardTaskReceiveButtonState.Video);
                        }
                        else 
                        {
                            t_rightReceiveBtnCtrl.SetState(RewardReceiveRewardBtnCtrl.RewardTaskReceiveButtonState.Incompleted);
                        }
                    }
                    else
                    {
                        // AddDays(1).Date is midnight after the login day, and Duration makes the
                        // span positive, so a login at 21:30 counts down 2h30m.
                        TimeSpan ts = Global.LoginTime.Subtract(Global.LoginTime.AddDays(1).Date).Duration();
                        t_rightReceiveBtnCtrl.SetState(RewardReceiveRewardBtnCtrl.RewardTaskReceiveButtonState.CountDown, ts);
                    }
                }
                else
                {
                    if (!img_finish.activeSelf)
                        img_finish.SetActive(true);
                    // With nothing left to do, the last finished subtask is displayed.
                    rewardTaskDetailsData = rewardTaskData.m_finishTask[rewardTaskData.m_finishTask.Count - 1];
                    rect_bottomValue.sizeDelta = rect_bottomParent.sizeDelta;
                    img_bottomTips.text = GUIUtils.GetTermTranslation("Promoted");
                    // When a next level exists, the manager is re-initialised and the new current
                    // tab is selected, which re-enters RefreshPanel; the return keeps the
                    // remaining lines from overwriting what that nested refresh drew.
                    if (RewardTaskManager.Instance.NextLevel())
                    {
                        RewardTaskManager.Instance.Init();
                        SelectRewardTaskType(RewardTaskManager.Instance.m_currentLevel.m_currentTaskLevel);
                        return;
                    }
                    else
                    {
                        isShowPlayer = true;
                        // Shows the figure right away only while the reward panel is closed.
                        if (!_rewardTaskRewarPanel.gameObject.activeSelf) OnRewardCallback();
                        t_rightReceiveBtnCtrl.SetState(RewardReceiveRewardBtnCtrl.RewardTaskReceiveButtonState.Received);
                        // Swaps the right side over to the daily chest controls, since no task
                        // reward remains.
                        RefreshDailyReward();
                        Debug.Log("任务已全部完成");
                    }
                }
            } else  if(rewardTaskData.m_finishTask.Count > 0){
                isShowPlayer = true;
                OnRewardCallback();
                if (!img_finish.activeSelf)
                    img_finish.SetActive(true);

                rewardTaskDetailsData = rewardTaskData.m_finishTask[rewardTaskData.m_finishTask.Count - 1];
                rect_bottomValue.sizeDelta = rect_bottomParent.sizeDelta;
                img_bottomTips.text = GUIUtils.GetTermTranslation("Promoted");

                t_rightReceiveBtnCtrl.SetState(RewardReceiveRewardBtnCtrl.RewardTaskReceiveButtonState.Received);
            }
            else
            {
                if (!img_lock.activeSelf)
                    img_lock.SetActive(true);
                if (!t_detialsObj.activeSelf)
                    t_detialsObj.SetActive(true);
                t_PlayerObj.SetActive(false);
                // Assumes a locked level has at least one incomplete task; an empty list would
                // throw here.
                rewardTaskDetailsData = rewardTaskData.m_incompleteTask[0];
                rect_bottomValue.sizeDelta = new Vector2(0, rect_bottomValue.sizeDelta.y);
                img_bottomTips.text = String.Format(GUIUtils.GetTermTranslation("Unpromoted"), rewardTaskData.m_finishTask.Count,
                    (rewardTaskData.m_finishTask.Count + rewardTaskData.m_incompleteTask.Count));

                t_rightReceiveBtnCtrl.SetState(RewardReceiveRewardBtnCtrl.RewardTaskReceiveButtonState.Lock);

            }
            // The three lookups fall back to a fresh instance whose sprite and key are null when
            // no inspector entry matches.
            taskDetails = GetTaskDetailsForType(rewardTaskDetailsData.taskType);
            img_leftTaskType.sprite = taskDetails.img_task;
            // Joins the translated finish-mode term with the translated description, which is
            // formatted with taskValue1 and taskValue2.
            t_leftTaskTips.text = string.Format("{0}{1}", GUIUtils.GetTermTranslation(rewardTaskDetailsData.taskFinishMode), String.Format(GUIUtils.GetTermTranslation(taskDetails.t_desKey), rewardTaskDetailsData.taskValue1, rewardTaskDetailsData.taskValue2));
            // Progress reads as QuantityCompleted out of taskValue1.
            t_leftTaskProgress.text = string.Format(GUIUtils.GetTermTranslation("RewardTaskProgress"), rewardTaskDetailsData.QuantityCompleted, rewardTaskDetailsData.taskValue1);
            rewardDetails = GetRewardDetailsForType(rewardTaskDetailsData.rewardType);
            img_rightRewardType.sprite = rewardDetails.img_reward;
            // The animation text matches the tips text so the claim animation shows the same "+N%"
            // reward.
            rightRewardAnimation.text = string.Format("{0} +{1}%", GUIUtils.GetTermTranslation(rewardDetails.t_desKey), rewardTaskDetailsData.rewardValue);
            t_rightRewardTips.text = string.Format("{0} +{1}%", GUIUtils.GetTermTranslation(rewardDetails.t_desKey), rewardTaskDetailsData.rewardValue);
            subfix = GUIUtils.GetTermTranslation("RewardTaskOrder");
            // The ultimate reward name is the translation of the level's rewardType with
            // "_Prerogative" appended.
            t_ultimateReward.text = string.Format("{0}: {1}", GUIUtils.GetTermTranslation("UltimateReward")
                , GUIUtils.GetTermTranslation((Singleton<RewardTaskLevel>.Instance.GetLevelDataForType(taskTabButton.buttonType)).rewardType + "_Prerogative"));

            t_title.transform.localPosition = new Vector3(0, 22f, 0);
        }

        // Runs for both views, using whichever tab the branch looked up and the suffix it chose.
        img_title.sprite = taskTabButton.s_title;
        t_title.text = string.Format("{0}{1}", GUIUtils.GetTermTranslation(taskTabButton.buttonType.ToString()), subfix);
    }

    //刷新每日奖励
    public void RefreshDailyReward()
    {
        if (t_taskRewardDetialsObj.activeSelf)
            t_taskRewardDetialsObj.SetActive(false);
        if (!t_dailyRewardDetialsObj.activeSelf)
            t_dailyRewardDetialsObj.SetActive(true);

        if (RewardTaskManager.Instance.DailyRewardIsPassDay())
        {
            t_rightDailyRewardBtnCtrl.SetState(RewardTaskDailyRewardBtnCtrl.RewardTaskDailyRewardButtonState.Receive);
        }
        else
        {
            TimeSpan ts = Global.LoginTime.Subtract(Global.LoginTime.AddDays(1).Date).Duration();
            t_rightDailyRewardBtnCtrl.SetState(RewardTaskDailyRewardBtnCtrl.RewardTaskDailyRewardButtonState.CountDown, ts);
        }        
    }

    /// <summary>
    /// Acts only when RefreshPanel has set isShowPlayer. It hides the task details and loads the
    /// figure and podium named after currentShowType.
    /// </summary>
    public void OnRewardCallback()
    {
        if(isShowPlayer)
        {
            if (t_detialsObj.activeSelf)
                t_detialsObj.SetActive(false);
            t_PlayerObj.SetActive(true);
            _rewardTaskRewarPanel.getPlayerAndPodium(currentShowType.ToString(),podiumParent, playerPreviews);
        }
    }

    /// <summary>
    /// Does nothing unless the daily reward is due. It then logs an analytics event, adds one
    /// legendary chest, hides the figure while the chest screen is open, stores the login time as
    /// the new timestamp and re-evaluates the daily button.
    /// </summary>
    public void OnDailyRewardButtonDelegate()
    {
        if (RewardTaskManager.Instance.DailyRewardIsPassDay())
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData("RewardTask.ReceiveDailyRewardChest", null);
            SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.LegendaryChests, 1, false);

            t_PlayerObj.SetActive(false);
            dailyRewardPanel.gameObject.SetActive(true);
            dailyRewardPanel.isForRewardTask = true;
            dailyRewardPanel.InitPanel();
            dailyRewardPanel.Populate(0, 0, ChestTypes.Legendary);
            RewardTaskSaveGameData.RewardTaskDailyRewardTimeStamp = Global.LoginTime.ToString();
            
            RefreshDailyReward();
        }
    }

    /// <summary>
    /// Restores the figure that OnDailyRewardButtonDelegate hid.
    /// </summary>
    public void OnDailyRewardClose()
    {
        dailyRewardPanel.gameObject.SetActive(false);
        t_PlayerObj.SetActive(true);
    }

    /// <summary>
    /// A tab other than the current level only shows a popup. On the current level, the first
    /// incomplete task decides between claiming and a second popup, so the list must be non-empty;
    /// when it is empty, RefreshPanel shows Received instead.
    /// </summary>
    public void OnReceiveRewardButtonDelegate()
    {
        if(currentShowType != RewardTaskManager.Instance.m_currentLevel.m_currentTaskType)
        {
            PopupMessageBase.PopupInfo temp = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null,
                            GUIUtils.GetTermTranslation("RewardTaskIncompletedTips2"), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
            MenuManager.instance.popupController.PopupOrQueue(temp, true);
        }
        else
        {
            if (RewardTaskManager.Instance.m_currentLevel.m_incompleteTask[0].IsComplete())
            {
                OnCurrentTaskComplete();
            }
            else
            {
                PopupMessageBase.PopupInfo temp = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null,
                                GUIUtils.GetTermTranslation("RewardTaskIncompletedTips1"), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
                MenuManager.instance.popupController.PopupOrQueue(temp, true);
            }
        }
    }

    /// <summary>
    /// Logs the subtask number, resets the skip counter and clears the incomplete-round tip flag.
    /// The manager then receives the task, and the reward text animation starts. The event reads
    /// m_incompleteTask[0] before ReceiveCurrentFinishTask runs, and the same list's count is
    /// checked afterwards.
    /// </summary>
    public void OnCurrentTaskComplete()
    {
        //当前任务完成
        Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("{0}{1}", "RewardTask.Finish.Subtasks.", RewardTaskManager.Instance.m_currentLevel.m_incompleteTask[0].numbers), null);
        //重置跳过完成任务计数
        RewardTaskSaveGameData.RewardTaskCompleteImmediatelyCount = 0;
        RewardTaskManager.Instance.IsShowTipsForIncompletedRound = false;
        RewardTaskManager.Instance.ReceiveCurrentFinishTask();

        rightRewardAnimation.gameObject.SetActive(true);
        rightRewardAnimation.GetComponent<Animator>().enabled = true;
        // Level finished: logs it, grants the level's extra reward and saves it as the player's
        // feat type. It opens the reward panel with the podium for the level type one below
        // m_currentTaskLevel, so level 3 gives the type with value 2. It then re-initialises the
        // manager and selects the new current tab.
        if (RewardTaskManager.Instance.m_currentLevel.m_incompleteTask.Count <= 0)
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("{0}{1}", "RewardTask.Finish.", RewardTaskManager.Instance.m_currentLevel.m_currentTaskType.ToString()), null);
            RewardTaskManager.Instance.RewardTaskExtraReward(RewardTaskManager.Instance.m_currentLevel.m_rewardType);
            SaveGameManager.PlayerFeatType = RewardTaskManager.Instance.m_currentLevel.m_currentTaskType.ToString();
            PanelManager.Instance.EnableScreen(PanelID.RewardTaskRewardPanel);
            
            _rewardTaskRewarPanel.InitPodium(((RewardTaskLevel.RewardTaskLevelType)(RewardTaskManager.Instance.m_currentLevel.m_currentTaskLevel - 1)).ToString());
            
            RewardTaskManager.Instance.Init();
            SelectRewardTaskType(RewardTaskManager.Instance.m_currentLevel.m_currentTaskLevel);
        }
        else
        {
            // More subtasks remain, so only the panel is redrawn to show the next one.
            RefreshPanel();
        }
    }

    /// <summary>
    /// Linear search returning the first tab with a matching type, or a new empty TaskTabButton if
    /// none matches.
    /// </summary>
    private TaskTabButton GetTaskButtonForType(RewardTaskLevel.RewardTaskLevelType _type)
    {
        TaskTabButton button = new TaskTabButton();
        for (int i = 0; i < taskTabButtons.Length; i++)
        {
            if (taskTabButtons[i].buttonType == _type)
            {
                button = taskTabButtons[i];
                break;
            }
        }
        return button;
    } 

    /// <summary>
    /// Same search over the task entries by task type, with an empty fallback.
    /// </summary>
    private TaskDetails GetTaskDetailsForType(RewardTaskDetails.TaskType _type)
    {
        TaskDetails taskDetails = new TaskDetails();
        for (int i = 0; i < this.taskDetails.Length; i++)
        {
            if (this.taskDetails[i].taskType == _type)
            {
                taskDetails = this.taskDetails[i];
                break;
            }
        }
        return taskDetails;
    }

    /// <summary>
    /// Same search over the reward entries by reward type, with an empty fallback.
    /// </summary>
    private TaskRewardDetails GetRewardDetailsForType(RewardTaskDetails.RewardType _type)
    {
        TaskRewardDetails rewardDetails = new TaskRewardDetails();
        for(int i = 0; i < this.rewardDetails.Length; i++)
        {
            if (this.rewardDetails[i].rewardType == _type)
            {
                rewardDetails = this.rewardDetails[i];
                break;
            }
        }
        return rewardDetails;
    }

    /// <summary>
    /// Inspector data for one tab. SelectRewardTaskType swaps in s_finishBack or s_incompletedBack,
    /// and s_title becomes the title background.
    /// </summary>
    [Serializable]
    public class TaskTabButton
    {
        public RewardTaskLevel.RewardTaskLevelType buttonType;
        public Animator tabButtonAnimators;
        public Image img_back;
        public Image img_choice;
        public Sprite s_title;
        public Sprite s_finishBack;
        public Sprite s_incompletedBack;
    }

    /// <summary>
    /// Maps a subtask type to its icon and the translation key of its description format.
    /// </summary>
    [Serializable]
    public class TaskDetails
    {
        public RewardTaskDetails.TaskType taskType;
        public Sprite img_task;
        public string t_desKey;
    }

    /// <summary>
    /// Maps a reward type to its icon and the translation key of its label.
    /// </summary>
    [Serializable]
    public class TaskRewardDetails
    {
        public RewardTaskDetails.RewardType rewardType;
        public Sprite img_reward;
        public string t_desKey;
    }
}
