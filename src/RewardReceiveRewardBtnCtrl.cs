/*
 * Drives one reward-task button through six display states. Each SetState call stops any running
 * countdown, disables the button and hides every state object, then shows only the object for the
 * requested state. In CountDown a repeating one-second invoke lowers the remaining time and writes
 * it as hh:mm:ss. At zero it reinitializes the task manager, reselects the current task level on
 * the panel and raises the manager's task-change delegate. Clicks are routed by the stored state:
 * Receive hands off to the panel, and Video plays a rewarded video whose callback either completes
 * the first incomplete task or shows a failure popup.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RewardReceiveRewardBtnCtrl : MonoBehaviour
{
    public enum RewardTaskReceiveButtonState
    {
        Receive,
        Incompleted,
        Received,
        CountDown,
        Lock,
        Video,
    }

    [SerializeField]
    private GameObject receiveObj;

    [SerializeField]
    private GameObject incompletedObj;

    [SerializeField]
    private GameObject receivedObj;

    [SerializeField]
    private GameObject countDownObj;

    [SerializeField]
    private GameObject lockObj;

    [SerializeField]
    private GameObject videoObj;


    [SerializeField]
    private Button m_button;

    [SerializeField]
    private Text m_countDownValue;
    /// <summary>
    /// Fixed step taken off the remaining time on each tick; it matches the one-second repeat rate
    /// given to InvokeRepeating, so the display tracks real seconds.
    /// </summary>
    private TimeSpan t_subTime = new TimeSpan(0, 0, 1);
    private TimeSpan t_countDown;
    /// <summary>
    /// Kept so OnButtonDelegate can decide what a click does; only Receive and Video leave the
    /// button interactable.
    /// </summary>
    private RewardTaskReceiveButtonState m_currentState;

    public void SetState(RewardTaskReceiveButtonState _state, params object[] _args)
    {
        m_currentState = _state;
        // Cancelling first means repeated SetState calls never stack two repeating countdowns,
        // which would make the timer drop two seconds per real second.
        CancelInvoke("TimeCountDown");
        m_button.interactable = false;
        if (countDownObj.activeSelf) { countDownObj.SetActive(false); }
        if (receiveObj.activeSelf) { receiveObj.SetActive(false); }
        if (incompletedObj.activeSelf) { incompletedObj.SetActive(false); }
        if (receivedObj.activeSelf) { receivedObj.SetActive(false); }
        if (lockObj.activeSelf) { lockObj.SetActive(false); }
        if (videoObj.activeSelf) { videoObj.SetActive(false); }

        switch (_state)
        {
            case RewardTaskReceiveButtonState.Receive:
                m_button.interactable = true;
                if (!receiveObj.activeSelf) { receiveObj.SetActive(true); }
                break;
            case RewardTaskReceiveButtonState.Incompleted:
                if (!incompletedObj.activeSelf) { incompletedObj.SetActive(true); }
                break;
            case RewardTaskReceiveButtonState.Received:
                if (!receivedObj.activeSelf) { receivedObj.SetActive(true); }
                break;
            case RewardTaskReceiveButtonState.CountDown:
                if (!countDownObj.activeSelf) { countDownObj.SetActive(true); }
                if (Yodo1OnlineManager.RewardTaskDebugSwitch)
                {
                    // In debug mode the arguments are ignored: a leftover positive remainder is
                    // resumed (3 seconds left stays 3), otherwise the countdown restarts at 6
                    // seconds.
                    if (t_countDown.TotalSeconds <= 0)
                    {
                        t_countDown = new TimeSpan(0, 0, 6);
                    }
                }
                else
                {
                    // Outside debug mode the caller must pass the remaining time as a TimeSpan in
                    // the first argument; no argument or another type throws here.
                    TimeSpan value = (TimeSpan)_args[0];
                    t_countDown = value;
                }
                // The first tick runs at once with zero delay, so passing 00:00:10 shows 00:00:09
                // immediately.
                InvokeRepeating("TimeCountDown", 0, 1);
                break;
            case RewardTaskReceiveButtonState.Video:
                m_button.interactable = true;
                if (!videoObj.activeSelf) { videoObj.SetActive(true); }
                break;
            // Lock shows no state object and leaves the button disabled.
            case RewardTaskReceiveButtonState.Lock:
                break;

        }
    }

    private void TimeCountDown()
    {
        t_countDown = t_countDown.Subtract(t_subTime);
        // Only the Hours, Minutes and Seconds components are printed, so whole days are not shown:
        // 25 hours renders as 01:00:00.
        m_countDownValue.text = t_countDown.Hours.ToString().PadLeft(2, '0') + ":" +
            t_countDown.Minutes.ToString().PadLeft(2, '0') + ":" +
            t_countDown.Seconds.ToString().PadLeft(2, '0');
        // Because the test is <= 0, a start value of one second or less ends on the very first
        // tick.
        if (t_countDown.TotalSeconds <= 0)
        {
            if (Yodo1OnlineManager.RewardTaskDebugSwitch)
            {
                RewardTaskSaveGameData.RewardTaskRefreshTimeStamp = "";
            }
            // Stopping the repeat here makes the completion steps below run once.
            CancelInvoke("TimeCountDown");
            RewardTaskManager.Instance.Init();
            RewardTaskPanel.Instance.SelectRewardTaskType(RewardTaskManager.Instance.m_currentLevel.m_currentTaskLevel);
            // The null-conditional call allows no listener; the main reward-task button registers
            // its notification handler here, so true turns its tip on.
            RewardTaskManager.Instance.CurrentTaskChangeDelegate?.Invoke(true);
        }
    }

    public void OnButtonDelegate()
    {
        // Other states do nothing, and their button is non-interactable anyway.
        switch (m_currentState)
        {
            case RewardTaskReceiveButtonState.Receive:
                RewardTaskPanel.Instance.OnReceiveRewardButtonDelegate();
                break;
            case RewardTaskReceiveButtonState.Video:

                Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.RewardTaskVideoFinish.Click", null);
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { 
                    "ad_position", "video_reward_task"
                });

                Yodo1SdkManager.Instance.ShowAdVideo(VideoCallback);
                break;
        }
    }
    private void VideoCallback(Yodo1AdvertState _state)
    {
        // Only SUCCESSFUL counts as watched; every other result takes the failure branch.
        if (_state == Yodo1AdvertState.SUCCESSFUL)
        {

            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { 
                    "ad_position" ,"video_reward_task",
                    "is_success" ,"yes"
                });
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { 
                    "ad_position","video_reward_task",
                    "is_completed" , "yes",
                });

            // After logging, the first incomplete task's completed quantity is set equal to its
            // taskValue1 target, then the panel is told the task is complete; index 0 requires at
            // least one incomplete task.
            Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.RewardTaskVideoFinish.Finish", null);

            //video ok
            RewardTaskManager.Instance.m_currentLevel.m_incompleteTask[0].QuantityCompleted = RewardTaskManager.Instance.m_currentLevel.m_incompleteTask[0].taskValue1;
            RewardTaskPanel.Instance.OnCurrentTaskComplete();

        }
        else
        {

            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] {
                            "ad_position","video_reward_task",
                            "is_success" , "no",
                        });

            // Single-option popup with no callback, so dismissing it only closes it and the button
            // stays in Video state.
            PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null, GUIUtils.GetTermTranslation("VIDEOFAIL"), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption, null, null, null);
            MenuManager.instance.popupController.PopupOrQueue(info, true);

        }
    }
}
