/*
 * Runs the free chest button by comparing the current UTC time with PlayfabManager's next free
 * chest time. It shows a countdown while waiting and a video prompt once the time has come. After
 * a rewarded ad succeeds, it grants the chest through the FreeChestReward screen. Awake caches the
 * needed components, OnEnable sets the initial look, and Update keeps the countdown text current
 * or applies the unlocked look.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
    
public class FreeChestButton : MonoBehaviour
{
    private bool m_isFreeChest;

    /// <summary>
    /// Recomputed on each read and true once UtcNow reaches nextFreeChestTime; the backing field
    /// only holds the latest result.
    /// </summary>
    public bool isFreeChest
    {
        get
        {
            m_isFreeChest = DateTime.Compare(DateTime.UtcNow, PlayfabManager.instance.nextFreeChestTime) >= 0;
            return m_isFreeChest;
        }
    }

    private LootBox lootBoxScript;
    private Button freeChestBtton;
    public GameObject lootBoxObj;
    public GameObject videoObj;
    public GameObject timeObj;
    public Text TimeText;
    private string formatTime;
    private PanelNotifier panelSwitchNotifier;
    private FreeChestReward freeChestReward;
    float updateCountDownDelta;

    Animator chestAnimator
    {
        get { return lootBoxScript.lootBoxAnimator; }
    }
    
    void Awake()
    {
        lootBoxScript = lootBoxObj.GetComponent<LootBox>();
        freeChestBtton = this.gameObject.GetComponent<Button>();
        panelSwitchNotifier = this.gameObject.GetComponent<PanelNotifier>();
        // The reward screen is found by scene path, so UIContainer and its
        // Canvas_Main/FreeChestScreen child must exist when this object wakes.
        freeChestReward = GameObject.Find("UIContainer").transform.Find("Canvas_Main/FreeChestScreen").GetComponent<FreeChestReward>();
        TimeText.text = "";
    }

    void OnEnable()
    {
        // Without PlayfabManager, the view keeps whatever state it already had.
        if(PlayfabManager.instance != null)
        {
            if(isFreeChest)
            {
                chestAnimator.SetBool("Active", true);
                freeChestBtton.interactable = true;
                videoObj.SetActive(true);
                timeObj.SetActive(false);
                
            }
            else
            {
                chestAnimator.SetBool("Active", false);
                freeChestBtton.interactable = false;
                videoObj.SetActive(false);
                timeObj.SetActive(true);
            }
        }
    }

    public void UpdateCountDown()
    {
        TimeSpan TimeRemaining = PlayfabManager.instance.nextFreeChestTime - DateTime.UtcNow;
        // D2 pads each part to two digits, and only the Hours component is used, so 1 h 5 min 9 s
        // left reads 01:05:09.
        TimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", TimeRemaining.Hours, TimeRemaining.Minutes, TimeRemaining.Seconds);
    }

    void Update()
    {
        // While waiting, the text is refreshed every 0.5 s rather than every frame. Once the chest
        // is free, the unlocked look is applied every frame; the locked look is applied only in
        // OnEnable.
        if(!isFreeChest)
        {
            updateCountDownDelta += Time.deltaTime;
            if (updateCountDownDelta >= 0.5f)
            {
                updateCountDownDelta = 0;
                UpdateCountDown();
            }
      
        }
        else
        {
            
            chestAnimator.SetBool("Active", true);
            freeChestBtton.interactable = true;
            videoObj.SetActive(true);
            timeObj.SetActive(false);
            
        }
    }

    public void FreeChestButtonClick()
    {
        // 如果当前引导为开箱子引导则无法通过视频领取宝箱
        if (PlayerProfile.GetIsInTutorialState(PlayerProfile.TutorialStates.HasClaimedChest))
        {
            return;
        }
        
        Yodo1SdkManager.Instance.ShowAdVideo(FreeChest);
    }
    

    void FreeChest(Yodo1AdvertState state)
    {
        // Only SUCCESSFUL grants the chest, by switching panels and advancing the reward screen;
        // FAIL and NOADVERT show a popup. Every handled outcome is logged, and any other state
        // does nothing.
        switch (state)
        {
            case Yodo1AdvertState.SUCCESSFUL:
                panelSwitchNotifier.TransitionAll();
                freeChestReward.AdvanceState();
                PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.FreeChest, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.FreeChestResult, "SUCCESS"));
                break;
            case Yodo1AdvertState.FAIL:
                PopupMessageBase.PopupInfo popupInfo1 = new PopupMessageBase.PopupInfo("Video Play Failed", null,
                    "You can get the reward only when the video played completely.",
                    "OK", PopupWindowContainer.PopupIDs.SingleOption);
                MenuManager.instance.popupController.PopupOrQueue(popupInfo1);
                PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.FreeChest, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.FreeChestResult, "FAIL"));
                break;
            case Yodo1AdvertState.NOADVERT:
                PopupMessageBase.PopupInfo popupInfo2 = new PopupMessageBase.PopupInfo("NO VIDEO", null,
                    "NO VIDEO TO PLAY\nPLEASE TRY AGAIN LATER",
                    "OK", PopupWindowContainer.PopupIDs.SingleOption);
                MenuManager.instance.popupController.PopupOrQueue(popupInfo2);
                PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.FreeChest, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.FreeChestResult, "NOAD"));
                break;
        }

    }

	
}
