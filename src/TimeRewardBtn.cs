/*
 * Runs a free-gem button that unlocks after a cooldown and pays out after a rewarded video. Init
 * runs on enable and whenever network time arrives. It compares the stored expiry with the login
 * time, then either counts down once a second or makes the button clickable. A click checks the
 * remaining claim count. A successful video opens the chest reward, stores a new expiry and count
 * through ExpireTime(true), and re-runs Init to start the next countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 免费钻石奖励
/// </summary>
public class TimeRewardBtn : MonoBehaviour
{
    [SerializeField] private Text title;
    [SerializeField] private Text timeSpan;

    private int m_GemNum;
    private bool m_ClickEnable;

    private Coroutine delayedTimeCountDown = null;

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so Init also runs while the object is
        // inactive.
        Global.getNetTimeComplete += Init;
    }

    private void OnEnable()
    {
        // Hides itself when no rewards are configured or no video is ready. It stays hidden until
        // something else reactivates it.
        if (Yodo1OnlineManager.GetRewardCount <= 0 || !Yodo1SdkManager.Instance.VideoIsReady())
        {
            gameObject.SetActive(false);
            return;
        }
        Init();
    }

    private void OnDestroy()
    {
        Global.getNetTimeComplete -= Init;
    }

    void Init()
    {
        m_GemNum = Yodo1OnlineManager.GetRewardNum;
        
        // The stored expiry is parsed as a date string; the wait is measured against
        // Global.LoginTime and clamped at zero.
        var lastTime = Convert.ToDateTime(ExpireTime().Trim());
        // Example: an expiry of 10:05:00 and a login at 10:00:00 give a 300-second countdown. An
        // expiry in the past goes straight to Reset.
        var waitSecond = Mathf.Max(0, (int)(lastTime - Global.LoginTime).TotalSeconds);

        if (waitSecond > 0)
        {
            // Stops any earlier countdown, so repeated Init calls never leave two timers writing
            // the same label.
            if(delayedTimeCountDown != null)
                StopCoroutine(delayedTimeCountDown);
            delayedTimeCountDown = StartCoroutine(TimeCountDown(waitSecond));
        }
        else
        {
            Reset();
        }
    }

    IEnumerator TimeCountDown(int timer)
    {
        m_ClickEnable = false;
        while (timer > 0)
        {
            // The pre-decrement shows one second less. Starting from 300, the first label reads
            // 299, and 0 is shown for the last second before Reset.
            timeSpan.text = Global.GetformatTime(--timer);
            yield return CoroutineManager.oneSecondWait;
        }
        Reset();
    }

    void Reset()
    {
        m_ClickEnable = true;
        timeSpan.text = GUIUtils.GetTermTranslation("OuhuangChest");

        // Zeros the claim counter when Global.IsPassDay reports that the stored expiry has passed
        // a day, which restores the full allowance.
        if (Global.IsPassDay(ExpireTime()))
        {
            PlayerProfile.SetStat(PlayerProfileStats.TimeRewardCount, 0);
        }
        CanGetRewardCount();
    }

    int CanGetRewardCount()
    {
        // Remaining claims are the configured count minus the claims recorded in the profile, for
        // example 5 - 2 = 3.
        int canGetRewardCount = Yodo1OnlineManager.GetRewardCount - PlayerProfile.GetStatInt(PlayerProfileStats.TimeRewardCount, 0);
        return canGetRewardCount;
    }

    public string ExpireTime(bool save = false)
    {
        // Without a stored value, this falls back to Global.StartTime as a string.
        string time = PlayerProfile.GetStatString(PlayerProfileStats.TimeRewardExpireTime, Global.StartTime.ToString());

        // With save set and claims left, the expiry moves to LoginTime (not the current time) plus
        // the configured wait, and the counter grows by one. The new expiry is returned.
        if (CanGetRewardCount() > 0 & save)
        {
            time = Global.LoginTime.AddSeconds(Yodo1OnlineManager.GetRewardTime).ToString();
            PlayerProfile.SetStat(PlayerProfileStats.TimeRewardExpireTime, time);
            PlayerProfile.SetStat(PlayerProfileStats.TimeRewardCount, PlayerProfile.GetStatInt(PlayerProfileStats.TimeRewardCount, 0) + 1);
        }

        return time;
    }

    public void ClickTimeReward()
    {
        // Taps are ignored while the countdown runs.
        if (!m_ClickEnable)
            return;

        if (CanGetRewardCount() > 0)
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.FreeGems.Click");
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[2] { "ad_position", "video_free_gems" });
            Yodo1SdkManager.Instance.ShowAdVideo(VideoCallback);
        }
        else
        {
            PopupMessageBase.PopupInfo _info = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null, GUIUtils.GetTermTranslation("TimeRewardMaxTips")
				, GUIUtils.GetTermTranslation("YES"),PopupWindowContainer.PopupIDs.SingleOption);
            MenuManager.instance.popupController.PopupOrQueue(_info, true);
        }
    }

    //视频结束回调
    void VideoCallback(Yodo1AdvertState state)
    {
        if (state == Yodo1AdvertState.SUCCESSFUL)
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[4] { "ad_position", "video_free_gems", "is_success", "yes" });
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[4] { "ad_position", "video_free_gems", "is_completed", "yes" });
            Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.FreeGems.Finish");
         

            RotateChest.BlockDragging = true;

            
            ChestRewardScreen.instance.OuHuangChest();

            // ExpireTime(true) must store the new expiry before Init reads it, so the countdown
            // restarts from the fresh value.
            ExpireTime(true);
            Init();
        }
        else
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[4] { "ad_position", "video_free_gems", "is_success", "no" });
            PopupMessageBase.PopupInfo _info = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null, GUIUtils.GetTermTranslation("VIDEOFAIL")
                , GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
            MenuManager.instance.popupController.PopupOrQueue(_info, true);
            
        }
    }
}
