/*
 * Controls the main-menu entry button for reward tasks, exposed through a static Instance. On each
 * enable it shows locked or unlocked art by comparing the player's level with the online unlock
 * level, and once unlocked it decides whether to show the notification dot. On Start it may show a
 * one-time unlock popup and registers ChangeNotificationTipsState as the manager's task-change
 * delegate, which the reward button controllers raise when their countdowns end. Clicks open the
 * panel only after unlock.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RewardTaskBtnCtrl : MonoBehaviour
{
    /// <summary>
    /// Set by the first copy to wake; later copies do not overwrite it.
    /// </summary>
    public static RewardTaskBtnCtrl Instance;

    [SerializeField]
    private Image btn_back;
    [SerializeField]
    private Image i_icon;
    [SerializeField]
    private Image i_iconOverlay;
    [SerializeField]
    private Text t_title;
    [SerializeField]
    private Sprite m_unlockBack;
    [SerializeField]
    private Sprite m_unlockIcon;
    [SerializeField]
    private Sprite m_lockBack;
    [SerializeField]
    private Sprite m_lockIcon;

    [SerializeField]
    private PanelNotifier panelNotifier;
    [SerializeField]
    private GameObject m_notificationTips;

    public const string OpenRewardTaskTipsKey = "OpenRewardTaskTips";
    /// <summary>
    /// Stored inverted: 0, also the default when unset, means the tip is still pending, so setting
    /// false writes 1.
    /// </summary>
    public bool OpenRewardTaskTips
    {
        get
        {
            return PlayfabPrefs.GetInt(OpenRewardTaskTipsKey, 0) == 0;
        }
        set
        {
            PlayfabPrefs.SetInt(OpenRewardTaskTipsKey, value ? 0 : 1, true);
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

    }

    private void Start()
    {
        // Skipped during the tutorial or while the infinite-mode tip is still pending; the flag is
        // cleared only once the level is reached, so this check repeats on every Start until then.
        if (!SaveGameManager.showTutorial && OpenRewardTaskTips && !MoreModeButtonCtrl.Instance.OpenInfinitiModeTips)
        {
            if (PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0) >= Yodo1OnlineManager.RewardTaskUnlockLevel)
            {
                // With the popup switch off the tip is still marked as shown below, so it never
                // appears later.
                if (Yodo1OnlineManager.RewardTaskPopSwitch)
                {
                    // The literal \n sequences in the translated text become real line breaks, and
                    // the popup's button calls OnButtonDownDelegate to open the panel directly.
                    PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("FunctionUnlock"), null, GUIUtils.GetTermTranslation("FunctionUnlockTips").Replace("\\n", "\n"), GUIUtils.GetTermTranslation("FunctionUnlockBtn"), PopupWindowContainer.PopupIDs.SingleOptionGreenButton, new Action(OnButtonDownDelegate), null, null);
                    MenuManager.instance.popupController.PopupOrQueue(info, true);
                }
                OpenRewardTaskTips = false;
            }
        }
        // Plain assignment replaces any earlier delegate, so this button is the only task-change
        // listener.
        RewardTaskManager.Instance.CurrentTaskChangeDelegate = ChangeNotificationTipsState;
    }

    private void OnEnable()
    {
        Refresh();
    }

    private void Refresh()
    {
        if (PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0) >= Yodo1OnlineManager.RewardTaskUnlockLevel)
        {
            btn_back.sprite = m_unlockBack;
            i_icon.sprite = m_unlockIcon;
            i_iconOverlay.sprite = m_unlockBack;
            t_title.text = GUIUtils.GetTermTranslation("RewardTask");

        }
        else
        {
            btn_back.sprite = m_lockBack;
            i_icon.sprite = m_lockIcon;
            i_iconOverlay.sprite = m_lockBack;
            t_title.text = string.Format(GUIUtils.GetTermTranslation("LevelUnlocking"), Yodo1OnlineManager.RewardTaskUnlockLevel);
        }

        if (PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0) >= Yodo1OnlineManager.RewardTaskUnlockLevel)
        {
            // The base state comes from whether the current task is finished; the three checks
            // below can only turn the dot on. Each sets its manager flag, so each forces the dot
            // at most once while that flag stays set.
            ChangeNotificationTipsState(RewardTaskManager.Instance.CheckCurrentTaskIsFinish());
            if (RewardTaskManager.Instance.ShowCurrentTaskTips() && !RewardTaskManager.Instance.IsShowInitTipsForMainButton)
            {
                RewardTaskManager.Instance.IsShowInitTipsForMainButton = true;
                ChangeNotificationTipsState(true);
            }
            // Example: switch on, immediate-completion count 3 and show round 3 gives 3 >= 3, so
            // the dot is shown.
            if (Yodo1OnlineManager.RewardTaskCompleteImmediatelySwitch && RewardTaskSaveGameData.RewardTaskCompleteImmediatelyCount >= Yodo1OnlineManager.RewardTaskCompleteImmediatelyShowRound && !RewardTaskManager.Instance.IsShowTipsForIncompletedRound)
            {
                RewardTaskManager.Instance.IsShowTipsForIncompletedRound = true;
                ChangeNotificationTipsState(true);
            }
            if (RewardTaskManager.Instance.DailyRewardIsPassDay() && !RewardTaskManager.Instance.IsDailyRewardTipsForMainButton)
            {
                RewardTaskManager.Instance.IsDailyRewardTipsForMainButton = true;
                ChangeNotificationTipsState(true);
            }
        }
    }

    private void ChangeNotificationTipsState(bool _state)
    {
        // Comparing first avoids redundant SetActive calls.
        if (m_notificationTips.activeSelf != _state)
        {
            m_notificationTips.SetActive(_state);
        }
    }

    public void OnButtonDownDelegate()
    {
        // The click is logged even when locked, but the panel transition happens only after
        // unlock.
        Yodo1SdkManager.Instance.SwrveAnalyticsData("RewardTask.ClickOpenButton", null);
        if (PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0) >= Yodo1OnlineManager.RewardTaskUnlockLevel)
        {
            panelNotifier.TransitionAll();
        }
    }
}
