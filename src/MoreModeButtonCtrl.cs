/*
 * Drives the menu button that opens the more-mode panel. On Start it may announce a newly unlocked
 * mode once per profile, either by queuing a popup whose confirm button opens the panel or by
 * lighting the sheen. The two tip flags are saved inverted in PlayfabPrefs, so a key that was
 * never written reads as "tip still pending". Instance is set by the first copy to awake, and
 * MoreModeCtrl and MoreModePanel use it to call CloseNotifier, which applies a sheen that was
 * deferred while a popup was shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreModeButtonCtrl : MonoBehaviour {
	[SerializeField]
	private PanelNotifier panelNotifier;
	[SerializeField]
	private Text showText;
	[SerializeField]
	private GameObject imageArrow;
	[SerializeField]
	private GameObject imageLock;
	[SerializeField]
	private GameObject sheen;

	public static MoreModeButtonCtrl Instance;

	/// <summary>
	/// Static, so it persists across scene loads within a session. The infiniti announcement is
	/// skipped on the first Start of a session and allowed afterwards, once the tutorial is no
	/// longer shown.
	/// </summary>
	static bool m_firstShowButton = true;
	/// <summary>
	/// Set when the infiniti popup is queued instead of lighting the sheen at once; CloseNotifier
	/// applies it and then clears it.
	/// </summary>
	private bool showSheen;

	public bool OpenInfinitiModeTips {
		get {
			// Stored as 0 for true and 1 for false, so a missing key defaults to 0 and reads as
			// true.
			return PlayfabPrefs.GetInt (OpenInfinitiModeTipsKey,0)==0;
		}
		set {
			PlayfabPrefs.SetInt (OpenInfinitiModeTipsKey, value ? 0 : 1);
		}
	}
	public bool Team5V5ModeTips {
		get {
			return PlayfabPrefs.GetInt (Team5V5ModeTipsKey,0)==0;
		}
		set {
			PlayfabPrefs.SetInt (Team5V5ModeTipsKey, value ? 0 : 1);
		}
	}

	public const string OpenInfinitiModeTipsKey = "OpenInfinitiModeTips";
	public const string Team5V5ModeTipsKey = "Team5V5ModeTips";

	private void Awake(){
		if (Instance == null) {
			Instance = this;
		}
	}

	private void Start(){
		// Needs a Start that is not the session's first, a tip not yet shown, and a player level
		// at or above the unlock level; for example, level 5 against an unlock level of 5 passes.
		if (!m_firstShowButton && OpenInfinitiModeTips && PlayerProfile.GetStatInt (PlayerProfileStats.Level, 0) >= Yodo1OnlineManager.MoreModeUnlockLevel) {
			//show notifier
			if (Yodo1OnlineManager.MoreModePop) {
				PopupMessageBase.PopupInfo t_popupInfo = new PopupMessageBase.PopupInfo (
				                                        GUIUtils.GetTermTranslation ("NewMode"),
				                                        null,
				                                        string.Format("{0}\n{1}",GUIUtils.GetTermTranslation("NewModeTips"),GUIUtils.GetTermTranslation("Infiniti")),
				                                        GUIUtils.GetTermTranslation ("TryIt"),
				                                        PopupWindowContainer.PopupIDs.SingleOptionGreenButton,OnButtonDownDelegate);
				MenuManager.instance.popupController.PopupOrQueue (t_popupInfo);
				showSheen = true;
			} else {
				sheen.SetActive (true);
			}

			// Cleared in both branches so this announcement happens only once for the profile.
			OpenInfinitiModeTips = false;
			
		}
		// Unlike the infiniti tip, this one can appear on the session's first Start. Its flag is
		// cleared even when no popup is configured.
		if (Team5V5ModeTips && PlayerProfile.GetStatInt (PlayerProfileStats.Level, 0) >= Yodo1OnlineManager.TEAM5V5ModelUnlockLevel) {
			if(Yodo1OnlineManager.TEAM5V5ModelPop){
				PopupMessageBase.PopupInfo t_popupInfo = new PopupMessageBase.PopupInfo (
					GUIUtils.GetTermTranslation ("NewMode"),
					null,
					string.Format("{0}\n{1}",GUIUtils.GetTermTranslation("NewModeTips"),GUIUtils.GetTermTranslation("5V5Model_Title")),
					GUIUtils.GetTermTranslation ("TryIt"),
					PopupWindowContainer.PopupIDs.SingleOptionGreenButton,OnButtonDownDelegate);
				MenuManager.instance.popupController.PopupOrQueue (t_popupInfo);
			}
			Team5V5ModeTips=false;
		}
		// While the tutorial is showing, the first-show guard stays set, which keeps deferring the
		// infiniti announcement.
		if (!SaveGameManager.showTutorial) {
			m_firstShowButton = false;
		}
	}

	void OnEnable () {
		// localise text
		showText.text = GUIUtils.GetTermTranslation ("MoreMode");

		imageLock.SetActive (false);
		imageArrow.SetActive (true);
	}
	
	public void OnButtonDownDelegate(){
		Yodo1SdkManager.Instance.SwrveAnalyticsData ("MoreMode.ClickMoreMode");
		
		// The popup's "TryIt" button also runs this method, because it is passed as the popup
		// callback.
		panelNotifier.TransitionAll ();
		
		sheen.SetActive (false);
		
	}
	
	public void CloseNotifier(){
		sheen.SetActive (showSheen);
		showSheen = false;
	}
}
