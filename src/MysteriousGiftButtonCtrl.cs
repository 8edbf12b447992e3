/*
 * Decides whether the mysterious gift button is visible and refills its receive count. Refresh
 * keeps the button hidden until enough total games are played, then stamps the login time and
 * fills the count on first use. When the count is empty it checks whether a day has passed, using
 * one-shot network-time handlers if the time is not known yet. A new day only arms a refill; the
 * refill happens once the games played since the last refresh reach the configured round.
 * RewardTaskManager calls Refresh through a delegate, and the panel hides the button when the
 * count runs out.
 */
using UnityEngine;

public class MysteriousGiftButtonCtrl : MonoBehaviour {
	public static MysteriousGiftButtonCtrl Instance;

	void Awake(){
		if (Instance == null) {
			Instance = this;
		}
		Refresh ();
		// Lets RewardTaskManager trigger Refresh. This is an assignment, so it replaces any
		// delegate set earlier.
		RewardTaskManager.Instance.MysteriousGiftDelegate = Refresh;
	}

	public void Refresh(){
		bool showReceiveNotifier;
		//first check
		if(PlayerProfile.GetStatInt (PlayerProfileStats.TotalGames,0) < Yodo1OnlineManager.MysteriousGiftFirstShowRound){
			showReceiveNotifier = false;
			gameObject.SetActive(showReceiveNotifier);
			return;
		}
		
		//first refresh
		if (string.IsNullOrEmpty (MysteriousGiftSaveGameData.MysteriousGiftTimeStamp)) {
			if(Global.IsAlreadyGetTime){
				FirstRefreshData();
			}else{
				Global.getNetTimeComplete+= GetCurrentTime;
			}
		}

		//is have the chances
		if (MysteriousGiftSaveGameData.MysteriousGiftReceiveCound <= 0) {
			//check refresh data
			if(Global.IsAlreadyGetTime){
				//refresh data
				CheckAndRefreshData();
			}else{
				//refresh data after get time
				Global.getNetTimeComplete+=IsPassDayDelegate;
				//show false
				showReceiveNotifier = false;
				gameObject.SetActive(showReceiveNotifier);
			}
			return;
		}else{
			// While receives remain, the refresh flag and the games-since-refresh stat are reset,
			// so the round count starts again from zero.
			MysteriousGiftSaveGameData.CanRefreshMysteriousGift = false;
			PlayerProfile.SetStat (PlayerProfileStats.MysteriousGiftRefreshTotalGames, 0);
			if(!gameObject.activeSelf){
				gameObject.SetActive(true);
			}
		}
	}

	private void GetCurrentTime(){
		FirstRefreshData ();
		// Unsubscribes itself so it runs only once per subscription.
		Global.getNetTimeComplete -= GetCurrentTime;
	}

	private void FirstRefreshData(){
		Yodo1SdkManager.Instance.ToutiaoAnalyticsData ("gift_pack", new string[]{"gift_type","mysterious_gift","gift_state","gift_show"});

		//mark time
		MysteriousGiftSaveGameData.MysteriousGiftTimeStamp = Global.LoginTime.ToString ();
		// A fresh gift starts with the maximum number of receives.
		MysteriousGiftSaveGameData.MysteriousGiftReceiveCound = MysteriousGiftSaveGameData.GetMysteriousGiftReceiveMaxCount ();
	}
	
	private void OtherRefreshData(){
		Yodo1SdkManager.Instance.ToutiaoAnalyticsData ("gift_pack", new string[]{"gift_type","mysterious_gift","gift_state","gift_show"});
		
		//mark refresh
		MysteriousGiftSaveGameData.CanRefreshMysteriousGift = false;
		PlayerProfile.SetStat (PlayerProfileStats.MysteriousGiftRefreshTotalGames, 0);
		
		MysteriousGiftSaveGameData.MysteriousGiftReceiveCound = MysteriousGiftSaveGameData.GetMysteriousGiftReceiveMaxCount ();
		
		//refresh show
		if(MysteriousGiftPanel.Instance != null){
			MysteriousGiftPanel.Instance.RefreshShow();
		}
	}

	private void IsPassDayDelegate(){
		CheckAndRefreshData ();
		Global.getNetTimeComplete -= IsPassDayDelegate;
	}

	private void CheckAndRefreshData(){
		if (MysteriousGiftCheckPassDay ()) {
			Debug.LogError("CheckAndRefreshData");
			//mark time
			MysteriousGiftSaveGameData.MysteriousGiftTimeStamp = Global.LoginTime.ToString ();
			
			// A passed day only arms the refill. The button shows now only if enough games have
			// already been played since the last refresh; otherwise the flag stays set, and a
			// later Refresh finishes the refill.
			MysteriousGiftSaveGameData.CanRefreshMysteriousGift = true;
			if(PlayerProfile.GetStatInt (PlayerProfileStats.MysteriousGiftRefreshTotalGames, 0)>= Yodo1OnlineManager.MysteriousGiftOtherShowRound){
				OtherRefreshData();
				// Activation is deferred by 0.1 seconds through Invoke instead of happening here.
				Invoke("OnDelayShow",0.1f);
			}else{
				gameObject.SetActive(false);
			}
		}else{
			//show
			if(PlayerProfile.GetStatInt (PlayerProfileStats.MysteriousGiftRefreshTotalGames, 0)>= Yodo1OnlineManager.MysteriousGiftOtherShowRound
			   && MysteriousGiftSaveGameData.CanRefreshMysteriousGift){
				OtherRefreshData();
				gameObject.SetActive(true);
			}else{
				gameObject.SetActive(false);
			}
		}
	}

	private void OnDelayShow(){
		gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Visibility is re-evaluated whenever the button is disabled, so a hidden button can turn
	/// itself back on when the conditions hold.
	/// </summary>
	private void OnDisable(){
		Refresh ();
	}
	
	/// <summary>
	/// MysterioesGif's check pass day.
	/// </summary>
	/// <returns><c>true</c>, Can pass <c>false</c>, Can not pass</returns>
	private bool MysteriousGiftCheckPassDay(){
		bool returnValue;
		// The online switch makes every check count as a new day.
		if(Yodo1OnlineManager.MysteriousGiftSkipPassDaySwitch){
			returnValue = true;
		}else{
			returnValue = Global.IsPassDay(MysteriousGiftSaveGameData.MysteriousGiftTimeStamp);
		}
		return returnValue;
	}
}
