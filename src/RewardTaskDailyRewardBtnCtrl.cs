/*
 * Runs a two-state daily-reward button with the same pattern as the task receive button. SetState
 * cancels any countdown, hides both objects and disables the button, then shows Receive as
 * clickable or starts a one-second countdown. When the countdown reaches zero the panel reselects
 * the current task level and the manager's task-change delegate is raised. Unlike the task button,
 * it does not reinitialize the manager.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RewardTaskDailyRewardBtnCtrl : MonoBehaviour
{
    public enum RewardTaskDailyRewardButtonState
    {
        Receive,
        CountDown,
    }

    [SerializeField]
    private GameObject receiveObj;

    [SerializeField]
    private GameObject countDownObj;

    [SerializeField]
    private Button m_button;

    [SerializeField]
    private Text m_countDownValue;
    private TimeSpan t_subTime = new TimeSpan(0, 0, 1);
    private TimeSpan t_countDown;

    public void SetState(RewardTaskDailyRewardButtonState _state, params object[] _args)
    {
        // Prevents stacked repeating countdowns when SetState is called again.
        CancelInvoke("DailyRewardCountDown");
        m_button.interactable = false;
        if (countDownObj.activeSelf) { countDownObj.SetActive(false); }
        if (receiveObj.activeSelf) { receiveObj.SetActive(false); }

        switch (_state)
        {
            case RewardTaskDailyRewardButtonState.Receive:
                m_button.interactable = true;
                if (!receiveObj.activeSelf) { receiveObj.SetActive(true); }
                break;
            case RewardTaskDailyRewardButtonState.CountDown:
                if (!countDownObj.activeSelf) { countDownObj.SetActive(true); }
                if (Yodo1OnlineManager.RewardTaskDebugSwitch)
                {
                    // Debug mode resumes a leftover positive remainder, otherwise it starts a
                    // 20-second countdown.
                    if (t_countDown.TotalSeconds <= 0)
                    {
                        t_countDown = new TimeSpan(0, 0, 20);
                    }
                }
                else
                {
                    // Outside debug mode the first argument must be a TimeSpan, or this cast
                    // throws.
                    TimeSpan value = (TimeSpan)_args[0];
                    t_countDown = value;
                }
                // The first tick runs immediately, so the shown value starts one second below the
                // value passed in.
                InvokeRepeating("DailyRewardCountDown", 0, 1);
                break;
        }
    }

    private void DailyRewardCountDown()
    {
        t_countDown = t_countDown.Subtract(t_subTime);
        m_countDownValue.text = t_countDown.Hours.ToString().PadLeft(2, '0') + ":" +
            t_countDown.Minutes.ToString().PadLeft(2, '0') + ":" +
            t_countDown.Seconds.ToString().PadLeft(2, '0');
        // At zero or below, ticking stops, the debug time stamp is cleared, and listeners are
        // refreshed.
        if (t_countDown.TotalSeconds <= 0)
        {
            CancelInvoke("DailyRewardCountDown");
            if (Yodo1OnlineManager.RewardTaskDebugSwitch)
            {
                RewardTaskSaveGameData.RewardTaskDailyRewardTimeStamp = "";
            }
            RewardTaskPanel.Instance.SelectRewardTaskType(RewardTaskManager.Instance.m_currentLevel.m_currentTaskLevel);
            RewardTaskManager.Instance.CurrentTaskChangeDelegate?.Invoke(true);
        }
    }
}
