/*
 * In-game button that plays a rewarded video for a buff that depends on the game mode. In
 * free-for-all a finished video raises the player's level by SaveGameManager.BuffVideo, and in
 * Infiniti it starts blocking. Start and ChangeFont write the label from localized terms.
 * BuffButtonClick logs analytics and shows the ad, and VideoBuff handles the result. The static
 * instance and watched flags are cleared in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoBuffButton : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Toggle can test for null.
    /// </summary>
    public static VideoBuffButton instance;
    [SerializeField]
    private Text text;
    /// <summary>
    /// Set after a finished video in that mode; reset when the button is destroyed.
    /// </summary>
    public static bool isWatchedVideoBuffInFreeForAll = false;
    public static bool isWatchedVideoBuffInInfiniti = false;
    void Awake()
    {
        instance = this;
    }
    public void Start()
    {
        // In neither mode the label keeps its scene text.
        if (GameModeManager.instance.inFreeForAll)
        {
            text.text = string.Format(GUIUtils.GetTermTranslation("VIDEO_BUFF"), SaveGameManager.BuffVideo.ToString());
        }
        else if (GameModeManager.instance.inInfiniti)
        {
            // The Infiniti label shows the server's InvincibleTime.
            text.text = string.Format(GUIUtils.GetTermTranslation("VIDEO_BUFF_Infiniti"), Yodo1OnlineManager.InvincibleTime);
        }
    }
    private void OnDestroy()
    {
        instance = null;
        isWatchedVideoBuffInFreeForAll = false;
        isWatchedVideoBuffInInfiniti = false;
    }
    public void BuffButtonClick()
    {
        // Counted on every click whatever the mode; per-mode analytics follow.
        PlayerProfile.AddStat(PlayerProfileStats.ClickMainBuffAdvertCount, 1);
        ///////新增游戏主界面视频buff点击埋点 事件
        if (GameModeManager.instance.inFreeForAll)
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { "ad_position", "video_buff" });
            Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.MainBuff.Click", null);
            Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>() { { "Prop_ClickMainBuffAdvert", PlayerProfile.GetStatInt(PlayerProfileStats.ClickMainBuffAdvertCount).ToString() } });
        }
        else if (GameModeManager.instance.inInfiniti)
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.InfinitiMainBuff.Click", null);
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { "ad_position", "video_buff_infiniti" });
        }
        // The ad is shown in any mode; VideoBuff receives the result.
        Yodo1SdkManager.Instance.ShowAdVideo(VideoBuff);
    }
    void VideoBuff(Yodo1AdvertState state)
    {
        if (state == Yodo1AdvertState.SUCCESSFUL)
        {
            if (GameModeManager.instance.inFreeForAll)
            {
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_buff", "is_success", "yes" });
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { "ad_position", "video_buff", "is_completed", "yes" });
                Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.MainBuff.Finish", null);
                // Grants the levels, then hides the button.
                PlayerController.localInstance.SetLevel(SaveGameManager.BuffVideo, true, true);//添加buff等级
                this.gameObject.SetActive(false);
                isWatchedVideoBuffInFreeForAll = true;
            }
            else if (GameModeManager.instance.inInfiniti)
            {
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_buff_infiniti", "is_success", "yes" });
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { "ad_position", "video_buff_infiniti", "is_completed", "yes" });
                Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.InfinitiMainBuff.Finish", null);
                this.gameObject.SetActive(false);
                isWatchedVideoBuffInInfiniti = true;
                // Called after the button is hidden and the flag is set.
                PlayerController.localInstance.StartBlocking();
            }
        }
        else
        {
            if (GameModeManager.instance.inFreeForAll)
            {
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_buff", "is_success", "no" });
            }
            else if (GameModeManager.instance.inInfiniti)
            {
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_buff_infiniti", "is_success", "no" });
            }
            // The popup has no callback and the button stays visible, so the player can try again.
            PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo(
                 GUIUtils.GetTermTranslation("NETWORK_TITLE"),
                 null, GUIUtils.GetTermTranslation("VIDEOFAIL"),
                 GUIUtils.GetTermTranslation("YES"),
                 PopupWindowContainer.PopupIDs.SingleOption, null);
            MenuManager.instance.popupController.PopupOrQueue(info, true);
        }
    }
    /// <summary>
    /// Same label logic as Start, so the label can be rewritten later.
    /// </summary>
    public void ChangeFont()
    {
        if (GameModeManager.instance.inFreeForAll)
        {
            text.text = string.Format(GUIUtils.GetTermTranslation("VIDEO_BUFF"), SaveGameManager.BuffVideo.ToString());
        }
        else if (GameModeManager.instance.inInfiniti)
        {
            text.text = string.Format(GUIUtils.GetTermTranslation("VIDEO_BUFF_Infiniti"), Yodo1OnlineManager.InvincibleTime);//无敌时间需读取服务器下发的数值
        }
    }
    /// <summary>
    /// Does nothing when no button exists; the default false hides it.
    /// </summary>
    public static void Toggle(bool isShow = false)
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(isShow);
        }
    }
}
