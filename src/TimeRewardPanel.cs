/*
 * Shows accumulated time rewards and pays them out. OnEnable refreshes the count, buttons,
 * next-reward amount, layout and multiplier label. The common button pays the pending gems once.
 * The triple button plays a rewarded video and, on success, pays three times the count, or six
 * times with a subscription. Both payout paths add the paid count to AlreadyReceiveCound.
 * ResetCountDown then increments FirstReceiveReward, resets the manager's data and re-runs its
 * Init without callbacks. TimeRewardBtnCtrl calls the public setters here through Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dalratra;

public class TimeRewardPanel : MonoBehaviour
{
    public static TimeRewardPanel Instance;

    [SerializeField] private Text _count;
    [SerializeField] private GameObject commonButton;
    [SerializeField] private GameObject tripleButton;

    [SerializeField] private Text commonButtonText;

    [SerializeField] private PanelNotifier panelNotifier;

    [SerializeField] private Text nextTime;
    [SerializeField] private Text nextReward;
    [SerializeField] private GameObject nextObj;
    [SerializeField] private GameObject currentObj;

    [SerializeField]private Text doubleRewardText;


    private bool isShowAdvert;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        isShowAdvert = false;
        ResetShowCount();
        SetButtonState();

        nextReward.text = Yodo1OnlineManager.TimeRewardSingleRewardCount.ToString();

        SetShowLayout(TimeRewardDataManager.Instance.CheckRewardIsFull());

        if(SaveGameManager.isPurchaseSubscription)
        {
            // The label argument matches the payout multiplier in OnVideoAdvertCallback: 6 with a
            // subscription, 3 otherwise.
            doubleRewardText.text = GUIUtils.GetTermTranslation("TripleReceive", 6);
        }
        else
        {
            doubleRewardText.text = GUIUtils.GetTermTranslation("TripleReceive", 3);
        }
    }

    public void SetShowLayout(bool _value)
    {
        Vector3 _pos = currentObj.transform.localPosition;
        // When rewards are full, the next-reward block is hidden and the current block drops on y
        // from 92.87 to 46.
        if(_value == true)
        {
            nextObj.SetActive(false);
            _pos.y = 46;

        }
        else
        {
            nextObj.SetActive(true);
            _pos.y = 92.87f;
        }
        currentObj.transform.localPosition = _pos;
    }

    public void SetNextTimeCountDown(string _value)
    {
        nextTime.text = string.Format(GUIUtils.GetTermTranslation("TimeRewardTips"), _value);
    }

    public void SetButtonState()
    {
        // The video option needs the remote switch on, a video ready, and at least one pending
        // reward.
        bool _open = Yodo1OnlineManager.TimeRewardVideoButtonSwitch && Yodo1SdkManager.Instance.VideoIsReady();

        if (TimeRewardDataManager.Instance.GetReceiveRewardCount() <= 0)
        {
            commonButtonText.text = GUIUtils.GetTermTranslation("BTN_CLOSE");
            _open = false;
        }
        else
        {
            commonButtonText.text = GUIUtils.GetTermTranslation("DAILYBLOCKBTN_RECEIVEING");
        }

        if (_open == true)
        {
            // The early returns skip repositioning when the triple button is already in the wanted
            // state.
            if (tripleButton.activeSelf == true)
                return;

            // When shown side by side, the common button shifts 190 left to make room. When alone,
            // it returns to local zero.
            commonButton.transform.localPosition = new Vector3(-190, 0, 0);
            tripleButton.SetActive(true);
        }
        else
        {
            if (tripleButton.activeSelf == false)
                return;

            commonButton.transform.localPosition = Vector3.zero;
            tripleButton.SetActive(false);
        }
    }

    public void ResetShowCount()
    {
        _count.text = TimeRewardDataManager.Instance.GetReceiveRewardCount().ToString();
    }

    public void OnCommonReceiveDelegate()
    {
        // With nothing pending, the button only closes the panel, matching its close label.
        if (TimeRewardDataManager.Instance.GetReceiveRewardCount() > 0)
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("cancel_reward", new string[2] {"cancel_type", "time_reward" });
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, TimeRewardDataManager.Instance.GetReceiveRewardCount(), false);
            // The compound assignment reads the pending count before adding, so the same amount
            // that was paid is recorded.
            TimeRewardDataManager.Instance.AlreadyReceiveCound += TimeRewardDataManager.Instance.GetReceiveRewardCount();
            ResetCountDown();
        }
        panelNotifier.TransitionAll();
    }

    public void OnTripleReceiveDelegate()
    {
        // isShowAdvert blocks repeated taps until the video callback clears it. OnEnable also
        // clears it.
        if (isShowAdvert == true)
            return;

        PlayerProfile.AddStat(PlayerProfileStats.ClickTripleTimeRewardAdvertCount, 1);

        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[2] { "ad_position", "video_double_time_reward" });
        Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TripleTimeReward.Click");
        Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>
                {
                    {"Prop_ClickTripleTimeRewardAdvert", PlayerProfile.GetStatInt(PlayerProfileStats.ClickTripleTimeRewardAdvertCount).ToString()}
                });
        Yodo1SdkManager.Instance.ShowAdVideo(OnVideoAdvertCallback);
        isShowAdvert = true;
    }

    private void OnVideoAdvertCallback(Yodo1AdvertState _state)
    {
        if(_state == Yodo1AdvertState.SUCCESSFUL)
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[4] { "ad_position", "video_double_time_reward", "is_success", "yes" });
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[4] { "ad_position", "video_double_time_reward", "is_completed", "yes" });


            Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TripleTimeReward.Finish");
            if (SaveGameManager.isPurchaseSubscription == true)
            {
                // Example: 4 pending gems pay 24 with a subscription, and 12 otherwise.
                SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, TimeRewardDataManager.Instance.GetReceiveRewardCount() * 6, false);
            }
            else
            {
                SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, TimeRewardDataManager.Instance.GetReceiveRewardCount() * 3, false);
            }
 
            TimeRewardDataManager.Instance.AlreadyReceiveCound += TimeRewardDataManager.Instance.GetReceiveRewardCount();
            ResetCountDown();
            panelNotifier.TransitionAll();
        }
        else
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[4] { "ad_position", "video_double_time_reward", "is_success", "no" });
            PopupMessageBase.PopupInfo _info = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null, GUIUtils.GetTermTranslation("VIDEOFAIL")
                , GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
            MenuManager.instance.popupController.PopupOrQueue(_info, true);
            
        }
        // Cleared on both outcomes, so a failed video allows another try.
        isShowAdvert = false;
    }

    private void ResetCountDown()
    {
        TimeRewardDataManager.Instance.FirstReceiveReward += 1;
        TimeRewardDataManager.Instance.ResetData();
        TimeRewardDataManager.Instance.Init(null, null, false);
    }
}
