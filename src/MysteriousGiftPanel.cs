/*
 * Runs the mysterious gift panel. The three chest marks and their question marks fade out and back
 * in, one chest after another in a loop. The open button plays a video ad; on success it draws the
 * next gift chest, shows it on the chest-obtained screen, adds it to the inventory and spends one
 * receive. RefreshShow keeps the remaining-count text current and is also called by
 * MysteriousGiftButtonCtrl after a refill. When the count reaches zero, the gift button is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MysteriousGiftPanel : MonoBehaviour {
	
	public static MysteriousGiftPanel Instance;
	
	/// <summary>
	/// Alpha change per frame for the chest marks, so the fade speed depends on frame rate. Its
	/// sign flips to switch between fading out and fading in. At 0.02, a fade from 1 to 0 takes 50
	/// frames.
	/// </summary>
	float m_speed = 0.02f;
	/// <summary>
	/// Seconds a chest mark stays faded out before it turns back.
	/// </summary>
	float m_delayTime = 1f;
	
	/// <summary>
	/// Question marks change twice as fast: at 0.04 they go from 1 to 0 in 25 frames.
	/// </summary>
	float m_QuestionSpeed = 0.04f;
	/// <summary>
	/// Extra seconds after the chest mark turns back before the question mark turns back.
	/// </summary>
	float m_delayQuestMarkTime = 0.3f;
	
	[SerializeField]
	private CanvasGroup m_rareChestsMark;
	[SerializeField]
	private CanvasGroup m_epicChestsMark;
	[SerializeField]
	private CanvasGroup m_legendaryChestsMark;
	
	[SerializeField]
	private CanvasGroup m_rareChestsQuestionMark;
	[SerializeField]
	private CanvasGroup m_epicChestsQuestionMark;
	[SerializeField]
	private CanvasGroup m_legendaryChestsQuestionMark;

	[SerializeField]
	private GameObject m_getChestPanel;

	[SerializeField]
	private Text m_cuttentCount;

	/// <summary>
	/// Normally only one of these is true, selecting the chest that is animating, in the order
	/// rare, epic, legendary, then rare again.
	/// </summary>
	bool m_rareCtrl;
	bool m_epicCtrl;
	bool m_legendaryCtrl;

	/// <summary>
	/// True while DelayTime is waiting, so reaching the bottom of a fade starts only one coroutine.
	/// </summary>
	bool m_isDelay;

	private CurrencyTypes m_currentGetChest;

	void Awake(){
		if (Instance == null) {
			Instance = this;
		}
		
		// -1 marks a count that was never set, so it is filled to the maximum.
		if(MysteriousGiftSaveGameData.MysteriousGiftReceiveCound == -1){
			MysteriousGiftSaveGameData.MysteriousGiftReceiveCound = MysteriousGiftSaveGameData.GetMysteriousGiftReceiveMaxCount();
		}
	}

	void OnEnable(){
		m_rareChestsMark.alpha = 1f;
		m_epicChestsMark.alpha = 1f;
		m_legendaryChestsMark.alpha = 1f;
		
		m_rareChestsQuestionMark.alpha = 1f;
		m_epicChestsQuestionMark.alpha = 1f;
		m_legendaryChestsQuestionMark.alpha = 1f;
		
		m_rareCtrl = false;
		m_epicCtrl = false;
		m_legendaryCtrl = false;
		
		m_isDelay = false;

		// The animation starts 0.4 seconds after the panel is enabled, beginning with the rare
		// chest.
		Invoke ("DelayStart", 0.4f);

		m_cuttentCount.text = string.Format ("{0} {1}/{2}",GUIUtils.GetTermTranslation ("Count"),MysteriousGiftSaveGameData.MysteriousGiftReceiveCound,MysteriousGiftSaveGameData.GetMysteriousGiftReceiveMaxCount ());
	}

	void DelayStart(){
		m_rareCtrl = true;
	}

	void Update () {
		// Example trace: alpha falls by 0.02 per frame; at 0 or below, DelayTime waits one second
		// and negates m_speed, so alpha climbs back. At 1 or above, both speeds are negated back
		// to fading out and the turn passes to the epic chest.
		if(m_rareCtrl){
			m_rareChestsMark.alpha -= m_speed;
			m_rareChestsQuestionMark.alpha -= m_QuestionSpeed;
			
			if(m_rareChestsMark.alpha <= 0 && !m_isDelay){
				StartCoroutine(DelayTime());
			}
			// Reaching full opacity means this chest's cycle is complete, so the next chest's flag
			// takes over.
			if(m_rareChestsMark.alpha >= 1f){
				m_speed = -m_speed;
				m_QuestionSpeed = -m_QuestionSpeed;
				m_rareCtrl = false;
				m_epicCtrl = true;
			}
		}

		if(m_epicCtrl){
			m_epicChestsMark.alpha -= m_speed;
			m_epicChestsQuestionMark.alpha -= m_QuestionSpeed;
			
			if(m_epicChestsMark.alpha <= 0 && !m_isDelay){
				StartCoroutine(DelayTime());
			}
			if(m_epicChestsMark.alpha >= 1f){
				m_speed = -m_speed;
				m_QuestionSpeed = -m_QuestionSpeed;
				m_epicCtrl = false;
				m_legendaryCtrl = true;
			}
		}

		if(m_legendaryCtrl){
			m_legendaryChestsMark.alpha -= m_speed;
			m_legendaryChestsQuestionMark.alpha -= m_QuestionSpeed;
			
			if(m_legendaryChestsMark.alpha <= 0 && !m_isDelay){
				StartCoroutine(DelayTime());
			}
			if(m_legendaryChestsMark.alpha >= 1f){
				m_speed = -m_speed;
				m_QuestionSpeed = -m_QuestionSpeed;
				m_legendaryCtrl = false;
				m_rareCtrl = true;
			}
		}
	}

	/// <summary>
	/// Turns the current fade around: the chest mark after m_delayTime, then the question mark
	/// m_delayQuestMarkTime later. m_isDelay is cleared between the two waits, so only the first
	/// wait blocks a new start.
	/// </summary>
	IEnumerator DelayTime(){
		m_isDelay = true;
		
		yield return new WaitForSeconds(m_delayTime);
		m_speed = -m_speed;
		
		m_isDelay = false;
		
		yield return new WaitForSeconds(m_delayQuestMarkTime);
		m_QuestionSpeed = -m_QuestionSpeed;
	}

	IEnumerator DelayTime(int _ctrlState){
		switch (_ctrlState) {
		case 1:
			m_rareCtrl = false;
			break;
		case 2:
			m_epicCtrl = false;
			break;
		case 3:
			m_legendaryCtrl = false;
			break;
		}
		
		yield return new WaitForSeconds(m_delayTime);
		
		switch (_ctrlState) {
		case 1:
			m_epicCtrl = true;
			break;
		case 2:
			m_legendaryCtrl = true;
			break;
		case 3:
			m_rareCtrl = true;
			break;
		}
	}

	#region On open chest
	public void OnOpenButtonDelegate(){
		Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.MysteriousGift.Click");
		Yodo1SdkManager.Instance.ToutiaoAnalyticsData ("ad_button_click",new string[]{"ad_position","video_mysterious_gift"});

		// With no receives left, no ad is shown; an informational popup is queued instead.
		if (MysteriousGiftSaveGameData.MysteriousGiftReceiveCound > 0) {
			Yodo1SdkManager.Instance.ShowAdVideo(VideoCallback);
		} else {
			PopupMessageBase.PopupInfo t_popupInfo = new PopupMessageBase.PopupInfo (
				GUIUtils.GetTermTranslation ("NETWORK_TITLE"),
				null,
				GUIUtils.GetTermTranslation ("TimeRewardMaxTips"),
				GUIUtils.GetTermTranslation ("YES"),
				PopupWindowContainer.PopupIDs.SingleOption);
			MenuManager.instance.popupController.PopupOrQueue(t_popupInfo);
		}
	}
	
	private void VideoCallback(Yodo1AdvertState state){
		if (state == Yodo1AdvertState.SUCCESSFUL) {
			//next
			m_currentGetChest = RewardChest.Instance.NextMysteriousgift();
			ChestTypes chestType = Global.GetChestTypes(m_currentGetChest);
			
			#region swrve analytics
			Yodo1SdkManager.Instance.ToutiaoAnalyticsData ("ad_show",new string[]{"ad_position","video_mysterious_gift","is_success","yes"});
			Yodo1SdkManager.Instance.ToutiaoAnalyticsData ("ad_view",new string[]{"ad_position","video_mysterious_gift","is_completed","yes"});
			
			string t_chestType;
			// Converts the chest type to its analytics name; any type without a case here is
			// reported as rare.
			switch (chestType) {
			case ChestTypes.Rare:
				t_chestType = "rare_chest";
				break;
				
			case ChestTypes.Epic:
				t_chestType = "epic_chest";
				break;
				
			case ChestTypes.Legendary:
				t_chestType = "legendary_chest";
				break;
				
			default:
				t_chestType = "rare_chest";
				break;
			}
			Yodo1SdkManager.Instance.ToutiaoAnalyticsData("get_virtual_items",new string[]{"item_type","chest"
				,"item_name",t_chestType
				,"item_amount","1"
				,"get_from","mysterious_gift"});
			
			Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.MysteriousGift.Finish");
			#endregion
			
			m_getChestPanel.SetActive(true);
			// Expects a child named "ChestObtained(Clone)" under the chest panel. The screen is
			// flagged for this gift before InitPanel and Populate run.
			ChestObtainedScreen getChestCtrl = m_getChestPanel.transform.Find ("ChestObtained(Clone)").GetComponent<ChestObtainedScreen>();
			getChestCtrl.isForMysteriousGift = true;
			getChestCtrl.InitPanel ();
			getChestCtrl.Populate(0, 0, chestType);
			
			// The count is decremented before RefreshShow, so the text shows the new remaining
			// value.
			MysteriousGiftSaveGameData.MysteriousGiftReceiveCound--;
			
			SaveGameInventory.Instance.AddCurrency (m_currentGetChest, 1, false);
			RefreshShow();
			
			if(MysteriousGiftSaveGameData.MysteriousGiftReceiveCound <= 0){
				#region swrve analytics
				Yodo1SdkManager.Instance.ToutiaoAnalyticsData ("gift_pack",new string[]{"gift_type","mysterious_gift","gift_state","gift_completed"});
				#endregion

				// Hiding the button also triggers its OnDisable, which runs Refresh again.
				MysteriousGiftButtonCtrl.Instance.gameObject.SetActive(false);
			}
		} else {
			#region swrve analytics

			Yodo1SdkManager.Instance.ToutiaoAnalyticsData ("ad_show",new string[]{"ad_position","video_mysterious_gift","is_success","no"});
			#endregion
			
			PopupMessageBase.PopupInfo t_popupInfo = new PopupMessageBase.PopupInfo (
				GUIUtils.GetTermTranslation ("NETWORK_TITLE"),
				null,
				GUIUtils.GetTermTranslation ("VIDEOFAIL"),
				GUIUtils.GetTermTranslation ("YES"),
				PopupWindowContainer.PopupIDs.SingleOption);
			MenuManager.instance.popupController.PopupOrQueue(t_popupInfo);
		}
		
	}
	#endregion

	/// <summary>
	/// Text format is the translated "Count" term followed by remaining/maximum, for example "Count
	/// 2/3".
	/// </summary>
	public void RefreshShow(){

		m_cuttentCount.text = string.Format ("{0} {1}/{2}",GUIUtils.GetTermTranslation ("Count"),MysteriousGiftSaveGameData.MysteriousGiftReceiveCound,MysteriousGiftSaveGameData.GetMysteriousGiftReceiveMaxCount ());
	}

	/// <summary>
	/// Closes the chest-obtained panel that VideoCallback opened.
	/// </summary>
	public void OnRewardButtonDelegate(){
		m_getChestPanel.SetActive (false);
	}
}
