using UnityEngine;
using UnityEngine.UI;

public class MoreModeCtrl : MonoBehaviour {
	/// <summary>
	/// mode enum
	/// </summary>
	public GameModeManager.GameMode m_modeType;

	/// <summary>
	/// mode name
	/// </summary>
	public Text m_modeName;

	/// <summary>
	/// mode tips
	/// </summary>
	public Text m_modeTips;

	/// <summary>
	/// current mode
	/// </summary>
	public GameObject m_currentMode;

	/// <summary>
	/// select mode
	/// </summary>
	public Button m_Btn_Select;

	/// <summary>
	/// unlock mode
	/// </summary>
	public GameObject m_Btn_Unlock;

	/// <summary>
	/// unlock mode level
	/// </summary>
	public Text m_unlockLevel;
	
	/// <summary>
	/// Only Infiniti and 5V5 have an unlock level; other modes leave m_unlockLevel unchanged.
	/// </summary>
	void Awake () {
		switch(m_modeType){
		case GameModeManager.GameMode.FREE_FOR_ALL:
			m_modeTips.text = string.Format(GUIUtils.GetTermTranslation("CountDownModeTips"),Yodo1OnlineManager.GameTotalTimeConfig);
			break;
		case GameModeManager.GameMode.INFINITI:
			m_modeTips.text = string.Format(GUIUtils.GetTermTranslation("InfinitiTips"),Yodo1OnlineManager.GameTotalTimeInInfinitiMode);
			m_unlockLevel.text = string.Format(GUIUtils.GetTermTranslation("LevelUnlocking"),Yodo1OnlineManager.MoreModeUnlockLevel);
			break;
		case GameModeManager.GameMode.TEAM_5V5:
			m_modeTips.text = GUIUtils.GetTermTranslation("5V5Model_Des");
			m_unlockLevel.text = string.Format(GUIUtils.GetTermTranslation("LevelUnlocking"),Yodo1OnlineManager.TEAM5V5ModelUnlockLevel);
			break;
		}
	}

	/// <summary>
	/// Raises the select button delegate event.
	/// </summary>
	public void OnSelectButtonDelegate(){
		Color t_color;
		// 5V5 uses a fixed purple for the loading screen; other modes reuse the colour of their
		// name label.
		if(m_modeType == GameModeManager.GameMode.TEAM_5V5){
			//  color = B33ED4
			t_color = new Color(0xb3/255f,0x3e/255f,0xd4/255f);
		}else{
			t_color = m_modeName.color;
		}
		MoreModePanel.Instance.ChangeCurrentMode (m_modeType,t_color);
		MoreModeButtonCtrl.Instance.CloseNotifier ();
	}

	/// <summary>
	/// Sets the current mode.
	/// </summary>
	/// <param name="_isCurrent">If set to <c>true</c> is current.</param>
	public void SetCurrentMode(bool _isCurrent){
		int t_playerLevel = PlayerProfile.GetStatInt (PlayerProfileStats.Level,0);
		if(m_modeType == GameModeManager.GameMode.TEAM_5V5){
			// A null m_Btn_Unlock sends the mode to the locked branch, where the same null
			// reference is used.
			if(t_playerLevel >= Yodo1OnlineManager.TEAM5V5ModelUnlockLevel && m_Btn_Unlock!= null){
				//has unlocked this mode
				m_currentMode.SetActive(_isCurrent);
				m_Btn_Select.gameObject.SetActive(!_isCurrent);
				m_Btn_Unlock.SetActive (false);
			}else{
				m_currentMode.SetActive(false);
				m_Btn_Select.gameObject.SetActive(false);
				m_Btn_Unlock.SetActive (true);
			}
		}else if(m_modeType == GameModeManager.GameMode.INFINITI){
			//check level
			if(t_playerLevel >= Yodo1OnlineManager.MoreModeUnlockLevel && m_Btn_Unlock!= null){
				//has unlocked this mode
				m_currentMode.SetActive(_isCurrent);
				m_Btn_Select.gameObject.SetActive(!_isCurrent);
				m_Btn_Unlock.SetActive (false);
			}else{
				m_currentMode.SetActive(false);
				m_Btn_Select.gameObject.SetActive(false);
				m_Btn_Unlock.SetActive (true);
			}
		}else{
			// Modes with no unlock level never change m_Btn_Unlock.
			m_currentMode.SetActive(_isCurrent);
			m_Btn_Select.gameObject.SetActive(!_isCurrent);
		}
	}
}
