/*
 * Tracks time-limited activity tasks using three sources: descriptions configured on the scene
 * instance, a static table of time windows that RegisterActivities builds from
 * Yodo1OnlineManager.LonelyDog, and static per-type state and progress counters. OnComplete adds
 * to a counter and moves the state from NOT_COMPLETE to COMPLETE once the description's
 * requirementValue is reached. ClaimAchievement then moves COMPLETE to CLAIMED and grants the
 * reward. Save writes both counter tables as tab-separated rows under two PlayerDataKeys, and Load
 * rebuilds the tables from those strings. Awake must set Instance before RegisterActivities runs
 * with a non-empty time string, because each ActivityTaskData constructor looks up its description
 * through Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityTaskManager : MonoBehaviour
{
    /// <summary>
    /// Descriptions are set in the inspector and searched linearly, so if two entries share a type
    /// only the first is ever used.
    /// </summary>
    [SerializeField]
    List<ActivityTaskDesciption> activityTaskDesciptions = new List<ActivityTaskDesciption>();

    /// <summary>
    /// Only the first instance to wake becomes Instance; later ones leave it unchanged.
    /// </summary>
    public static ActivityTaskManager Instance;

    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Returns null when no configured description has this type, so callers reading its fields
    /// need that type configured.
    /// </summary>
    public ActivityTaskDesciption GetActivityTaskDesciptionByType(ActivityTaskManager.AcitivityType type)
    {
        for (int i = 0; i < activityTaskDesciptions.Count; i++)
        {
            if (activityTaskDesciptions[i].type == type)
            {
                return activityTaskDesciptions[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Stays empty until RegisterActivities runs, and every lookup and claim in this class goes
    /// through it.
    /// </summary>
    public static Dictionary<ActivityTaskManager.AcitivityType, ActivityTaskManager.ActivityTaskData> dicActivityTimeDatas = new Dictionary<ActivityTaskManager.AcitivityType, ActivityTaskManager.ActivityTaskData>();

    /// <summary>
    /// Both entries are built from the same time string, so LonelyDog_1 and LonelyDog_2 always
    /// share one start/end window and the same started/expired flags.
    /// </summary>
    public static void RegisterActivities()
    {
        // Clearing first means a later call fully replaces windows computed against an earlier
        // Global.LoginTime.
        dicActivityTimeDatas.Clear();

        ActivityTaskManager.ActivityTaskData taskData = new ActivityTaskManager.ActivityTaskData(Yodo1OnlineManager.LonelyDog, ActivityTaskManager.AcitivityType.LonelyDog_1);
        dicActivityTimeDatas[ActivityTaskManager.AcitivityType.LonelyDog_1] = taskData;

        taskData = new ActivityTaskManager.ActivityTaskData(Yodo1OnlineManager.LonelyDog, ActivityTaskManager.AcitivityType.LonelyDog_2);
        dicActivityTimeDatas[ActivityTaskManager.AcitivityType.LonelyDog_2] = taskData;
    }

    /// <summary>
    /// An unregistered type gets a fresh default entry (expired, not started, empty description)
    /// instead of null, so callers can read its fields directly.
    /// </summary>
    public static ActivityTaskData GetDataByType(ActivityTaskManager.AcitivityType type)
    {
        if (dicActivityTimeDatas.ContainsKey(type))
        {
            return dicActivityTimeDatas[type];
        }
        return new ActivityTaskManager.ActivityTaskData();
    }


    /// <summary>
    /// Returns the first in-progress entry that is not CLAIMED, or a default entry when there is
    /// none.
    /// </summary>
    public static ActivityTaskManager.ActivityTaskData CompleteIfNotCLAIMEDActivityTaskData()
    {
        ActivityTaskManager.ActivityTaskData result = new ActivityTaskManager.ActivityTaskData();
        foreach (var item in dicActivityTimeDatas)
        {
            // Reading the state through GetAchievementState stores NOT_COMPLETE for a type with no
            // saved state, so the next Save writes a row for it.
            AchievementManager.AchievementState state = GetAchievementState(item.Key, AchievementManager.AchievementState.NOT_COMPLETE);

            if (item.Value.onProgressing && state != AchievementManager.AchievementState.CLAIMED)
            {
                return item.Value;
            }
        }
        return result;
    }

    /// <summary>
    /// Unlike the method above, this falls back to the last in-progress entry when all of them are
    /// CLAIMED. Example with both windows open, enumerated as LonelyDog_1 then LonelyDog_2: if
    /// LonelyDog_1 is CLAIMED and LonelyDog_2 is not, the result becomes LonelyDog_1 without
    /// breaking, then LonelyDog_2 and breaks. If both are CLAIMED, LonelyDog_2 is returned.
    /// </summary>
    public static ActivityTaskManager.ActivityTaskData StageActivityTaskData()
    {
        ActivityTaskManager.ActivityTaskData result = new ActivityTaskManager.ActivityTaskData();
        foreach (var item in dicActivityTimeDatas)
        {
            AchievementManager.AchievementState state = GetAchievementState(item.Key, AchievementManager.AchievementState.NOT_COMPLETE);

            if (item.Value.onProgressing)
            {
                result = item.Value;

                if (state != AchievementManager.AchievementState.CLAIMED)
                {
                    break;
                }
            }

        }
        return result;
    }

    /// <summary>
    /// Returns the first in-progress entry whatever its claim state, or a default entry when none
    /// is in progress.
    /// </summary>
    public static ActivityTaskManager.ActivityTaskData OnprogressingActivityTaskData()
    {
        foreach (var item in dicActivityTimeDatas)
        {
            AchievementManager.AchievementState state = GetAchievementState(item.Key, AchievementManager.AchievementState.NOT_COMPLETE);
            if (item.Value.onProgressing)
            {
                return item.Value;
            }
        }
        return new ActivityTaskManager.ActivityTaskData();
    }

    /// <summary>
    /// Save writes the int values 0 and 1, and Load casts them back, so reordering these members
    /// changes how saved rows are read.
    /// </summary>
    public enum AcitivityType { LonelyDog_1, LonelyDog_2 }

    [Serializable()]
    public class ActivityTaskReward
    {
        /// <summary>
        /// GiveReward acts only on Equipment.
        /// </summary>
        public ChestItemTypes rewardType;
        /// <summary>
        /// Used as a shop item id by ShopItems and PackItemStats lookups.
        /// </summary>
        public string rewardValue;
    }

    [Serializable()]
    public class ActivityTaskDesciption
    {
        public GameModeManager.GameMode mode;
        public ActivityTaskManager.AcitivityType type;
        public string icon;
        public string title;
        public string des;
        public String onprogressTask;
        /// <summary>
        /// OnComplete compares the progress counter against this value with &gt;=.
        /// </summary>
        public int requirementValue;

        public ActivityTaskReward reward;
    }

    public class ActivityTaskData
    {
        /// <summary>
        /// Starts true, so an entry whose time string is malformed counts as expired and not in
        /// progress.
        /// </summary>
        public bool isExpired = true;
        public DateTime StartTime;
        public DateTime EndTime;
        public bool isStarted;
        public bool onProgressing;
        public ActivityTaskDesciption activityTaskDesciption;

        public ActivityTaskData()
        {
            isStarted = false;
            onProgressing = false;
            isExpired = true;
            activityTaskDesciption = new ActivityTaskDesciption();
        }

        /// <summary>
        /// Expects exactly two dates separated by one comma, parsed with DateTime.TryParse. Any
        /// other shape leaves the flags at their defaults. An empty or null string returns before
        /// the description lookup, which leaves activityTaskDesciption null.
        /// </summary>
        public ActivityTaskData(string time, AcitivityType type)
        {
            if (String.IsNullOrEmpty(time)) return;
            var dates = time.Split(new char[] { ',' });
            if (dates.Length == 2)
            {
                if (DateTime.TryParse(dates[0], out StartTime)
                    && DateTime.TryParse(dates[1], out EndTime))
                {
                    // Compares against the clock when the event is registered, so a session that
                    // crosses a boundary keeps its status until the next registration.
                    var now = Global.LoginTime;
                    // The comparisons are strict: at exactly StartTime the task is not started,
                    // and at exactly EndTime it is not yet expired.
                    isStarted = now > StartTime;
                    isExpired = now > EndTime;
                    onProgressing = isStarted && !isExpired;
                }
            }

            // Depends on Instance being set, and stores null when no description matches the type.
            this.activityTaskDesciption = ActivityTaskManager.Instance.GetActivityTaskDesciptionByType(type);
        }
    }

    /// <summary>
    /// These static tables are shared by all instances and persist across scene loads until Load
    /// clears them.
    /// </summary>
    private static Dictionary<ActivityTaskManager.AcitivityType, AchievementManager.AchievementState> dicActivityTaskState = new Dictionary<ActivityTaskManager.AcitivityType, AchievementManager.AchievementState>();
    private static Dictionary<ActivityTaskManager.AcitivityType, int> dicActivityTaskProgress = new Dictionary<ActivityTaskManager.AcitivityType, int>();

    private static void SetActivityTaskState(ActivityTaskManager.AcitivityType type, AchievementManager.AchievementState a_state)
    {
        if (dicActivityTaskState.ContainsKey(type))
        {
            dicActivityTaskState[type] = a_state;
        }
        else
        {
            dicActivityTaskState.Add(type, a_state);
        }
    }

    /// <summary>
    /// A missing key is stored with the default, not just returned, so merely reading a state adds
    /// a row to the next Save.
    /// </summary>
    public static AchievementManager.AchievementState GetActivityTaskState(ActivityTaskManager.AcitivityType type, AchievementManager.AchievementState a_defaultValue = AchievementManager.AchievementState.NOT_COMPLETE)
    {
        if (!dicActivityTaskState.ContainsKey(type))
        {
            dicActivityTaskState.Add(type, a_defaultValue);
        }
        return dicActivityTaskState[type];
    }

    /// <summary>
    /// The first call for a type creates its counter at 1.
    /// </summary>
    private static void IncrementAchievement(ActivityTaskManager.AcitivityType type)
    {
        if (dicActivityTaskProgress.ContainsKey(type))
        {
            dicActivityTaskProgress[type] += 1;
        }
        else
        {
            dicActivityTaskProgress.Add(type, 1);
        }
    }

    /// <summary>
    /// Only NOT_COMPLETE moves to COMPLETE, so extra completions never turn a CLAIMED task back
    /// into a claimable one.
    /// </summary>
    private static void CompleteAchievementIfNotComplete(ActivityTaskManager.AcitivityType type)
    {
        if (GetActivityTaskState(type) == AchievementManager.AchievementState.NOT_COMPLETE)
        {
            SetActivityTaskState(type, AchievementManager.AchievementState.COMPLETE);
        }
    }

    /// <summary>
    /// When the state is not COMPLETE, the callback reports false and nothing changes. On success
    /// the order is: set the state to CLAIMED, grant the reward, run the callback, then Save.
    /// </summary>
    public void ClaimAchievement(ActivityTaskManager.AcitivityType type, Action<bool, string> callback)
    {
        if (GetAchievementState(type) != AchievementManager.AchievementState.COMPLETE)
        {
            callback(false, "ActivityTask not commplete!");
            return;
        }

        SetActivityTaskState(type, AchievementManager.AchievementState.CLAIMED);

        GiveReward(type);
        callback(true, "ActivityTask climed!");

        Save();
    }

    private void GiveReward(ActivityTaskManager.AcitivityType type)
    {
        // Indexing requires the type to have been registered by RegisterActivities.
        ActivityTaskDesciption taskDes= dicActivityTimeDatas[type].activityTaskDesciption;
        ChestItemTypes itemType = taskDes.reward.rewardType;
        switch (itemType)
        {
            // Only Equipment rewards are handled; other reward types are marked CLAIMED but grant
            // nothing here.
            case ChestItemTypes.Equipment:
                Yodo1SdkManager.Instance.SwrveAnalyticsData($"{"ActivityTask.SingleDog.Receive."}{taskDes.reward.rewardValue}", null);
                // Adds the shop item looked up by rewardValue to the saved inventory.
                SaveGameBase<SaveGameInventory>.Instance.AddItem(dalratra.Singleton<ShopItems>.Instance.GetShopItemInfo(taskDes.reward.rewardValue));

                // The reward is still granted when no task panel exists; only the display is
                // skipped.
                if(ActivityTaskUI.Instance!=null)
                    ActivityTaskUI.Instance.ShowRewardMode(taskDes.reward.rewardValue);

                // Marks the new item and the loadout menu as unseen so their notification markers
                // show, then refreshes the loadout icon.
                NotiIcon.SetCatalogueItemNotSelected(taskDes.reward.rewardValue);
                NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.MainMenu_Loadout);
                MenuManager.instance.scrollNav.notiIconLoadout.RefreshState();
                MenuManager.instance.scrollNav.notiIconLoadout.onRefrensh();
                break;

        }
    }

    /// <summary>
    /// Same read-and-store behaviour as GetActivityTaskState.
    /// </summary>
    public static AchievementManager.AchievementState GetAchievementState(ActivityTaskManager.AcitivityType type, AchievementManager.AchievementState a_defaultValue = AchievementManager.AchievementState.NOT_COMPLETE)
    {
        if (!dicActivityTaskState.ContainsKey(type))
        {
            dicActivityTaskState.Add(type, a_defaultValue);
        }
        return dicActivityTaskState[type];
    }

    /// <summary>
    /// Returns 0 for an unseen type without storing anything.
    /// </summary>
    public static int GetAchievementProgress(ActivityTaskManager.AcitivityType type)
    {
        if (dicActivityTaskProgress.ContainsKey(type))
        {
            return dicActivityTaskProgress[type];
        }
        return 0;
    }

    /// <summary>
    /// This one buffer is cleared at the start of every Save.
    /// </summary>
    private static Dictionary<string, string> playFabData = new Dictionary<string, string>();

    /// <summary>
    /// Each row is the enum int, a tab, the value, and a newline. For example, LonelyDog_2 with
    /// progress 3 becomes "1\t3\n". State rows store AchievementState as an int.
    /// </summary>
    public static void Save()
    {
        playFabData.Clear();

        string csv = string.Empty;
        foreach (ActivityTaskManager.AcitivityType type in dicActivityTaskState.Keys)
        {
            csv = csv + ((int)type).ToString() + '\t' + ((int)dicActivityTaskState[type]).ToString() + '\n';
        }
        playFabData.Add(PlayerDataKeys.activityTaskState, csv);

        csv = String.Empty;
        foreach (ActivityTaskManager.AcitivityType type in dicActivityTaskProgress.Keys)
        {
            csv = csv + ((int)type).ToString() + '\t' + dicActivityTaskProgress[type].ToString() + '\n';
        }
        playFabData.Add(PlayerDataKeys.activityTaskProgress, csv);

        // Save ActivityTask Data
        PlayfabManager.instance.SetPlayerData(playFabData);
    }

    /// <summary>
    /// Both tables are cleared first, so passing null for a string leaves that table empty. Lines
    /// may end in \r\n or \n, and blank lines are skipped. A row without a tab or with non-integer
    /// text throws, and a type repeated within one string throws from Dictionary.Add.
    /// </summary>
    public static void Load(string activityTaskStateCSV,string activityTaskProgressCSV)
    {
        dicActivityTaskState.Clear();
        dicActivityTaskProgress.Clear();
        if (activityTaskStateCSV != null)
        {
            string[] lines = activityTaskStateCSV.Replace("\r\n", "\n").Split('\n');
            foreach (string line in lines)
            {
                if (!string.IsNullOrEmpty(line.Trim()))
                {
                    string[] achievement = line.Split('\t');
                    // The casts do not check that the ints name defined enum members.
                    dicActivityTaskState.Add((ActivityTaskManager.AcitivityType)int.Parse(achievement[0]), (AchievementManager.AchievementState)int.Parse(achievement[1]));
                }
            }
        }

        if (activityTaskProgressCSV != null)
        {
            string[] progressLines = activityTaskProgressCSV.Replace("\r\n", "\n").Split('\n');
            foreach (string line1 in progressLines)
            {
                if (!string.IsNullOrEmpty(line1.Trim()))
                {
                    string[] achievement = line1.Split('\t');
                    dicActivityTaskProgress.Add((ActivityTaskManager.AcitivityType)(int.Parse(achievement[0])), (int.Parse(achievement[1])));
                }
            }
        }

    }

    /// <summary>
    /// Acts only when the type is registered, and counts regardless of onProgressing. It saves even
    /// when nothing changed. Example with requirementValue 3: the third call takes the counter from
    /// 2 to 3, 3 &gt;= 3 sets COMPLETE, and later calls keep counting without changing the state.
    /// </summary>
    public void OnComplete(ActivityTaskManager.AcitivityType type)
    {
        foreach (var item in dicActivityTimeDatas)
        {
            if (type == item.Key)
            {
                switch (type)
                {
                    case AcitivityType.LonelyDog_1:
                        IncrementAchievement(item.Key);
                        if (dicActivityTaskProgress[item.Key] >= GetActivityTaskDesciptionByType(item.Key).requirementValue)
                        {
                            CompleteAchievementIfNotComplete(item.Key);
                        }
                        break;

                    case AcitivityType.LonelyDog_2:
                        IncrementAchievement(item.Key);
                        if (dicActivityTaskProgress[item.Key] >= GetActivityTaskDesciptionByType(item.Key).requirementValue)
                        {
                            CompleteAchievementIfNotComplete(item.Key);
                        }
                        break;
                }
            }
        }
        Save();
    }
}
