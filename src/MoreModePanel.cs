/*
 * Collects the MoreModeCtrl children of m_modeList at Awake and marks the one that matches
 * GameModeManager's current mode. Selecting a mode calls ChangeCurrentMode, which shows the
 * loading panel. Half a second later it switches the game mode, resets the local player's props
 * and the play button style, refreshes the marks and closes the panel. Each Awake overwrites
 * Instance, so the panel that awoke last wins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MoreModePanel : MonoBehaviour {
	public static MoreModePanel Instance;

	[SerializeField]
	private PanelNotifier panelNotifier;
	/// <summary>
	/// mode gameobject
	/// </summary>
	[SerializeField]
	private GameObject m_modeList;
	/// <summary>
	/// Filled once in Awake in hierarchy order; children without a MoreModeCtrl are skipped.
	/// </summary>
	private List<MoreModeCtrl> m_modeCtrlList = new List<MoreModeCtrl>();

	[SerializeField]
	private PanelNotifier loadingPanelNotifier;

	void Awake(){
		Instance = this;
		
		Init();
	}

	/// <summary>
	/// init panel
	/// </summary>
	void Init(){
		InitModeList ();
		ResetCurrentMode ();
	}
	
	/// <summary>
	/// init mode list
	/// </summary>
	void InitModeList(){
		for(int i=0;i < m_modeList.transform.childCount; i++){
			MoreModeCtrl t_modeCtl = m_modeList.transform.GetChild (i).GetComponent<MoreModeCtrl> ();
			if(t_modeCtl != null){
				m_modeCtrlList.Add (t_modeCtl);
			}
		}
	}

	/// <summary>
	/// Marks which mode is the current one
	/// </summary>
	void ResetCurrentMode(){
		for(int i = 0;i < m_modeCtrlList.Count; i++){
			// Each entry gets true only when its type equals the game mode that is current at this
			// moment.
			m_modeCtrlList[i].SetCurrentMode (m_modeCtrlList[i].m_modeType == GameModeManager.instance.gameMode);
		}
	}

	/// <summary>
	/// Changes the current mode.
	/// </summary>
	/// <param name="_modeType">_mode type.</param>
	public void ChangeCurrentMode(GameModeManager.GameMode _modeType,Color _showLoadingColor){
		// The loading panel starts before the delay so the mode switch happens behind it.
		LoadingPanel.Show (_showLoadingColor, 1f, PlayerController.localInstance.RandomPlayerPosition);
		StartCoroutine (AsyncChangeMode (_modeType));
	}

	IEnumerator AsyncChangeMode(GameModeManager.GameMode _modeType){
		// Half-second wait while the loading panel covers the screen.
		yield return new WaitForSeconds (0.5f);
		#region Swrve analytics
		// TEAM_5V5 has no case here, so selecting it sends no analytics event.
		switch(_modeType){
		case GameModeManager.GameMode.FREE_FOR_ALL:
			Yodo1SdkManager.Instance.SwrveAnalyticsData("MoreMode.SelectLadderTournamentMode");
			break;
		case GameModeManager.GameMode.INFINITI:
			Yodo1SdkManager.Instance.SwrveAnalyticsData("MoreMode.SelectInfinitiMode");
			break;
		}
		#endregion
		
		GameModeManager.instance.ChangeGameMode (_modeType);
		
		PlayerController.localInstance.ResetPropForMode (_modeType);
		PlayerController.localInstance.CheckBuffVideoIsShow ();
		PlayButtonCtrl.Instance.ResetButtonStyle ();
		
		// Runs after ChangeGameMode so the marks reflect the new mode.
		ResetCurrentMode ();
		
		Hide ();
	}
	
	void Hide(){
		panelNotifier.TransitionAll ();
	}
	
	public void CloseNotifier(){
		MoreModeButtonCtrl.Instance.CloseNotifier ();
	}
}
