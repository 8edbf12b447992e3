/*
 * Drives the main play button: it styles the button for the current game mode and starts a
 * single-player match when pressed. Click_PlayGame hands PlayGame to the trial popup as its
 * callback; PlayGame records analytics, swaps the menu for the HUD, starts the game and then
 * initialises the NPC spawner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayButtonCtrl : MonoBehaviour
{
    #region 单例
    /// <summary>
    /// Only the first Awake assigns it; later instances leave the earlier one in place.
    /// </summary>
    public static PlayButtonCtrl Instance;
    #endregion

    #region Editor
    [SerializeField]
    Text m_des;

    [SerializeField]
    Image m_background;

    [SerializeField]
    Text m_titleColor;

    [SerializeField]
    Outline m_titleOutlineColor;
    #endregion

    /// <summary>
    /// ResetButtonStyle matches entries by m_modeTyoe against the current game mode.
    /// </summary>
    public List<PlayButtonStyle> m_buttonStyleList = new List<PlayButtonStyle>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        ResetButtonStyle();
    }

    /// <summary>
    /// 重置按钮样式
    /// </summary>
    public void ResetButtonStyle()
    {
        // Every style whose mode equals the current mode is applied in list order, so with
        // duplicates the last match wins; with no match the button keeps its current look.
        for(int i=0;i<m_buttonStyleList.Count;i++)
        {
            if (m_buttonStyleList[i].m_modeTyoe == GameModeManager.instance.gameMode)
            {
                m_des.text = GUIUtils.GetTermTranslation(m_buttonStyleList[i].m_modeDesKey);
                m_background.sprite = m_buttonStyleList[i].m_modeBackground;
                m_titleColor.color= m_buttonStyleList[i].m_modeTitleColor;
                m_titleOutlineColor.effectColor = m_buttonStyleList[i].m_modeTitleOutlineColor;
                m_des.color = m_buttonStyleList[i].m_modeDesColor;
            }
        }
    }

    public void Click_PlayGame()
    {
        TrialInDay.Instance.RandomTrialPop(PlayGame);
    }
    public void PlayGame()
    {
        // Analytics run first, so counters are updated before the match starts.
        GameAnalytic();

        MenuManager.instance.gameObject.SetActive(false);
        HUDManager.instance.gameObject.SetActive(true);
        PhotonNetworkManager.instance.StartSinglePlayerGame();

        //  MonoBehaviour init
        InitializeNeeded();

        if(GameModeManager.instance.inInfiniti)
        {
            PlayerController.localInstance.DelayStopBlocking();
        }
    }

    void InitializeNeeded()
    {
        NPCSpawner.instance.Init();
    }

    void GameAnalytic()
    {
        // Leaves FirstDay at 1 after any play.
        if (DailyReward.FirstDay != 1)
        {
            DailyReward.FirstDay = 1;
        }
        SaveGameManager.PlayGameTime += 1;
        if (PlayerProfile.GetStatInt(PlayerProfileStats.TotalGames) <= 0) //第一局游戏开始
        {
            PerformanceManagerSpawner.Instance.Resumed(false);
        }

        //点击开始游戏总次数
        Yodo1SdkManager.Instance.SwrveAnalyticsData("ClickStartGame.AllCount");
        PlayerProfile.AddStat(PlayerProfileStats.ClickGameStart);
        // The count is read after AddStat, so the first click reports 1; per-click events go out
        // only for clicks 1 to 10, e.g. "ClickStartGame.3", while AllCount is sent every time.
        int clickStartGameCount = PlayerProfile.GetStatInt(PlayerProfileStats.ClickGameStart);
        Yodo1SdkManager.Instance.SwrveUserAnalyticsData( new Dictionary<string, string>() { { "Prop_ClickStartGame", clickStartGameCount.ToString() } });
        if (clickStartGameCount <= 10)
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData("ClickStartGame." + clickStartGameCount);
        }

        // Each listed mode sends its battle-start event; free-for-all and infinite also keep their
        // own click counters with the same cap of 10 events, 5v5 keeps none, and other modes send
        // nothing.
        switch (GameModeManager.instance.gameMode)
        {
            //四路锦标赛
            case GameModeManager.GameMode.FREE_FOR_ALL:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle", new string[] { "battle_node", "battle_start", "battle_mode", "ladder_tournamen" });

                Yodo1SdkManager.Instance.SwrveAnalyticsData("ClickLadderTournamentModeStartGame.AllCount");
                PlayerProfile.AddStat(PlayerProfileStats.ClickLadderTournamentModeGameStart);
                int ffaCount = PlayerProfile.GetStatInt(PlayerProfileStats.ClickLadderTournamentModeGameStart);
				Yodo1SdkManager.Instance.SwrveUserAnalyticsData( new Dictionary<string, string>() { { "Prop_ClickLadderTournamentStartGame", ffaCount.ToString() } });
                if (ffaCount <= 10)
                {
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("ClickLadderTournamentModeStartGame." + ffaCount);
                }
                break;

            //5v5
            case GameModeManager.GameMode.TEAM_5V5:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle", new string[] { "battle_node", "battle_start", "battle_mode", "team_5v5" });
                Yodo1SdkManager.Instance.SwrveAnalyticsData("ClickTeam5V5ModeStartGame.AllCount");
                break;

            //无尽
            case GameModeManager.GameMode.INFINITI:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle", new string[] { "battle_node", "battle_start", "battle_mode", "infiniti" });

                Yodo1SdkManager.Instance.SwrveAnalyticsData("ClickInfinitiModeStartGame.AllCount");
                PlayerProfile.AddStat(PlayerProfileStats.ClickInfinitiModeGameStart);
                int infinitiCount = PlayerProfile.GetStatInt(PlayerProfileStats.ClickInfinitiModeGameStart);
				Yodo1SdkManager.Instance.SwrveUserAnalyticsData( new Dictionary<string, string>() { { "Prop_ClickInfinitiStartGame", infinitiCount.ToString() } });
                if (infinitiCount <= 10)
                {
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("ClickInfinitiModeStartGame." + infinitiCount);
                }
                break;
        }

    }

}
