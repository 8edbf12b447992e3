/*
 * Runs the end-of-round screen. SetPlayerData sorts the live controllers and copies each one into
 * an EORPlayerData, and Populate then reads that array, so it must run after SetPlayerData.
 * Populate updates profile stats and analytics and fills the first panel with the local player's
 * stats, podium model, team result and scoreboard. SwitchToSecondPanel spawns medal entries and
 * sets up XP and coin counters, which Update animates frame by frame. Update pauses on a level-up
 * chest screen and adds medal XP one medal at a time, then ends in either an ad-backed reward
 * chest panel or ScreenFinish. Exit may request an interstitial, and the double-coin and chest
 * buttons play rewarded videos that grant currency on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dalratra;

/// <summary>
/// Awake stores the component in the static instance field, and the other members share the counter
/// fields declared below. Those counters carry the second stage across Update frames, coroutines
/// and the chest screens.
/// </summary>
public class GameEndedPopup : HUDManagerWrapper 
{
    /// <summary>
    /// Holds one player's end-of-round row as copied by SetPlayerData. Scoreboard entries and
    /// SelectEnemy read it. placing starts as the 0-based index in the sorted controller order, and
    /// Populate renumbers it within the own team in team 5v5 mode.
    /// </summary>
    public class EORPlayerData
    {
        public bool isMine;
        public int placing;
        public string name;
        public Warrior.Ability.EAbilityType ability1;
        public Warrior.Ability.EAbilityType ability2;
        public int kills;
        public int deaths;
        public int score;
        /// <summary>
        /// colour, weapon, hat, face and tail are indices into the Global.settings lists, and
        /// SelectEnemy uses them to dress the enemy model the same way Populate dresses the local
        /// player.
        /// </summary>
        public int colour;
        public int weapon;
        public int hat;
        public int face;
        public int tail;
        public string PlayerId;
        public bool isOwnTeam;
        /// <summary>
        /// Only one row per round gets this flag, and only in team 5v5, as chosen in SetPlayerData.
        /// </summary>
        public bool isBestPlayer;

        public EORPlayerData (bool a_isMine, int a_placing, string a_name, Warrior.Ability.EAbilityType a_ability1, Warrior.Ability.EAbilityType a_ability2, int a_kills, int a_deaths, int a_score, int a_colour, int a_weapon, int a_hat, int a_face, int a_tail,string a_playerId,bool a_isOwnTeam, bool a_isBestPlayer)
        {
            isMine = a_isMine;
            placing = a_placing;
            name = a_name;
            ability1 = a_ability1;
            ability2 = a_ability2;
            kills = a_kills;
            deaths = a_deaths;
            score = a_score;
            colour = a_colour;
            weapon = a_weapon;
            hat = a_hat;
            face = a_face;
            tail = a_tail;
            PlayerId = a_playerId;
            isOwnTeam = a_isOwnTeam;
            isBestPlayer = a_isBestPlayer;
        }
    }
    #region Development Variables 开发阶段用的变量
    /// <summary>
    /// Read by CheckCanShowInterstitial. A successful double-coin video or epic or legendary chest
    /// video sets it false, so no end-of-game interstitial follows that reward.
    /// </summary>
    public bool isShowInterstitial = true;
    #endregion

    #region Serialized Variables 组件变量 

    [Header("Stats Panel")]
    [SerializeField] Text npcsEatenAmountText;
    [SerializeField] Text highestLevelAmountText;
    [SerializeField] Text timeAliveAmountText;
    [SerializeField] Text totalDeathsAmountText;
    [SerializeField] Text totalKillsAmountText;
    
    [Header("Start Panel")]
    public GameObject startPanel;
    [SerializeField] GameObject ffaHierarchy;
    [SerializeField] GameObject teamDrawHierarchy;
    [SerializeField] GameObject ownTeamWonHierarchy;
    [SerializeField] GameObject otherTeamWonHierarchy;
    [SerializeField] Text playerNameText;
    [SerializeField] Text placementNumberText;
    [SerializeField] Image ability1Image;
    [SerializeField] Image ability2Image;
    [SerializeField] Image[] skillsImages;
    [SerializeField] Sprite defaultSkillSprite;
    [SerializeField] Transform playerListParent;
    [SerializeField] GameObject playerListEntryPrefab;
    [SerializeField] Image leaderboardIcon;
    [SerializeField] Image statsIcon;
    [SerializeField] Color selectedTabColour;
    [SerializeField] Color unselectedTabColour;
    [SerializeField] SpawnObjectOnCreate playerSpawner;
	/// <summary>
	/// The team score labels and teamContainer are optional: Populate checks each one for null, and
	/// outside team modes it blanks the labels and hides the container.
	/// </summary>
	[SerializeField] Text blueTeamScore;
	[SerializeField] Text redTeamScore;
	[SerializeField] GameObject teamContainer;
	/// <summary>
	/// Rank-up banner that PopLevelIcon shows for four seconds while the podium player is hidden.
	/// </summary>
	[SerializeField] GameObject GameEndLevel;

    [Header("Enemy Info panel")]
    public GameObject enemyInfoPanel;
    [SerializeField] Text enemyNameText;
    [SerializeField] Image enemyAbility1Image;
    [SerializeField] Image enemyAbility2Image;
    [SerializeField] Text enemyKillsText;
    [SerializeField] Text enemyDeathsText;
    [SerializeField] Text enemyScoreText;
    [SerializeField] SpawnObjectOnCreate enemySpawner;

    [Header("Second Panel")]     //EXP界面
    [SerializeField] GameObject secondPanel;
    [SerializeField] Text addedXPText;
    [SerializeField] Text currentXPText;
    [SerializeField] Text totalXPText;
    [SerializeField] Text addedGemsText;     
    [SerializeField] Text gemsText;
    [SerializeField] Text addedCoinsText;        
    [SerializeField] Text coinsText;
    [SerializeField] Text dialLevelText;
    /// <summary>
    /// xpDialFill shows where the count will stop, and xpDialDelayedFill follows the animated
    /// value. Both pass through RemapFloatToBarValues.
    /// </summary>
    [SerializeField] Image xpDialFill;
    [SerializeField] Image xpDialDelayedFill;
    [SerializeField] RandomChest randomChest;            
    [SerializeField] GameObject ExtraRewardCoin;
    [Range(0f,1f)]
    [SerializeField] float barStartValue;
    [Range(0f,1f)]
    [SerializeField] float barEndValue;
    [SerializeField] GameObject levelUpChestPanel;
    [SerializeField] GameObject onLevelIncreasedPFX;
    [SerializeField] ParticleSystem barIncrementingPFX;
    [SerializeField] GameObject exitButton;
    [SerializeField] GameObject nextButton;
    [SerializeField] GameObject DoubleButton;
    [SerializeField] Text DoubleText;
    /// <summary>
    /// Disabled while values are counting so the panel takes no clicks. The chest panel and
    /// ScreenFinish turn it on again.
    /// </summary>
    [SerializeField] GraphicRaycaster panelRaycaster;

    [Header("GameEndReward")]
    [SerializeField] GameObject GameEndRewardPanel;
    [SerializeField] GameObject GameEndReward_EpicElement;
    [SerializeField] GameObject GameEndReward_LegendaryElement;


    [Header("Medals")]
    [SerializeField] Transform medalParent;
    [SerializeField] ScrollRect medalScroll;
    [SerializeField] GameObject medalPrefab;
    [SerializeField] ScrollRectEnsureVisible medalScrollCenter;
    [SerializeField] HorizontalLayoutGroup medalLayout;
    /// <summary>
    /// DelayedLerpToStart multiplies this by the total medal count to get the scroll-back duration.
    /// </summary>
    [SerializeField] float scrollBackToStartTimePerMedal = 1;
    /// <summary>
    /// Only half of this value, by integer division, is used as an offset in DelayedLerpToStart, so
    /// 5 gives 2.
    /// </summary>
    [SerializeField] int medalsDisplayedAtOnce = 5;



    #endregion

    #region Proerties
    /// <summary>
    /// Awake replaces both initial values with tuned ones. Update also uses
    /// delayBeforeIncrementingValues as a countdown and sets it again after each medal is revealed.
    /// </summary>
    float delayBeforeIncrementingValues = 0.2f;
    float delayBeforeShowingChestPanel = 0.5f;
    private EORPlayerData[] playerData;
    /// <summary>
    /// Index of the medal whose XP is currently being added. SwitchToSecondPanel sets it to the
    /// medal count, Update and AdvanceSecondStage count it down to 0, and -1 means the second panel
    /// has not started.
    /// </summary>
    int lastShownMedalIndex = -1;
    internal List<SingleMedalUI> spawnedMedals = new List<SingleMedalUI>();
    /// <summary>
    /// While false, Update only keeps the current medal idle and does no counting. It is false
    /// before the second panel, during the level-up chest screen and before each reward flow.
    /// </summary>
    bool updateSecondPanel;
    /// <summary>
    /// lerpXPLeftToAdd and lerpCoinsLeftToAdd are the "+N" counters, which climb toward the XP and
    /// coins gained this game.
    /// </summary>
    float lerpXPLeftToAdd;
    /// <summary>
    /// lerpXP is the animated XP inside lerpLevel, and lerpMaxXP is that level's requirement.
    /// finalXP and finalLevel are the target the animation counts toward, and each medal raises it.
    /// </summary>
    float lerpXP;
    int lerpMaxXP;
    internal int lerpLevel;
    float lerpCoinsLeftToAdd;
    float lerpCoins;
    int finalCoins;
    int finalXP;
    int finalLevel;
    /// <summary>
    /// Distance from the dial's fill image to its level text. UpdateSecondPanelUI uses it as the
    /// radius of the circle the bar particles follow.
    /// </summary>
    float barRadius;
    float coinIncrementSpeed;
    float gemIncrementSpeed;
    float xpIncrementSpeed;
    float medalXPIncrementDuration;
    bool isLerpingXP;
    /// <summary>
    /// Makes the end-of-count branch in Update run once, even though Update keeps running
    /// afterwards.
    /// </summary>
    bool screenFinished;

    float delayAfterShowingMedal;
    private ArtContainer displayedPlayer;
    private ArtContainer displayedEnemy;

    public static GameEndedPopup instance;
    private CurrencyTypes RandomCurrencyType;
    private ChestObtainedScreen gameEndRward;
    private bool isShowSubscription;
    /// <summary>
    /// Static, so a LATER answer in OnRateWindow stays set for every later popup in the same
    /// session.
    /// </summary>
    private static bool showRate = true;
    /// <summary>
    /// The local player's 1-based overall placement, kept by Populate for the interstitial
    /// placement check.
    /// </summary>
    private int currentMinePlacing;
    private bool isReciveDoubleGold;

    public GameObject propertyUI;
    public GameObject attackObj;
    public GameObject healthObj;
    public Text attackText;
    public Text healthText;
    public Transform m_podiumParent;
    /// <summary>
    /// Level when counting starts. ScreenFinish compares finalLevel with it to grant and show stat
    /// bonuses.
    /// </summary>
    private int oldLevel;
    /// <summary>
    /// Set when an interstitial is requested from Exit. CheckCanShowInterstitial then refuses any
    /// further one from this popup.
    /// </summary>
    private bool isExit;
    /// <summary>
    /// The podium currently spawned under m_podiumParent, destroyed before a new one is made.
    /// </summary>
    private GameObject newPodium;
    #endregion

    #region Override and Awake

    void Awake()
    {
        instance = this;
        // Bar particles stay off until Update starts counting XP.
        if (barIncrementingPFX)
        {
            var emission = barIncrementingPFX.emission;
            emission.enabled = false;
        }

        // Tuning values come from DefaultVariables and override the field initialisers. The XP and
        // coin speeds are units per second, because Update multiplies them by Time.deltaTime.
        delayBeforeIncrementingValues = DefaultVariables.Instance.GetFloat("GameEndedDelayBeforeIncrementingValues");
        gemIncrementSpeed = DefaultVariables.Instance.GetFloat("GameEndedGemIncrementSpeed");
        coinIncrementSpeed = DefaultVariables.Instance.GetFloat("GameEndedCoinIncrementSpeed");
        xpIncrementSpeed = DefaultVariables.Instance.GetFloat("GameEndedXPIncrementSpeed");
        delayBeforeShowingChestPanel = DefaultVariables.Instance.GetFloat("GameEndedDelayBeforeShowingChestPanel");
        delayAfterShowingMedal = DefaultVariables.Instance.GetFloat("GameEndedMedalDelay");
        medalXPIncrementDuration = DefaultVariables.Instance.GetFloat("GameEndedMedalXPLerpTime");
    }
    #endregion

    #region PopulateScores

    /// <summary>
    /// Fills the first panel from playerData, so SetPlayerData must have run. It also counts the
    /// round in profile stats and analytics and advances reward-task counters. Its closing steps
    /// check for a rank-up, rebuild the podium and save reward tasks.
    /// </summary>
    public void Populate()
    {
        // TotalGames is still 0 only before this profile's first game is counted a few lines
        // below, so the average FPS is reported once per profile.
        if (PlayerProfile.GetStatInt(PlayerProfileStats.TotalGames, 0) <= 0)
        {
            PerformanceManagerSpawner.Instance.Resumed(true);
            Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
            {
                {"Prop_AverageFrameNumber",PerformanceManagerSpawner.Instance.AvgFPS.ToString()}
            });
        }

        Yodo1SdkManager.Instance.SwrveAnalyticsData("FinishGame.AllCount", null);

        // The increment happens before totalGames is read, so the first finished game reports
        // round 1.
        PlayerProfile.AddStat(PlayerProfileStats.TotalGames, 1);

        if (MysteriousGiftSaveGameData.CanRefreshMysteriousGift)
        {
            PlayerProfile.AddStat(PlayerProfileStats.MysteriousGiftRefreshTotalGames,1);
        }
        if (RewardTaskSaveGameData.AngelsPower)
        {
            ++RewardTaskSaveGameData.RewardTaskAngelsPowerCount;
        }
        if (RewardTaskSaveGameData.DevilsPower)
        {
            ++RewardTaskSaveGameData.RewardTaskDevilsPowerCount;
        }
        // Counts only free-for-all games that end with the reward level timed out and tasks still
        // unfinished.
        if (RewardTaskManager.Instance.m_currentLevel.m_incompleteTask.Count > 0 && RewardTaskManager.Instance.m_currentLevel.m_isTimeOut &&
            GameModeManager.instance.inFreeForAll)
        {
            ++RewardTaskSaveGameData.RewardTaskCompleteImmediatelyCount;
        }
        ++ForgeSaveGameData.ForgeShowVideoButtonRound;

        ForgeManager.Instance.GameEndSubtractTime();

        int totalGames = PlayerProfile.GetStatInt(PlayerProfileStats.TotalGames, 0);
        Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
        {
            {
                "Prop_GameRound", totalGames.ToString()
            }

        });
        // Per-round events are sent only for a profile's first ten games. For example, the third
        // game sends FinishGame.3.
        if (totalGames <= 10)
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("{0}{1}","FinishGame.",totalGames),null);
        }

        // Only the matching mode case below sets these counts. The placement loop reads them again
        // in the same mode's case, so other modes never use the 0.
        int totalLadderGames = 0;
        int totalInfinitiGames = 0;
        switch (GameModeManager.instance.gameMode)
        {
            case GameModeManager.GameMode.INFINITI:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle", new string[] { "battle_node", "battle_end", "battle_mode","infiniti"});
                Yodo1SdkManager.Instance.SwrveAnalyticsData("FinishInfinitiModeGame.AllCount", null);
                PlayerProfile.AddStat(PlayerProfileStats.TotalInfinitiModeGames, 1);
                totalInfinitiGames = PlayerProfile.GetStatInt(PlayerProfileStats.TotalInfinitiModeGames, 0);

                Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
                    {
                        {
                            "Prop_InfinitiGameRound", totalInfinitiGames.ToString()
                        }

                    });

                if (totalInfinitiGames <= 10)
                {
                    Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("{0}{1}", "FinishInfinitiModeGame.", totalInfinitiGames), null);
                }
                break;
            case GameModeManager.GameMode.TEAM_5V5:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle", new string[] { "battle_node", "battle_end", "battle_mode", "team_5v5" });
                Yodo1SdkManager.Instance.SwrveAnalyticsData("FinishTeam5V5ModeGame.AllCount", null);
                break;
            case GameModeManager.GameMode.FREE_FOR_ALL:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle", new string[] { "battle_node", "battle_end", "battle_mode", "ladder_tournamen" });
                Yodo1SdkManager.Instance.SwrveAnalyticsData("FinishLadderTournamentModeGame.AllCount", null);
                PlayerProfile.AddStat(PlayerProfileStats.TotalLadderTournamentModeGames, 1);
                totalLadderGames = PlayerProfile.GetStatInt(PlayerProfileStats.TotalLadderTournamentModeGames, 0);
                Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
                    {
                        {
                            "Prop_LadderTournamenGameRound", totalLadderGames.ToString()
                        }

                    });
                if (totalLadderGames <= 10)
                {
                    Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("{0}{1}", "FinishLadderTournamentModeGame.", totalLadderGames), null);
                }
                break;
        }
        isReciveDoubleGold = false;
        RandomCurrencyType = Singleton<ChestDrop>.Instance.RandomChestForWeight();
        randomChest.Hide();

        // The player and enemy models from the two spawners are kept for SelectEnemy, the chest
        // screens and the reward flows, which show and hide them.
        displayedPlayer = playerSpawner.GetSpawnedObjectOrSpawnIfNotYetSpawned().GetComponent<ArtContainer>();
        displayedEnemy = enemySpawner.GetSpawnedObjectOrSpawnIfNotYetSpawned().GetComponent<ArtContainer>();

        HUDScoreboard.instance.gameObject.SetActive(false);
		EmoteMenuButton.instance.gameObject.SetActive(false);

        // All three virtual sticks are reset, marked not ready and given a zero direction, so no
        // stick state from the match remains on the end screen.
        VirtualStick.ResetAllAttackSticks();
        VirtualStick.abilityOrPickupAimInstance.readyToBeClicked = false;
        VirtualStick.controlInstance.readyToBeClicked = false;
        VirtualStick.weaponAimInstance.readyToBeClicked = false;
        VirtualStick.abilityOrPickupAimInstance.SetDirection(Helpers.Vec2Zero);
        VirtualStick.controlInstance.SetDirection(Helpers.Vec2Zero);
        VirtualStick.weaponAimInstance.SetDirection(Helpers.Vec2Zero);
        PlayerController playerController = PlayerController.localInstance;

        npcsEatenAmountText.text = playerController.npcsEaten.ToString();
        // Battle royale puts collected stat pips in the highest-level slot.
        if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
        {
            highestLevelAmountText.text = playerController.statPipsCollected.ToString();
        }
        else 
        {
            highestLevelAmountText.text = playerController.highestLevel.ToString();
        }
        totalKillsAmountText.text = playerController.kills.ToString();
        totalDeathsAmountText.text = playerController.deaths.ToString();
        // Minutes come from truncated TotalMinutes, so times over an hour keep counting minutes.
        // For example, 125 s shows 02:05, and 3700 s shows 61:40.
        System.TimeSpan ts = System.TimeSpan.FromSeconds(playerController.totalTimeAlive);
        timeAliveAmountText.text = string.Format("{0:00}:{1:00}", System.Math.Truncate(ts.TotalMinutes), ts.Seconds);
        ts = System.TimeSpan.FromSeconds(playerController.timeInScoreboard);

        // The podium model takes the local player's equipment from the Global.settings lists and
        // moves to layer 5 with its children. Then every ColourBasedOnBlob child, inactive ones
        // included, is set up with the player's colour.
        displayedPlayer.EquipItems(
            Global.settings.weaponsSingleHanded[playerController.equip.weapon], 
            Global.settings.hats[playerController.equip.hat], 
            Global.settings.faces[playerController.equip.face], 
            Global.settings.tails[playerController.equip.tail]
            );

        Helpers.SetLayerRecursively(displayedPlayer.gameObject, 5,true);
        UnlockableColour playerC = Global.settings.colours[playerController.equip.colour];
        displayedPlayer.SwapMaterial(playerC.innerMaterial, playerC.outerMaterial);
        foreach (var cbob in displayedPlayer.GetComponentsInChildren<ColourBasedOnBlob>(true))
        {
            cbob.Init(playerC.innerMaterial, playerC.outerMaterial, playerC.pfxColourMin, playerC.pfxColourMax, playerC.pfxColourGradientOverride, null);
        }

        playerNameText.text = playerController.playerNameString;
        ability1Image.sprite = MetaAbilitiesStats.sortedStats[playerController.ability1].iconSprite;
        ability2Image.sprite = MetaAbilitiesStats.sortedStats[playerController.ability2].iconSprite;
		bool teamsEnabled = GameModeManager.instance.teamsEnabled;
		if(blueTeamScore)
		{
			// Scores are capped at the score to win. With 12 points and 10 to win, the label shows
			// 10.
			if(teamsEnabled)
				blueTeamScore.text = (HUDScoreboard.instance.ownTeamsScore >= GameModeManager.instance.GetScoreToWin()) ? GameModeManager.instance.GetScoreToWin().ToString() : HUDScoreboard.instance.ownTeamsScore.ToString();
			else
				blueTeamScore.text = "";
		}
		if(redTeamScore)
		{
			if(teamsEnabled)
				redTeamScore.text = (HUDScoreboard.instance.otherTeamsScore >= GameModeManager.instance.GetScoreToWin()) ? GameModeManager.instance.GetScoreToWin().ToString() : HUDScoreboard.instance.otherTeamsScore.ToString();
			else
				redTeamScore.text = "";
		}
		if(teamContainer)
		{
			teamContainer.SetActive(GameModeManager.instance.teamsEnabled);
		}

        // The team result comes from comparing raw team scores. A draw and a win both play the win
        // music, and free-for-all always plays it.
        if (GameModeManager.instance.teamsEnabled)
        {
            ffaHierarchy.SetActive(false);
            if (HUDScoreboard.instance.ownTeamsScore == HUDScoreboard.instance.otherTeamsScore)
            {
                teamDrawHierarchy.SetActive(true);
                ownTeamWonHierarchy.SetActive(false);
                otherTeamWonHierarchy.SetActive(false);
                MusicManager.instance.MusicWin();
            }
            else if (HUDScoreboard.instance.ownTeamsScore > HUDScoreboard.instance.otherTeamsScore)
            {
                teamDrawHierarchy.SetActive(false);
                ownTeamWonHierarchy.SetActive(true);
                otherTeamWonHierarchy.SetActive(false);
                MusicManager.instance.MusicWin();
            }
            else
            {
                teamDrawHierarchy.SetActive(false);
                ownTeamWonHierarchy.SetActive(false);
                otherTeamWonHierarchy.SetActive(true);
                MusicManager.instance.MusicLose();
            }
        }
        else
        {
            ffaHierarchy.SetActive(true);
            teamDrawHierarchy.SetActive(false);
            ownTeamWonHierarchy.SetActive(false);
            otherTeamWonHierarchy.SetActive(false);
            MusicManager.instance.MusicWin();
        }

        // Destroy takes effect at the end of the frame, so childCount does not change during this
        // loop and indexing by i reaches every old row.
        for (int i = 0; i < playerListParent.childCount; i++)
        {
            Destroy(playerListParent.GetChild(i).gameObject);
        }


        // myPlacement is 1-based. myTeamPlacement starts at -1 so the first own-team row gets 0.
        int myPlacement = 0;
        int myTeamPlacement = -1;
        for (int i = 0; i < playerData.Length; i++)
        {
            if (playerData[i].isMine)
            {
                // Only free-for-all, battle royale and the tutorial reach the ranking stat method.
                // placing + 1 turns the 0-based index into a rank, and that method skips the
                // tutorial.
                if (GameModeManager.instance.gameMode == GameModeManager.GameMode.FREE_FOR_ALL || GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE || GameModeManager.instance.gameMode == GameModeManager.GameMode.FFA_TUTORIAL)
                {
                    int placing = playerData[i].placing + 1;
                    RankingSyncToPlayfab(placing, GameModeManager.instance.gameMode);
                }
            }
            // In team 5v5 only own-team rows are listed, and their placing becomes a rank inside
            // the team. For example, own players at overall indices 1, 4 and 6 get 0, 1 and 2.
            if (GameModeManager.instance.inTEAM_5V5)
            {
                if (playerData[i].isOwnTeam)
                {
                    myTeamPlacement += 1; 
                    playerData[i].placing = myTeamPlacement;
                    GameObject q = Instantiate(playerListEntryPrefab, playerListParent);
                    q.GetComponent<EORScoreboardEntry>().Populate(playerData[i]);
                }
            }
            else
            {
                GameObject q = Instantiate(playerListEntryPrefab, playerListParent);
                q.GetComponent<EORScoreboardEntry>().Populate(playerData[i]);
            }
            
            if (playerData[i].isMine)
            {
                // The shown placement uses the overall index i, not the renumbered team placing,
                // even in team 5v5.
                placementNumberText.text = (i+1).ToString();
                myPlacement = i + 1;
                currentMinePlacing = myPlacement;
                RewardTaskManager.Instance.OnRewardTaskComplete(RewardTaskDetails.TaskType.Rank, myPlacement);
                if (totalGames <= 5)
                {
                    Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
                    {
                        {
                            string.Format("{0}{1}","Prop_PlayerRanking_Round_", totalGames), myPlacement.ToString()
                        }
                    });
                }

                // The elo field sent to analytics is the rank name in lower case plus its level,
                // found from the current elo with a default of 1000.
                LevelIconStats.LevelIcon currrrankStats = Singleton<LevelIconStats>.Instance.GetLevelIconStatsForElo(PlayerProfile.GetElo(false), 1000);
                int level = PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0);
                
                switch (GameModeManager.instance.gameMode)
                {
                    case GameModeManager.GameMode.FREE_FOR_ALL:
                        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle",
                            new string[] {
                            "battle_rank", myPlacement.ToString(),
                            "battle_mode","ladder_tournamen",
                            "level", level.ToString(),
                            "elo",string.Format("{0}_{1}", currrrankStats.rankName.ToLower(), currrrankStats.arabiclevel)
                        });
                        if (totalLadderGames <= 5)
                        {
                            Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
                            {
                                {
                                    string.Format("{0}{1}","Prop_PlayerLadderTournamentModeRanking_Round_", totalLadderGames), myPlacement.ToString()
                                }
                            });
                        }
                        break;
                    case GameModeManager.GameMode.INFINITI:
                        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle",
                            new string[] {
                            "battle_rank", myPlacement.ToString(),
                            "battle_mode","infiniti",
                            "level", level.ToString(),
                            "elo", string.Format("{0}_{1}", currrrankStats.rankName.ToLower(), currrrankStats.arabiclevel)
                        });
                        if (totalInfinitiGames <= 5)
                        {
                            Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
                            {
                                {
                                    string.Format("{0}{1}","Prop_PlayerInfinitiModeRanking_Round_", totalInfinitiGames), myPlacement.ToString()
                                }
                            });
                        }
                        break;
                }
            }
        }


        // Removes each displayed medal's effect object before the end screen takes over.
        foreach(SingleMedalUI medal in MedalsUI.instance.medalsToDisplay)
        {
            Destroy(medal.pfx);
        }

        // Every player with a stats bar gets SetInGrass(true).
        for (int i = 0; i < Player.instances.Count; i++)
        {
            if(Player.instances[i].statsBar)
                Player.instances[i].statsBar.SetInGrass(true);
        }
        GameEndRewardPanel.SetActive(false);
        // The rank-up banner may hide the player and podium here, and ChangePodiumByTask then
        // rebuilds the podium. closeLevelIcon shows both again after four seconds.
        PopLevelIcon();
        propertyUI.SetActive(false);
        ChangePodiumByTask();
        RewardTaskManager.Instance.Save();
        // The extra-coin marker shows only while the reward-task flag
        // DoubleSteriousChestAndSettleGold is set.
        ExtraRewardCoin.SetActive(RewardTaskSaveGameData.DoubleSteriousChestAndSettleGold);
    }

    private void PopLevelIcon()
    {
        // Looks up the rank for the current elo and compares its threshold elo with the stored
        // PlayerCurrentElo. Storing the new threshold means the banner shows once per rank gained.
        int currentElo = PlayerProfile.GetElo(false);
        int defaultElo = 1000;
        LevelIconStats.LevelIcon rankStats = Singleton<LevelIconStats>.Instance.GetLevelIconStatsForElo(currentElo, defaultElo);
        if (rankStats.elo > SaveGameManager.PlayerCurrentElo)
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("{0}.{1}","EloLevel", string.Format("{0}_{1}", rankStats.rankName.ToLower(), rankStats.romanLevel)), null);
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("update_level", new string[] { "elo", string.Format("{0}_{1}", rankStats.rankName.ToLower(), rankStats.arabiclevel) });
            GameEndLevel.SetActive(true);
            AudioController.Play("UI_Upgrade");
            playerSpawner.gameObject.SetActive(false);
            m_podiumParent.gameObject.SetActive(false);
            SaveGameManager.PlayerCurrentElo = rankStats.elo;
            // Invoke calls closeLevelIcon by name, so renaming that method would stop the banner
            // from closing.
            Invoke("closeLevelIcon",  4.0f);
        }
        else
        {
            GameEndLevel.SetActive(false);
        }
    }

    private void closeLevelIcon()
    {
        GameEndLevel.SetActive(false);
        playerSpawner.gameObject.SetActive(true);
        m_podiumParent.gameObject.SetActive(true);
        // Also clears any other pending scheduled closeLevelIcon call, for example when a second
        // banner scheduled one.
        CancelInvoke("closeLevelIcon");
    }
    private void RankingSyncToPlayfab(int _ranking, GameModeManager.GameMode model)
    {
        // Ranks outside 1 to 10 and the tutorial add nothing. The stat name is the mode prefix
        // plus the rank. For example, rank 3 in free-for-all gives FFARanking_3, and Enum.Parse
        // throws if PlayerProfileStats has no such member.
        if (_ranking >= 1 && _ranking <= 10)
        {
            if (GameModeManager.instance.gameMode != GameModeManager.GameMode.FFA_TUTORIAL)
            {
                if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE || GameModeManager.instance.gameMode == GameModeManager.GameMode.FREE_FOR_ALL)
                {
                    string rankd = GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE ? "BRRanking_" : "FFARanking_";
                    PlayerProfile.AddStat((PlayerProfileStats)System.Enum.Parse(typeof(PlayerProfileStats), rankd + _ranking), 1);
                }
            }
        }
    }
    public void SetPlayerData()
    {
        // controllers is the same list object as Controller.instances, so Sort reorders
        // Controller.instances in place for all its users.
        List<Controller> controllers = Controller.instances;

        if (GameModeManager.instance.inBattleRoyale)
        {
            // Living players compare equal to each other, and any living player sorts before a
            // dead or uncontrolled one. Dead players are ordered by ascending
            // battleRoyalePlacement.
            controllers.Sort(delegate (Controller a, Controller b) {
                bool c = a.controlledPlayer == null || a.controlledPlayer.isDead;
                bool d = b.controlledPlayer == null || b.controlledPlayer.isDead;
                if (!c && !d)
                {
                    return 0;
                }
                if (!c)
                {
                    return -1;
                }
                if (!d)
                {
                    return 1;
                }

                return a.battleRoyalePlacement.CompareTo(b.battleRoyalePlacement);
            });
        }
        else
        {
            // Other modes use the scoreboard's own score ordering, so playerData matches the
            // in-game scoreboard order.
            controllers.Sort(HUDScoreboard.ScoreComparison);
        }

        Controller local = PlayerController.localInstance;
        playerData = new EORPlayerData[controllers.Count];

        int bestPlayerIndex = -1;
        int returnIndex = -1;
        // 计算 bestPlayer
        if (GameModeManager.instance.inTEAM_5V5)
        {
            int t_bestPlayer = 0;
            // Random.Range with int bounds excludes the top, so the roll is 1..99. The local
            // player is best player if first on their team, second with a roll of 70 or less, or
            // third with 30 or less, and never if lower.
            int period = UnityEngine.Random.Range(1, 100);
            for (int i=0;i< playerData.Length;i ++)
            {
                Controller t_controller = controllers[i];
                // After the in-place sort, Controller.instances[i] is the same object as
                // t_controller.
                if (Controller.instances[i].team == PlayerController.localInstance.team && GameModeManager.instance.teamsEnabled)
                {
                    // returnIndex becomes the top-sorted own-team index, used as the fallback best
                    // player.
                    if (returnIndex == -1)
                        returnIndex = i;
                    t_bestPlayer++;
                    if (t_controller == local)  // 我自己
                    {
                        switch (t_bestPlayer)
                        {
                            case 1:  // 第一名
                                bestPlayerIndex = i;
                                break;
                            case 2:  // 第2名
                                if (period <= 70)
                                {
                                    bestPlayerIndex = i;
                                }
                                break;
                            case 3:
                                if (period <= 30)
                                {
                                    bestPlayerIndex = i;
                                }
                                break;
                        }
                    }
                }
            }

            if (bestPlayerIndex != -1)
            {
                // BestPlayerCount rises only when the local player won the pick, before the
                // fallback assignment below.
                int v = PlayerProfile.GetStatInt(PlayerProfileStats.BestPlayerCount, 0) + 1;
                PlayerProfile.SetStat(PlayerProfileStats.BestPlayerCount, v);
            }

            if (bestPlayerIndex == -1)
            {
                // Otherwise the own team's top player is marked. With teams disabled, returnIndex
                // stays -1 and nobody is.
                bestPlayerIndex = returnIndex;
            }
            Debug.Log("bestPlayer " + bestPlayerIndex + "random " + period);
        }

        for (int i = 0; i < playerData.Length; i ++)
        {
            Controller controller = controllers[i];
			// Always false when teams are disabled, so free-for-all rows never count as own team.
			bool isOwnTeam = Controller.instances[i].team == PlayerController.localInstance.team && GameModeManager.instance.teamsEnabled;
            playerData[i] = new EORPlayerData(
                controller == local,
                i,
                controller.playerNameString,
                controller.ability1,
                controller.ability2,
                controller.kills,
                controller.deaths,
                controller.score,
                controller.equip.colour,
                controller.equip.weapon,
                controller.equip.hat,
                controller.equip.face,
                controller.equip.tail,
                controller.playFabUserID,
				isOwnTeam, bestPlayerIndex == i);
        }


        
    }

    /// <summary>
    /// The two tab methods only swap the icon colours. Showing the tab content is not done here.
    /// </summary>
    public void SwitchToLeaderboardTab()
    {
        leaderboardIcon.color = selectedTabColour;
        statsIcon.color = unselectedTabColour;
    }

    public void SwitchToStatsTab()
    {
        leaderboardIcon.color = unselectedTabColour;
        statsIcon.color = selectedTabColour;
    }

    /// <summary>
    /// Clicking the local player's own row does nothing. For anyone else, the player model and
    /// podium are hidden, the enemy panel opens, and displayedEnemy is dressed and coloured the
    /// same way Populate does the local model. CloseSelectedEnemy undoes the visibility changes.
    /// </summary>
    public void SelectEnemy(EORPlayerData a_data)
    {
        if (a_data.isMine)
        {
            return;
        }
		
        displayedPlayer.gameObject.SetActive(false);
        m_podiumParent.gameObject.SetActive(false);
        enemyInfoPanel.SetActive(true);

        enemyNameText.text = a_data.name;
        enemyAbility1Image.sprite = MetaAbilitiesStats.sortedStats[a_data.ability1].iconSprite;
        enemyAbility2Image.sprite = MetaAbilitiesStats.sortedStats[a_data.ability2].iconSprite;
        enemyKillsText.text = a_data.kills.ToString();
        enemyDeathsText.text = a_data.deaths.ToString();
        enemyScoreText.text = a_data.score.ToString();

        displayedEnemy.EquipItems( Global.settings.weaponsSingleHanded[a_data.weapon], Global.settings.hats[a_data.hat], Global.settings.faces[a_data.face], Global.settings.tails[a_data.tail]);

        UnlockableColour col = Global.settings.colours[a_data.colour];
        displayedEnemy.SwapMaterial(col.innerMaterial, col.outerMaterial);

        Helpers.SetLayerRecursively(displayedEnemy.gameObject, 5,true);
        foreach (var cbob in displayedEnemy.GetComponentsInChildren<ColourBasedOnBlob>(true))
        {
            cbob.Init(col.innerMaterial, col.outerMaterial, col.pfxColourMin, col.pfxColourMax, col.pfxColourGradientOverride, null);
        }
    }

    public void CloseSelectedEnemy()
    {
        displayedPlayer.gameObject.SetActive(true);
        m_podiumParent.gameObject.SetActive(true);
        enemyInfoPanel.SetActive(false);
    }
    #endregion

    #region XP & Gems Updating
    public void SwitchToSecondPanel()
    {
        // The number passed with the translation matches DoubleCoin's multiplier: 6 times the
        // coins with a subscription, 3 times without.
        if (SaveGameManager.isPurchaseSubscription)
        {
            DoubleText.text = GUIUtils.GetTermTranslation("GAMEEND_DOUBLEBUTTON", 6);
        }
        else
        {
            DoubleText.text = GUIUtils.GetTermTranslation("GAMEEND_DOUBLEBUTTON", 3);
        }
        // Only Next is available while counting. ShowChest later decides between Exit and the
        // double-coin button.
        exitButton.SetActive(false);
        DoubleButton.SetActive(false);
        nextButton.SetActive(true);
        startPanel.SetActive(false);
        secondPanel.SetActive(true);
        panelRaycaster.enabled = false;

        PlayerController playerController = PlayerController.localInstance;
        lerpXPLeftToAdd = 0;
        int playerMedalXP = 0;
        // One SingleMedalUI is spawned per medal type earned. medal.Value is how many were earned,
        // so three of a 20-XP medal add 60.
        foreach (var medal in MedalsManager.instance.medalsObtainedThisGame)
        {
            spawnedMedals.Add(Instantiate(medalPrefab, medalParent).GetComponent<SingleMedalUI>());
            spawnedMedals[spawnedMedals.Count - 1].EORPopulate(medal.Key);
            playerMedalXP += Singleton<MedalTypesStats>.Instance.statsById[medal.Key].XPReward * medal.Value;
        }
        // Starting at the count makes Update's first decrement reveal the last medal, so medals
        // are counted from last to first.
        lastShownMedalIndex = spawnedMedals.Count;
        // The target is built from the medal XP total through GetLevelAtLowerXPAmount. Each medal
        // revealed in Update then adds its own XP to finalXP again.
        PlayerProfile.GetLevelAtLowerXPAmount(playerMedalXP, out finalXP, out finalLevel);

        lerpCoinsLeftToAdd = 0;
        // The target is the current coin balance, and the starting value below subtracts this
        // game's coins from it.
        finalCoins = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.Coins);

        // Uses world positions, so the radius matches the dial's size on screen when the panel
        // opens.
        barRadius = new Vector2(dialLevelText.transform.position.x - xpDialFill.transform.position.x,
            dialLevelText.transform.position.y - xpDialFill.transform.position.y).magnitude;


        int startXp;
        // The dial starts from the level and XP that GetLevelAtLowerXPAmount gives for
        // profileXPGained.
        PlayerProfile.GetLevelAtLowerXPAmount(playerController.profileXPGained, out startXp, out lerpLevel);


        lerpXP = startXp;
        lerpMaxXP = Singleton<OutOfGameXPStats>.Instance.GetXPToLevel(lerpLevel);
        oldLevel = lerpLevel;
        // With a balance of 500 and 40 coins gained, counting starts at 460 and climbs to 500.
        lerpCoins = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.Coins) - playerController.coinsGained;

        // Unrestricted movement lets the scroll center any medal, including ones at the ends.
        // ScreenFinish sets it back to Elastic.
        medalScroll.movementType = ScrollRect.MovementType.Unrestricted;
        if (spawnedMedals.Count > 0)
        {
            StartCoroutine(DelayedCenterOnLastItem());
        }

        // The first draw happens right away so the panel does not show stale values before the
        // first Update.
        UpdateSecondPanelUI();
        updateSecondPanel = true;
    }

    IEnumerator DelayedCenterOnLastItem()
    {
        // Waits one frame after the medals are added to the layout group before centering on the
        // last one.
        yield return null;
        medalScrollCenter.CenterOnItem(spawnedMedals[spawnedMedals.Count-1].transform, true, -1f, null);
    }
    IEnumerator DelayedLerpToStart()
    {
        yield return null;
        // With more medals than half the display count, it scrolls back to the item that many
        // places from the end, over the per-medal time times the count. For example, 6 medals
        // center item 3 over 6 s. Either path ends in ShowChest.
        if(spawnedMedals.Count > medalsDisplayedAtOnce/2)
            medalScrollCenter.CenterOnItem(spawnedMedals[spawnedMedals.Count - 1 - medalsDisplayedAtOnce / 2].transform, false, scrollBackToStartTimePerMedal * spawnedMedals.Count, DelayedLerpCallback);
        else
            DelayedLerpCallback();
    }

    void DelayedLerpCallback()
    {
        StartCoroutine(ShowChest());
    }
    IEnumerator ShowChest()
    {
        // After half a second, arranges the closing buttons. When online settings make double
        // coins depend on a video and one is ready, the double button appears and Exit moves left
        // and appears only after delayExitButtonTime. Otherwise only Exit shows, at the other
        // position.
        yield return new WaitForSeconds(0.5f);
        if (Yodo1OnlineManager.GameEndDoubleCoinShowByVideo)
        {
            if (!Yodo1SdkManager.Instance.VideoIsReady())
            {
                DoubleButton.SetActive(false);
                exitButton.SetActive(true);

                exitButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-211f, 30f, 0f);
            }
            else
            {
                StartCoroutine(delayExitbutton(Yodo1OnlineManager.delayExitButtonTime));
                DoubleButton.SetActive(true);

                exitButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-578f, 30f, 0f);
            }
        }
        else
        {
            exitButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-211f, 30f, 0f);
            DoubleButton.SetActive(false);
            exitButton.SetActive(true);
        }
    }
    /// <summary>
    /// Each frame while updateSecondPanel is set, it waits out the delay, moves coins toward their
    /// target, and then takes one of three branches. It moves XP toward the target (wrapping and
    /// pausing on level-up), or reveals the next medal and adds its XP, or finishes once. After any
    /// branch it updates the "+N" counters and redraws.
    /// </summary>
    void Update()
    {
        if (!updateSecondPanel)
        {
            // While paused, the medal being counted is set back to idle every frame.
            if (spawnedMedals.Count > lastShownMedalIndex && lastShownMedalIndex >= 0)
                spawnedMedals[lastShownMedalIndex].animator.SetTrigger("EORIdle");
            return;
        }

        // Counts down before values move. The medal branch sets it again so each revealed medal
        // pauses before its XP is counted.
        delayBeforeIncrementingValues -= Time.deltaTime;
        if (delayBeforeIncrementingValues > 0)
        {
            return;
        }

        // Coins rise at coinIncrementSpeed per second and stop exactly at the target. At 100 per
        // second and 0.02 s per frame, that is 2 coins a frame.
        if (lerpCoins < finalCoins)
        {
            lerpCoins += coinIncrementSpeed * Time.deltaTime;
            if (lerpCoins > finalCoins)
            {
                lerpCoins = finalCoins;
            }
        }

        if (lerpXP < finalXP || lerpLevel < finalLevel || lerpXP > finalXP)
        // we're either still lerping xp, or we're still lerping up towards the target level, or we want to 'loop' around the bar to the start afterwards.
        {
            if (barIncrementingPFX)
            {
                var emission = barIncrementingPFX.emission;
                emission.enabled = true;
            }

            // isLerpingXP makes UpdateSecondPanelUI play a tick sound every frame.
            isLerpingXP = true;
            float LastLerpXP = lerpXP;
            lerpXP += xpIncrementSpeed * Time.deltaTime;
            // Snaps to the exact target only on the final level and only in the frame that crosses
            // it. On earlier levels the value keeps going to the wrap point.
            if (LastLerpXP < finalXP && lerpXP >= finalXP && lerpLevel == finalLevel)
            { // just finished lerping to your real xp amount
                lerpXP = finalXP;
            }

            // Passing the level's requirement resets XP to 0 and raises the level, but not past
            // the maximum. Then Update pauses and the chest screen opens, and
            // ContinueFromLevelUpChestPanel resumes counting.
            if (lerpXP > lerpMaxXP)
            {
                lerpXP = 0;
                if (lerpLevel < Singleton<OutOfGameXPStats>.Instance.GetMaxOOGPlayerLevel())
                {
                    lerpLevel += 1;
                }
                lerpMaxXP = Singleton<OutOfGameXPStats>.Instance.GetXPToLevel(lerpLevel);
                updateSecondPanel = false;
                StartCoroutine(ShowChestScreen());
            }
        }
        else if (lastShownMedalIndex > 0)
        {
            // Moves to the previous medal and adds its XP times its count to the target.
            lastShownMedalIndex -= 1;
            string medalId = spawnedMedals[lastShownMedalIndex].medalId;
            int medalXP = MedalsManager.instance.medalsObtainedThisGame[medalId] * Singleton<MedalTypesStats>.Instance.statsById[medalId].XPReward;
            finalXP += medalXP;
            // Extra XP rolls into levels using the requirement at index finalLevel - 1, clamped at
            // 0. For example, with level 3, 80 XP, a 50-XP medal and a requirement of 100, the
            // target becomes 30 XP at level 4.
            while (finalXP >= Singleton<OutOfGameXPStats>.Instance.statsArray[System.Math.Max(finalLevel - 1, 0)].requiredXP)
            {
                finalXP -= Singleton<OutOfGameXPStats>.Instance.statsArray[System.Math.Max(finalLevel - 1, 0)].requiredXP;
                ++finalLevel;
            }
            // The medal shown before this one goes back to idle, and the new one becomes fully
            // visible.
            if (lastShownMedalIndex < spawnedMedals.Count - 1)
                spawnedMedals[lastShownMedalIndex + 1].animator.SetTrigger("EORIdle");
            spawnedMedals[lastShownMedalIndex].cg.alpha = 1;
            // The callback reads the lastShownMedalIndex field when the scroll finishes, not when
            // it starts.
            medalScrollCenter.CenterOnItem(spawnedMedals[lastShownMedalIndex].transform, false, -1, delegate {
                spawnedMedals[lastShownMedalIndex].animator.SetBool("Pop", true);
            });
            // Each medal's XP is counted over the same duration. For example, 60 XP over 1.5 s
            // gives 40 per second, and that speed is kept for the "+N" counter too.
            xpIncrementSpeed = medalXP / medalXPIncrementDuration;
            delayBeforeIncrementingValues = delayAfterShowingMedal;
        }
        else if (!screenFinished)
        {
            // Runs when XP has reached its target and every medal has been counted. It turns off
            // the particles, including every child system, and hands over to either the reward
            // panel or ScreenFinish.
            screenFinished = true;
            if (barIncrementingPFX)
            {
                var emission = barIncrementingPFX.emission;
                emission.enabled = false;
                foreach (Transform particle in barIncrementingPFX.transform)
                {
                    var childEmission = particle.GetComponent<ParticleSystem>().emission;
                    childEmission.enabled = false;
                }
            }
            isLerpingXP = false;
            // showRewardChestPanel may use a random roll, so it is called only once here.
            if (showRewardChestPanel())
            {
                Invoke("ShowGameEndReward", 0.2f);
            }
            else
            {
                ScreenFinish();
            }
        }

        // The "+N" counters keep rising after counting ends until they reach the gained amounts,
        // and they are capped at those amounts.
        if (lerpXPLeftToAdd < PlayerController.localInstance.profileXPGained)
        {
            lerpXPLeftToAdd += xpIncrementSpeed * Time.deltaTime;
            if (lerpXPLeftToAdd > PlayerController.localInstance.profileXPGained)
            {
                lerpXPLeftToAdd = PlayerController.localInstance.profileXPGained;
            }
        }

        if (lerpCoinsLeftToAdd < PlayerController.localInstance.coinsGained)
        {
            lerpCoinsLeftToAdd += coinIncrementSpeed * Time.deltaTime;
            if (lerpCoinsLeftToAdd > PlayerController.localInstance.coinsGained)
            {
                lerpCoinsLeftToAdd = PlayerController.localInstance.coinsGained;
            }
        }

        UpdateSecondPanelUI();
    }
    /// <summary>
    /// Opens the reward choice panel, sets up its chest elements through GameEndRewardUI, and hides
    /// the podium player and podium.
    /// </summary>
    private void ShowGameEndReward() {
        GameEndRewardPanel.SetActive(true);
        GameEndRewardUI();
        displayedPlayer.gameObject.SetActive(false);
        m_podiumParent.gameObject.SetActive(false);
    }

    void UpdateSecondPanelUI()
    {
        // Values are truncated to int for display, so 12.9 XP shows as 12.
        addedXPText.text = "+"+ string.Format(GUIUtils.GetTermTranslation("PLAYER_ADDXP"), ((int)lerpXPLeftToAdd).ToString());
        addedCoinsText.text = ((int)lerpCoinsLeftToAdd).ToString();

        currentXPText.text = ((int)lerpXP).ToString();
        totalXPText.text = lerpMaxXP.ToString();

        dialLevelText.text = lerpLevel.ToString();
        // On the final level, before passing the target, the front fill shows the target fraction.
        // Otherwise it shows full, while the delayed fill follows the animated XP.
        if (lerpLevel == finalLevel && lerpXP <= finalXP)
        {
            xpDialFill.fillAmount = RemapFloatToBarValues(((float)finalXP) / lerpMaxXP);

        }
        else
        {
            xpDialFill.fillAmount = RemapFloatToBarValues(1);
        }
        xpDialDelayedFill.fillAmount = RemapFloatToBarValues((float)lerpXP / lerpMaxXP);

        if (barIncrementingPFX)
        {
            // The angle runs clockwise from the top. At fill 0 the angle is -π/2 and the offset is
            // (0, radius), and at 0.25 it is (radius, 0). The remapped fill amount is what is used
            // here.
            float angle = xpDialDelayedFill.fillAmount * Mathf.PI * 2;
            angle -= Mathf.PI / 2;
            Vector3 mePos = xpDialDelayedFill.transform.position;
            barIncrementingPFX.transform.position = xpDialDelayedFill.transform.position + new Vector3(Mathf.Cos(angle) * barRadius, -Mathf.Sin(angle) * barRadius, 0);
            Quaternion lookRot = Quaternion.LookRotation(barIncrementingPFX.transform.position - mePos);
            // From half fill onward, the particle rotation is turned 180 degrees about z.
            if (xpDialDelayedFill.fillAmount < 0.5f)
            {
                barIncrementingPFX.transform.rotation = lookRot;
            }
            else
            {
                var eVec = lookRot.eulerAngles;
                barIncrementingPFX.transform.rotation = Quaternion.Euler(eVec.x, eVec.y, eVec.z + 180);
            }
        }

        if (isLerpingXP)
        {
            AudioController.Play("UI_Tick");
        }
    }

    float RemapFloatToBarValues(float a_value)
    {
        // Maps 0..1 into the bar range. With a start of 0.1 and an end of 0.9, 0.25 becomes 0.25 ×
        // 0.8 + 0.1 = 0.3, and 1 becomes 0.9.
        a_value *= (barEndValue - barStartValue);
        a_value += barStartValue;
        return a_value;
    }

    IEnumerator ShowChestScreen()
    {
        if (onLevelIncreasedPFX)
        {
            AudioController.Play("UI_Upgrade");
            AudioController.Play("Music_Reward");
            // Turning the effect off and then on restarts it even if it is still active from an
            // earlier level-up.
            onLevelIncreasedPFX.SetActive(false);
            onLevelIncreasedPFX.SetActive(true);
        }
        // After the delay, the podium player is hidden, the chest panel opens, the panel takes
        // input again, and the bar particles are hidden until ContinueFromLevelUpChestPanel.
        yield return new WaitForSeconds(delayBeforeShowingChestPanel);
        displayedPlayer.gameObject.SetActive(false);
        m_podiumParent.gameObject.SetActive(false);
        levelUpChestPanel.SetActive(true);
        panelRaycaster.enabled = true;
        barIncrementingPFX.gameObject.SetActive(false);
        isLerpingXP = false;
		AudioController.Play("UI_Loot_Spawn");
    }

    public void ContinueFromLevelUpChestPanel()
    {
        // Reverses ShowChestScreen and sets updateSecondPanel again, so Update carries on counting
        // from the new level.
        displayedPlayer.gameObject.SetActive(true);
        m_podiumParent.gameObject.SetActive(true);
        levelUpChestPanel.SetActive(false);
        panelRaycaster.enabled = false;
        barIncrementingPFX.gameObject.SetActive(true);
        isLerpingXP = true;
        updateSecondPanel = true;
        AudioController.Play("UI_Select");
    }
    #endregion

    public void AdvanceSecondStage()
    {
        // Skips the medal animation by adding every remaining medal's XP to the target at once.
        // Counting then runs at 10000 per second, so any level-ups still pass through the chest
        // screens.
        nextButton.SetActive(false);
        // lerpXP jumps to the current target first, and again to the final target once every medal
        // is added.
        lerpXP = finalXP;
        if (lastShownMedalIndex > 0)
        {
            while (lastShownMedalIndex > 0)
            {
                lastShownMedalIndex -= 1;
                string medalId = spawnedMedals[lastShownMedalIndex].medalId;
                int medalXP = MedalsManager.instance.medalsObtainedThisGame[medalId] * Singleton<MedalTypesStats>.Instance.statsById[medalId].XPReward;
                finalXP += medalXP;
                while (finalXP >= Singleton<OutOfGameXPStats>.Instance.statsArray[System.Math.Max(finalLevel - 1, 0)].requiredXP)
                {
                    finalXP -= Singleton<OutOfGameXPStats>.Instance.statsArray[System.Math.Max(finalLevel - 1, 0)].requiredXP;
                    ++finalLevel;
                }
                if (lastShownMedalIndex < spawnedMedals.Count - 1)
                    spawnedMedals[lastShownMedalIndex + 1].animator.SetTrigger("EORIdle");
                spawnedMedals[lastShownMedalIndex].cg.alpha = 1;
                xpIncrementSpeed = 10000f;
            }
            lerpXP = finalXP;
        }
    }

    /// <summary>
    /// Numeric codes expected in the rate-window message string.
    /// </summary>
    enum RateMsg
    {
        REFUSE = 0,
        AGREE = 1,
        LATER = 2
    }

    public void OnRateWindow(string msg)
    {
        // TryParse always writes i, using 0 when parsing fails, so an unparsable message is
        // handled as REFUSE. Numbers outside 0 to 2 match no case.
        int i = (int)RateMsg.LATER;
        int.TryParse(msg, out i);
        RateMsg rateMsg = (RateMsg)i;

        switch (rateMsg)
        {
            case RateMsg.AGREE:
                Yodo1U3dUtils.openReviewPage(null);
                SaveGameManager.PlayIosReview = false;
                break;

            case RateMsg.REFUSE:
                SaveGameManager.PlayIosReview = false;
                break;

            case RateMsg.LATER:
                showRate = false;
                break;
        }
    }

    public void Exit()
    {
        // A cancel event is logged when the player leaves without having doubled their coins.
        if (!isReciveDoubleGold) {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("cancel_reward", new string[] { "cancel_type", "double_gold" });
        }
        RewardTaskManager.Instance.Save();
        QuitToMenu();

        // The interstitial is requested after QuitToMenu has been called. Its result only affects
        // analytics.
        if (CheckCanShowInterstitial())
        {
            Debug.Log("播放插屏！");
            isExit = true;
            PlayerProfile.AddStat(PlayerProfileStats.RequestEndGameInterstitialAdvertCount, 1);
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { "ad_position", "interstitial_end_game" });
            Yodo1SdkManager.Instance.SwrveAnalyticsData("InterstitialAdvert.EndGame.Request", null);
            Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
                {
                    {
                        "Prop_RequestEndGameInterstitialAdvert",PlayerProfile.GetStatInt(PlayerProfileStats.RequestEndGameInterstitialAdvertCount, 0).ToString()
                    }
                });
            Yodo1SdkManager.Instance.ShowAdInterstitial((AdvertState) =>
                {
                     
                    if (AdvertState == Yodo1AdvertState.SUCCESSFUL)
                    {
                        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "interstitial_end_game", "is_success", "yes" });
                        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { "ad_position", "interstitial_end_game", "is_completed", "yes" });
                        Yodo1SdkManager.Instance.SwrveAnalyticsData("InterstitialAdvert.EndGame.Finish", null);
                    }
                    else
                    {
                        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "interstitial_end_game", "is_success", "no" });
                    }
                });
        }
    }

    private bool CheckCanShowInterstitial()
    {
        // Until PlayGameTime reaches the online threshold, only a placement at or better than the
        // online placing limit allows an interstitial. After that, any placement does. In both
        // cases the flag must still be set and no interstitial must have been requested yet.
        if (SaveGameManager.PlayGameTime < Yodo1OnlineManager.GameEndShowInterstitial)
        {
            if (isShowInterstitial && !isExit && currentMinePlacing <= Yodo1OnlineManager.GameEndShowInterstitialBeforePlacing)
                return true;
        }
        else
        {
            if (isShowInterstitial && !isExit)
                return true;
        }
        return false;
    }

    public void DoubleCoin()
    {
        PlayerProfile.AddStat(PlayerProfileStats.ClickDoubleGoldAdvertCount, 1);
        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { "ad_position", "video_double_gold" });
        Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.DoubleGold.Click", null);
        Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
            {
                {
                    "Prop_ClickDoubleGoldAdvert",PlayerProfile.GetStatInt(PlayerProfileStats.ClickDoubleGoldAdvertCount, 0).ToString()
                }
            });
        // Coins are granted only when the video reports success. Any other result logs a failure
        // and queues a one-button network popup.
        Yodo1SdkManager.Instance.ShowAdVideo((AdvertState) =>
            {
                if (AdvertState == Yodo1AdvertState.SUCCESSFUL)
                {
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_double_gold", "is_success", "yes" });
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { "ad_position", "video_double_gold", "is_completed", "yes" });
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.DoubleGold.Finish", null);
                    isReciveDoubleGold = true;
                    int addCoin = 0;
                    // coinsGained is already in the balance, so only the extra is added. Without a
                    // subscription, 40 gained adds 80 and coinsGained becomes 120. With one, it
                    // adds 200 and coinsGained becomes 240.
                    if (SaveGameManager.isPurchaseSubscription)
                    {
                        addCoin = 5 * PlayerController.localInstance.coinsGained;
                        PlayerController.localInstance.coinsGained = 6 * PlayerController.localInstance.coinsGained;
                    }
                    else
                    {
                        addCoin = 2 * PlayerController.localInstance.coinsGained;
                        PlayerController.localInstance.coinsGained = 3 * PlayerController.localInstance.coinsGained;   //double gold
                    }
                    SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.Coins, addCoin, false);
                    DoubleButton.SetActive(false);
                    // Hides the button so the reward cannot be claimed twice, and stops the later
                    // interstitial.
                    isShowInterstitial = false;
                }
                else
                {
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_double_gold", "is_success", "no" });
                    var info = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null, GUIUtils.GetTermTranslation("VIDEOFAIL"), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
                    MenuManager.instance.popupController.PopupOrQueue(info);
                }
            });
    }

    /// <summary>
    /// The rare chest needs no video and is added straight to the inventory. The chest screen is
    /// then shown, taken from the chest panel's child named ChestObtained(Clone), and Find returns
    /// null if that child does not exist.
    /// </summary>
    public void GameEndRewardRareChest()
    {
        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("get_virtual_items", new string[] { "item_type", "chest", "item_name", "rare_chest", "item_amount", "1", "get_from", "select_senior_chest" });
        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("cancel_reward", new string[] { "cancel_type", "select_senior_chest" });
        SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.RareChests, 1, false);
        GameEndRewardPanel.SetActive(false);
        displayedPlayer.gameObject.SetActive(true);
        m_podiumParent.gameObject.SetActive(true);
        levelUpChestPanel.SetActive(true);
        gameEndRward = levelUpChestPanel.transform.Find("ChestObtained(Clone)").GetComponent<ChestObtainedScreen>();
        gameEndRward.isGameReward = true;
        gameEndRward.InitPanel();
        gameEndRward.Populate(0, 0, ChestTypes.Rare);
        // The podium player and podium are shown and then hidden again, so they stay hidden behind
        // the chest screen.
        displayedPlayer.gameObject.SetActive(false);
        m_podiumParent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Counts the click in profile stats and analytics. On video success it grants an epic chest
    /// and opens the chest screen like the rare path. On failure it logs and queues the network
    /// popup.
    /// </summary>
    public void GameEndRewardEpicChest()
    {
        PlayerProfile.AddStat(PlayerProfileStats.ClickSeniorChestAdvertCount, 1);
        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { "ad_position", "video_senior_chest" });
        Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.SelectSeniorChest.Click", null);
        Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>()
            {
                {
                    "Prop_ClickSeniorChestAdvert",PlayerProfile.GetStatInt(PlayerProfileStats.ClickSeniorChestAdvertCount, 0).ToString()
                }
            });
        Yodo1SdkManager.Instance.ShowAdVideo((AdvertState) =>
            {

                if (AdvertState == Yodo1AdvertState.SUCCESSFUL)
                {
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_senior_chest", "is_success", "yes" });
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { "ad_position", "video_senior_chest", "is_completed", "yes" });
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("get_virtual_items", new string[] { "item_type", "chest", "item_name", "epic_chest", "item_amount", "1", "get_from", "select_senior_chest" });
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.SelectSeniorChest.Finish", null);
                    SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.EpicChests, 1, false);
                    GameEndRewardPanel.SetActive(false);
                    displayedPlayer.gameObject.SetActive(true);
                    m_podiumParent.gameObject.SetActive(true);
                    levelUpChestPanel.SetActive(true);
                    gameEndRward = levelUpChestPanel.transform.Find("ChestObtained(Clone)").GetComponent<ChestObtainedScreen>();
                    gameEndRward.isGameReward = true;
                    gameEndRward.InitPanel();
                    gameEndRward.Populate(0, 0, ChestTypes.Epic);
                    
                    displayedPlayer.gameObject.SetActive(false);
                    m_podiumParent.gameObject.SetActive(false);
                    isShowInterstitial = false;
                    isShowSubscription = true;
                }
                else
                {
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_senior_chest", "is_success", "no" });
                    var info = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null, GUIUtils.GetTermTranslation("VIDEOFAIL"), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
                    MenuManager.instance.popupController.PopupOrQueue(info);
                }
            });
    }
    public void GameEndRewardLegendaryChest()
    {
        // Same flow as the epic chest but with a legendary chest, and with no click or success
        // analytics.
        Yodo1SdkManager.Instance.ShowAdVideo((AdvertState) =>
            {
                if (AdvertState == Yodo1AdvertState.SUCCESSFUL)
                {
                    SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.LegendaryChests, 1, false);
                    GameEndRewardPanel.SetActive(false);
                    displayedPlayer.gameObject.SetActive(true);
                    m_podiumParent.gameObject.SetActive(true);
                    levelUpChestPanel.SetActive(true);
                    gameEndRward = levelUpChestPanel.transform.Find("ChestObtained(Clone)").GetComponent<ChestObtainedScreen>();
                    gameEndRward.isGameReward = true;
                    gameEndRward.InitPanel();
                    gameEndRward.Populate(0, 0, ChestTypes.Legendary);
                    
                    displayedPlayer.gameObject.SetActive(false);
                    m_podiumParent.gameObject.SetActive(false);
                    isShowInterstitial = false;
                }
                else
                {
                    var info = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null, GUIUtils.GetTermTranslation("VIDEOFAIL"), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
                    MenuManager.instance.popupController.PopupOrQueue(info);
                }
            });

    }

    //true--show Chest 
    public bool showRewardChestPanel()
    {
        // A ready video is required first. After that, a subscription or PlayGameTime equal to 2
        // always shows the panel, and otherwise a random roll decides.
        if (!Yodo1SdkManager.Instance.VideoIsReady()){
            return false;
        }
        if (SaveGameManager.isPurchaseSubscription)
        {
            return true;
        }
        if (SaveGameManager.PlayGameTime == 2)
        {
            return true;
        }
        // Random.Range with int bounds gives 0..99. A probability of 0.3 passes for the 30 values
        // below 30.
        var i = Random.Range(0, 100);
        Debug.Log("random " +i);
        if ( i< Yodo1OnlineManager.GameEndShowRewardProbability * 100)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ends the second stage. It turns off Next, lets the panel take input again, and starts the
    /// scroll back, whose callback shows the closing buttons. If levels were gained, it grants and
    /// shows the stat bonus gained.
    /// </summary>
    void ScreenFinish()
    {
        nextButton.SetActive(false);
        panelRaycaster.enabled = true;

        medalScroll.movementType = ScrollRect.MovementType.Elastic;
        StartCoroutine(DelayedLerpToStart());
        if (spawnedMedals.Count > 0)
            spawnedMedals[0].animator.SetTrigger("EORIdle");
        if (finalLevel > oldLevel)
        {
            propertyUI.SetActive(true);
            // Bonuses are the difference between the old and final levels' totals. For example,
            // damage bonuses of 6 at level 3 and 10 at level 5 show "+4%" and add 4 to the stored
            // damage bonus.
            int attackRate = Singleton<OutOfGameXPStats>.Instance.GetDamageBonusForLevel(finalLevel) - Singleton<OutOfGameXPStats>.Instance.GetDamageBonusForLevel(oldLevel);
            int healthRate = Singleton<OutOfGameXPStats>.Instance.GetHealthBonusForLevel(finalLevel) - Singleton<OutOfGameXPStats>.Instance.GetHealthBonusForLevel(oldLevel);
            attackText.text = "+" + attackRate + "%";
            healthText.text = "+" + healthRate + "%";
            if (attackRate > 0)
            {
                attackObj.SetActive(true);
                SaveGameManager.DamageBonus += attackRate;
            }
            else
            {
                attackObj.SetActive(false);
            }

            if (healthRate > 0)
            {
                SaveGameManager.HealthBonus += healthRate;
                healthObj.SetActive(true);
            }
            else
            {
                healthObj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Closes the chest panel, shows the podium player and podium again, and finishes the screen.
    /// </summary>
    public void GendChestReward()
    {
        levelUpChestPanel.SetActive(false);
        displayedPlayer.gameObject.SetActive(true);
        m_podiumParent.gameObject.SetActive(true);
        ScreenFinish();
    }

    IEnumerator delayExitbutton(float time)
    {
        // Exit appears only after the wait, giving the double-coin button the screen on its own
        // for that time.
        yield return new WaitForSeconds(time);
        exitButton.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the podium from the prefab whose id equals PlayerFeatType. It clears m_podiumParent
    /// first and puts the new podium on the parent's layer so it renders with the podium setup.
    /// </summary>
    public void ChangePodiumByTask()
    {
        if (newPodium != null) Destroy(newPodium);
        UnlockablePrefab a = GetPodiumPrefab(SaveGameManager.PlayerFeatType, Global.settings.featsPodiums);
        Helpers.RemoveAllChildren(m_podiumParent);
        newPodium = Instantiate(a.prefab, m_podiumParent);
        Helpers.SetLayerRecursively(newPodium, m_podiumParent.gameObject.layer, true);
    }

    private UnlockablePrefab GetPodiumPrefab(string a_itemId, UnlockablePrefabList a_list)
    {
        // Linear search by id. It returns the first match, or null after logging an error when no
        // entry matches.
        for (int i = 0; i < a_list.Count; i++)
        {
            UnlockablePrefab itt = a_list[i];
            if (itt.id == a_itemId)
                return itt;
        }
        Debug.LogError("Could not find " + a_itemId + " in GlobalSettings prefab list");
        return null;
    }

    private void GameEndRewardUI()
    {
        // With the settle-chest upgrade on, the next task gift's chest type decides which choice
        // shows: legendary shows only the legendary element, and epic or any unlisted type shows
        // only the epic element. Without the upgrade the epic element is always shown.
        if (RewardTaskSaveGameData.SettleChestUpgrade)
        {
            ChestTypes t_chestType = Global.GetChestTypes(Singleton<RewardChest>.Instance.NextTaskgift());
            int s = PlayerProfile.GetStatInt(PlayerProfileStats.TaskChestIndex, 0);
            	Debug.Log("t_chestType " + t_chestType + " index " + s);
            switch (t_chestType)
            {
                case ChestTypes.Rare:
                    
                    // Rare leaves both elements as they were last set.
                    break;
                case ChestTypes.Epic:
                    GameEndReward_EpicElement.SetActive(true);
                    GameEndReward_LegendaryElement.SetActive(false);
                    break;
                case ChestTypes.Legendary:
                    GameEndReward_EpicElement.SetActive(false);
                    GameEndReward_LegendaryElement.SetActive(true);
                    break;
                default:
                    GameEndReward_EpicElement.SetActive(true);
                    GameEndReward_LegendaryElement.SetActive(false);
                    break;
            }
        }
        else
        {
            GameEndReward_EpicElement.SetActive(true);
            GameEndReward_LegendaryElement.SetActive(false);
        }



    }
}
