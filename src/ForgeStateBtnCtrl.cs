/*
 * Shows one of three faces on the forge action button and routes clicks by the current face.
 * ForgePanel calls SetState. A click in Receive draws a random forge item, shows it in ForgePanel
 * and refreshes forge data; a click in Video plays a rewarded ad whose success cuts forge time.
 * Incompleted leaves the button non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeStateBtnCtrl : MonoBehaviour
{
    public enum ForgeButtonState
    {
        Receive,
        Incompleted,
        Video,
    }

    [SerializeField] private GameObject receiveObj = default;
    [SerializeField] private GameObject incompletedObj = default;
    [SerializeField] private GameObject videoObj = default;
    [SerializeField] private Text t_videoText = default;

    [SerializeField] private Button m_button;

    /// <summary>
    /// Remembered so that OnButtonDelegate acts on the face last set.
    /// </summary>
    private ForgeButtonState m_currentState;

    /// <summary>
    /// Everything is hidden and locked first, then the chosen face is shown; Receive and Video
    /// unlock the button. Video reads _args[0] as its caption, so callers must pass at least one
    /// argument for that state.
    /// </summary>
    public void SetState(ForgeButtonState _state, params object[] _args)
    {
        m_currentState = _state;
        m_button.interactable = false;

        if (receiveObj.activeSelf)
        {
            receiveObj.SetActive(false);
        }

        if (incompletedObj.activeSelf)
        {
            incompletedObj.SetActive(false);
        }

        if (videoObj.activeSelf)
        {
            videoObj.SetActive(false);
        }

        switch (_state)
        {
            case ForgeButtonState.Receive:
                m_button.interactable = true;
                if (!receiveObj.activeSelf)
                {
                    receiveObj.SetActive(true);
                }
                break;
            case ForgeButtonState.Incompleted:
                if (!incompletedObj.activeSelf)
                {
                    incompletedObj.SetActive(true);
                }
                break;
            case ForgeButtonState.Video:
                m_button.interactable = true;
                t_videoText.text = _args[0].ToString();
                if (!videoObj.activeSelf)
                {
                    videoObj.SetActive(true);
                }
                break;
        }
    }

    public void OnButtonDelegate()
    {
        // Incompleted has no case, so a click in that state does nothing.
        switch (m_currentState)
        {
            case ForgeButtonState.Receive:
                OnReceive();
                break;
            case ForgeButtonState.Video:
                OnPlayVideo();
                break;
        }
    }

    private void OnReceive()
    {
        // The item is drawn before RefreshData, and the panel is refreshed after it so the panel
        // reflects the updated data.
        string itemName = ForgeManager.Instance.GetRandomItem().m_itemID;
        if (ForgePanel.Instance != null)
        {
            ForgePanel.Instance.ShowRewardMode(itemName);
        }
        ForgeManager.Instance.RefreshData();
        if (ForgePanel.Instance != null)
        {
            ForgePanel.Instance.OnRefresh();
        }
    }

    private void OnPlayVideo()
    {
        Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.ForgeSubtractTime.Click");       // 点击领取广告奖励
        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { "ad_position", "video_forge_subtract_time" });
        // VideoCallback runs when the ad SDK reports the outcome.
        Yodo1SdkManager.Instance.ShowAdVideo(VideoCallback);
    }

    /// <summary>
    /// On success, the video-button round counter is reset to 0 before VideoSubtractTime and a
    /// panel refresh. Every other ad state only logs and shows the failure popup.
    /// </summary>
    private void VideoCallback(Yodo1AdvertState _state)
    {
        if (_state == Yodo1AdvertState.SUCCESSFUL)
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_forge_subtract_time", "is_success", "yes" });
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { "ad_position", "video_forge_subtract_time", "is_completed", "yes" });
            Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.ForgeSubtractTime.Finish");           // 视频播完领取广告
            ForgeSaveGameData.ForgeShowVideoButtonRound = 0;
            ForgeManager.Instance.VideoSubtractTime();
            if (ForgePanel.Instance != null)
            {
                ForgePanel.Instance.OnRefresh();
            }
        }
        else
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_forge_subtract_time", "is_success", "no" });
            PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null,
                GUIUtils.GetTermTranslation("VIDEOFAIL"),
                GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
            MenuManager.instance.popupController.PopupOrQueue(popupInfo);
        }
    }
}
