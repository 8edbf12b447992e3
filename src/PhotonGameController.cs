/*
 * Runs the match clock and phase sequence for the local game. Init reads the mode's timings and
 * warning thresholds. BeginFight then freezes Update for 0.5 s, or until a granted special power
 * is accepted, before it sets an absolute end time on the realtimeSinceStartup clock. Each frame,
 * Update turns that end time into whole seconds left and moves gameState from GameFight through
 * PreGameAlmostEnded, Countdown and Gameplay to EOR as the thresholds from SetGameDuration are
 * crossed. Late joiners get the end time and team scores through a coroutine that first waits for
 * the local player.
 */
using System.Collections;
using System.Collections.Generic;
using dalratra;
using UnityEngine;
using UnityEngine.UI;

public class PhotonGameController : MonoBehaviour
{
    /// <summary>
    /// Update drives GameFight, PreGameAlmostEnded, Countdown, Gameplay, AlmostEndedGameplay and
    /// EOR. PreGame only passes straight to ReadyForFight, and ClientWaitingForTime, ReadyForFight
    /// and EOR do no work per frame.
    /// </summary>
    private enum GameStates
    {
        ClientWaitingForTime,
        PreGame,
        PreGameAlmostEnded,
        Countdown,
        Gameplay,
        AlmostEndedGameplay,
        EOR,
        ReadyForFight,
        GameFight
    }

    public bool isReadyForFight
    {
        get
        {
            return gameState == GameStates.ReadyForFight;
        }
    }

    public bool isClientWaitingForTime
    {
        get
        {
            return gameState == GameStates.ClientWaitingForTime;
        }
    }

    public bool isInPreGame
    {
        get
        {
            return gameState == GameStates.PreGame;
        }
    }

    public bool isInPreGameAlmostEnded
    {
        get
        {
            return gameState == GameStates.PreGameAlmostEnded;
        }
    }

    public bool isInGameStartCountdown
    {
        get
        {
            return gameState == GameStates.Countdown;
        }
    }

    public bool isGameEnded
    {
        get
        {
            return gameState == GameStates.EOR;
        }
    }

    public bool isGamePlaying
    {
        get
        {
            return gameState == GameStates.Gameplay;
        }
    }

    /// <summary>
    /// Counts in scaled Time.time from the moment Init ran. The match clock counts in
    /// realtimeSinceStartup, which Time.timeScale does not affect.
    /// </summary>
    public float secondsSinceGameStarted
    {
        get
        {
            return Time.time - unityGameStartTime;
        }
    }

    /// <summary>
    /// Stays false until SetGameDuration picks a nonzero game time. A mode the switch does not list
    /// leaves the duration at 0, which keeps Update from ever leaving GameFight.
    /// </summary>
    private bool gameDurationInitialised
    {
        get
        {
            return m_gameDuration != 0f;
        }
    }

    public int GameTimeLeft
    {
        get { return gameTimeLeft; }
        set { gameTimeLeft = value; }
    }

    private GameStates gameState;
    private int gameTimeLeft;
    /// <summary>
    /// Absolute end moment on the realtimeSinceStartup clock. A value of 0 means no timer is
    /// running, and Update then stops refreshing gameTimeLeft.
    /// </summary>
    private double gameEndTime;
    private bool gameTimeWrapsAround;
    /// <summary>
    /// The derived thresholds compare against gameTimeLeft. Pregame nearly ends at game time + 1 s
    /// and ends at game time, and the whole timer starts at game time + 1 + pregame time.
    /// </summary>
    private float m_gameDuration;
    private float m_preGameAlmostEndedCountdown;
    private float m_countdown;
    private float m_gameDurationWithPreGame;
    private float unityGameStartTime;
    private const float m_FillBots = 1f;
    private bool tutorialTimerStarted;
    private bool hasSkippedPastPregame;
    /// <summary>
    /// Parallel arrays of equal length, filled by Init. Each entry holds a threshold in seconds and
    /// whether its warning has already been shown this match.
    /// </summary>
    public int[] timeWarningTimes;
    public bool[] warningsShown;
    private int maxPingBeforeHostMigrate;
    private float timeAtMaxPingBeforeHostMigrate;
    private float minFPSBeforeHostMigrate;
    private float timeAtMinFPSBeforeHostMigrate;
    private float timeOverMaxPing;
    private float timeUnderMinFPS;
    private Coroutine delayedSetupNewJoinerGameTime;
    /// <summary>
    /// While true, Update returns at once, which freezes both the clock and the state machine.
    /// BeginFight or GetSpecialPowerContinueGame clears it when the timer starts.
    /// </summary>
    private bool waitForCoroutine;
    public static PhotonGameController instance;

    /// <summary>
    /// Throws on a second instance instead of replacing the first, so only one controller may exist
    /// while instance is set.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            throw new UnityException("Singleton instance already exists");
        }
        instance = this;
    }

    /// <summary>
    /// Sets PreGame, which the next Update turns into ReadyForFight, a state with no per-frame
    /// work.
    /// </summary>
    public void ReadyForFight()
    {
        gameState = GameStates.PreGame;
    }

    public void Init()
    {
        Input.multiTouchEnabled = true;
        unityGameStartTime = Time.time;
        // This must run before BeginFight, because the timer that BeginFight starts reads
        // m_gameDurationWithPreGame.
        SetGameDuration(GameModeManager.instance.gameMode);
        // Thresholds come from a comma-separated list. Empty entries are dropped, and int.Parse
        // throws on any other non-integer entry. For example, "60,30,10" gives warnings at 60, 30
        // and 10 seconds left.
        string[] array = StringVariables.GetString("TimeWarningTimes").Split(new string[1] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
        timeWarningTimes = new int[array.Length];
        warningsShown = new bool[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            timeWarningTimes[i] = int.Parse(array[i]);
            warningsShown[i] = false;
        }
        maxPingBeforeHostMigrate = DefaultVariables.Instance.GetInt("MaxPingBeforeHostMigrate");
        timeAtMaxPingBeforeHostMigrate = DefaultVariables.Instance.GetFloat("TimeAtMaxPingBeforeHostMigrate");
        minFPSBeforeHostMigrate = DefaultVariables.Instance.GetFloat("MinFPSBeforeHostMigrate");
        timeAtMinFPSBeforeHostMigrate = DefaultVariables.Instance.GetFloat("TimeAtMinFPSBeforeHostMigrate");
        MusicManager.instance.MusicGameplay();
        StartCoroutine(BeginFight());
    }

    /// <summary>
    /// Freezes Update and sets GameFight. After 0.5 s it starts the timer only if no special power
    /// was granted; otherwise the game stays frozen until GetSpecialPowerContinueGame runs.
    /// </summary>
    private IEnumerator BeginFight()
    {
        waitForCoroutine = true;
        RewardTaskSaveGameData.IsStartSpecialPower = false;
        gameState = GameStates.GameFight;
        if (PlayerController.localInstance)
        {
            PlayerController.localInstance.controlledPlayer.artContainer.SetAnimTrigger("Idle");
            if (!GameModeManager.instance.inSkillTryPlay)
            {
                PlayerController.localInstance.SetPlayerSkillEffect();
                HUDManager.instance.ResetAbilityButtonState();
            }
            // Only free-for-all games outside the daily trial can grant a power. The devil power
            // is checked first, so when both qualify only the devil power applies, and its round
            // counter resets to 0.
            if (GameModeManager.instance.inFreeForAll && !TrialInDay.Instance.IsFormTrialInDay)
            {
                if (RewardTaskSaveGameData.DevilsPower && RewardTaskSaveGameData.RewardTaskDevilsPowerCount >= Yodo1OnlineManager.DevilsPowerShowRound)
                {
                    RewardTaskSaveGameData.RewardTaskDevilsPowerCount = 0;
                    RewardTaskSaveGameData.SpecialPowerPack = "Pack_Void";
                    RewardTaskSaveGameData.SpecialPowerColour = "COLOR_Void";
                    RewardTaskSaveGameData.SpecialPowerWeapon = "WEAPON_Demon Glaives";
                    RewardTaskSaveGameData.SpecialPowerHat = "HAT_Demon Horns";
                    RewardTaskSaveGameData.SpecialPowerFace = "FACE_Not so Blindfold";
                    RewardTaskSaveGameData.SpecialPowerTail = "TAIL_Demon Wings";
                    TaskSkillAnimation.Instance.PlayAnimation(TaskSkillAnimation.SkillType.Illidari);
                    RewardTaskSaveGameData.IsStartSpecialPower = true;
                    Debug.Log("启动恶魔之力");
                }
                else if (RewardTaskSaveGameData.AngelsPower && RewardTaskSaveGameData.RewardTaskAngelsPowerCount >= Yodo1OnlineManager.AngelsPowerShowRound)
                {
                    RewardTaskSaveGameData.RewardTaskAngelsPowerCount = 0;
                    RewardTaskSaveGameData.SpecialPowerPack = "Pack_Valor";
                    RewardTaskSaveGameData.SpecialPowerColour = "COLOR_Midas";
                    RewardTaskSaveGameData.SpecialPowerWeapon = "WEAPON_Crusade";
                    RewardTaskSaveGameData.SpecialPowerHat = "HAT_Valor";
                    RewardTaskSaveGameData.SpecialPowerFace = "";
                    RewardTaskSaveGameData.SpecialPowerTail = "TAIL_Valor";
                    TaskSkillAnimation.Instance.PlayAnimation(TaskSkillAnimation.SkillType.Angel);
                    RewardTaskSaveGameData.IsStartSpecialPower = true;
                    Debug.Log("启动天使之力");
                }
            }
        }
        yield return new WaitForSeconds(0.5f);
        if (!RewardTaskSaveGameData.IsStartSpecialPower)
        {
            MasterClientStartGameTimer();
            waitForCoroutine = false;
        }
    }

    /// <summary>
    /// Applies the stored special-power outfit and derives both abilities from the pack and weapon
    /// item IDs. It fills the two buttons in swapped order and triggers both effects. It then
    /// starts the timer and unfreezes Update, as BeginFight does when no power is granted.
    /// </summary>
    public void GetSpecialPowerContinueGame()
    {
        Equipment equipment = new Equipment(RewardTaskSaveGameData.SpecialPowerColour, RewardTaskSaveGameData.SpecialPowerWeapon, RewardTaskSaveGameData.SpecialPowerHat, RewardTaskSaveGameData.SpecialPowerFace, RewardTaskSaveGameData.SpecialPowerTail, "");
        PlayerController.localInstance.RefreshBlob(equipment);
        RewardTaskSaveGameData.SelectAbility1 = (int)SkillEffects.Instance.GetSkillForItemID(RewardTaskSaveGameData.SpecialPowerPack);
        RewardTaskSaveGameData.SelectAbility2 = (int)SkillEffects.Instance.GetSkillForItemID(RewardTaskSaveGameData.SpecialPowerWeapon);
        PlayerController.localInstance.SetAbilities((byte)RewardTaskSaveGameData.SelectAbility1, (byte)RewardTaskSaveGameData.SelectAbility2);
        AbilityButton.instances[0].RepeatedInButton(RewardTaskSaveGameData.SelectAbility2, 2);
        AbilityButton.instances[1].RepeatedInButton(RewardTaskSaveGameData.SelectAbility1, 2);
        PlayerController.localInstance.TryUseSkillEffect((Warrior.Ability.EAbilityType)RewardTaskSaveGameData.SelectAbility1, RewardTaskSaveGameData.SpecialPowerPack, 2);
        PlayerController.localInstance.TryUseSkillEffect((Warrior.Ability.EAbilityType)RewardTaskSaveGameData.SelectAbility2, RewardTaskSaveGameData.SpecialPowerWeapon, 2);
        MasterClientStartGameTimer();
        waitForCoroutine = false;
    }

    /// <summary>
    /// For example, gameTime 120 and pregameTime 10 give m_countdown 120,
    /// m_preGameAlmostEndedCountdown 121 and m_gameDurationWithPreGame 131, so the timer starts 131
    /// s out. Only the team modes and battle royale add pregame time.
    /// </summary>
    public void SetGameDuration(GameModeManager.GameMode a_mode)
    {
        int gameTime = 0;
        int pregameTime = 0;
        switch (a_mode)
        {
            case GameModeManager.GameMode.TEAM_2V2:
            case GameModeManager.GameMode.TEAM_5V5:
                gameTime = DefaultVariables.Instance.GetInt("GameTime5v5");
                pregameTime = DefaultVariables.Instance.GetInt("PregameTime5v5");
                break;
            case GameModeManager.GameMode.FREE_FOR_ALL:
            case GameModeManager.GameMode.FFA_TUTORIAL:
            case GameModeManager.GameMode.CHALLENGE_BOSS:
                gameTime = Yodo1OnlineManager.GameTotalTimeConfig;
                break;
            case GameModeManager.GameMode.TUTORIAL:
                gameTime = DefaultVariables.Instance.GetInt("GameTimeTutorial");
                pregameTime = 0;
                break;
            case GameModeManager.GameMode.BATTLE_ROYALE:
                // A 1 s game time keeps gameDurationInitialised true. Battle royale gameplay ends
                // on the survivor count, not on gameTimeLeft.
                gameTime = 1;
                pregameTime = DefaultVariables.Instance.GetInt("PregameTimeBR");
                break;
            case GameModeManager.GameMode.INFINITI:
                gameTime = Yodo1OnlineManager.GameTotalTimeInInfinitiMode;
                break;
            case GameModeManager.GameMode.SKILLTRYPLAY:
                gameTime = Yodo1OnlineManager.GameTotalTimeInSkillTryPlayMode;
                break;
        }
        m_gameDuration = gameTime;
        m_countdown = m_gameDuration;
        m_preGameAlmostEndedCountdown = m_countdown + 1f;
        m_gameDurationWithPreGame = m_preGameAlmostEndedCountdown + pregameTime;
    }

    private void MasterClientStartGameTimer()
    {
        // Sets the end time relative to now, then refreshes gameTimeLeft at once so the next reads
        // see a current value.
        RpcSetGameEndTime(Time.realtimeSinceStartup + m_gameDurationWithPreGame);
        if (PregameDisplayUI.instance)
        {
            PregameDisplayUI.instance.SetShown(false);
        }
        RefreshGameTimeLeft();
    }

    private void Update()
    {
        if (waitForCoroutine)
        {
            return;
        }
        // GameEnded sets the end time to 0, which stops the refresh, so gameTimeLeft stays at the
        // 0 that GameEnded wrote.
        if (gameEndTime != 0.0)
        {
            RefreshGameTimeLeft();
        }
        switch (gameState)
        {
            case GameStates.ReadyForFight:
                break;
            case GameStates.PreGame:
                gameState = GameStates.ReadyForFight;
                break;
            case GameStates.PreGameAlmostEnded:
                // Advances when gameTimeLeft reaches m_countdown with a nonzero duration, or at
                // once in tutorial. With game time 120, this happens at 120 s left.
                if ((!((float)gameTimeLeft <= m_countdown) || !gameDurationInitialised) && (!GameModeManager.instance || !GameModeManager.instance.inTutorial))
                {
                    break;
                }
                PreGameHasEnded();
                break;
            case GameStates.GameFight:
                // With game time 120, the timer starts at 131 s. Once gameTimeLeft falls to 121,
                // the pregame is nearly over and bots fill the game, once, because the state then
                // changes.
                if (!((float)gameTimeLeft <= m_preGameAlmostEndedCountdown) || !gameDurationInitialised)
                {
                    break;
                }
                gameState = GameStates.PreGameAlmostEnded;
                BotManager.instance.FillGameWithBots();
                break;
            // Countdown lasts a single frame: the first Update after PreGameHasEnded calls
            // CountdownEnded.
            case GameStates.Countdown:
                CountdownEnded();
                break;
            case GameStates.Gameplay:
            case GameStates.AlmostEndedGameplay:
                {
                    if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
                    {
                        // Counts living controllers but stops at two. The round ends once one or
                        // none remain, and this branch never checks the clock.
                        int alive = 0;
                        for (int i = 0; i < Controller.instances.Count; i++)
                        {
                            if (!Controller.instances[i].isDead)
                            {
                                alive++;
                                if (alive > 1)
                                {
                                    break;
                                }
                            }
                        }
                        if (alive > 1)
                        {
                            break;
                        }
                        GameEnded();
                        break;
                    }
                    else if (GameModeManager.instance.gameMode == GameModeManager.GameMode.TUTORIAL && !tutorialTimerStarted)
                    {
                        break;
                    }
                    // Each warning fires at most once. If several thresholds are already passed,
                    // for example for a late joiner, all of them fire in the same frame.
                    for (int j = 0; j < warningsShown.Length; j++)
                    {
                        if (!warningsShown[j] && gameTimeLeft <= timeWarningTimes[j])
                        {
                            warningsShown[j] = true;
                            HUDManager.instance.teamFeed.ShowTimeRemaining(timeWarningTimes[j]);
                        }
                    }
                    // Switches once, at 3 s or less, to the end-of-round countdown display. The
                    // state check stops the switch from repeating.
                    if (gameTimeLeft <= 3 && gameState == GameStates.Gameplay)
                    {
                        gameState = GameStates.AlmostEndedGameplay;
                        GameTimer.instance.SetDisplayType(GameTimer.DisplayTypes.EORCountdown);
                    }
                    // Skill try-play returns to the menu at time up instead of calling GameEnded,
                    // so gameState is not set to EOR here.
                    if (GameModeManager.instance.inSkillTryPlay)
                    {
                        if (gameTimeLeft > 0)
                        {
                            break;
                        }
                        HUDManager.instance.SkillTryPlayQuitToMenu();
                    }
                    else
                    {
                        // Ends on time up, or on local death when that option is on. Pickup
                        // spawners and blob respawns still run for the rest of this frame.
                        if (gameTimeLeft <= 0 || (Yodo1OnlineManager.PlayerDeadGameOver && PlayerController.localInstance.isDead))
                        {
                            GameEnded();
                        }
                        for (int k = 0; k < PickupSpawner.instances.Count; k++)
                        {
                            PickupSpawner.instances[k].UpdateSpawner();
                        }
                        if (!GameModeManager.instance.inFreeForAll)
                        {
                            break;
                        }
                        NPCSpawner.instance.CheckRespawnBlob();
                    }
                    break;
                }
            default:
                throw new UnityException("Unhandled Game State " + gameState);
            case GameStates.ClientWaitingForTime:
            case GameStates.EOR:
                break;
        }
    }

    /// <summary>
    /// The int cast truncates toward zero, so 2.7 s left reads 2, and anything under 1 s reads 0,
    /// which is when time-based rounds end.
    /// </summary>
    private void RefreshGameTimeLeft()
    {
        timeLeftDouble = gameEndTime - Time.realtimeSinceStartup;
        if (gameTimeWrapsAround)
        {
            timeLeftDouble -= 4294967.295;
        }
        gameTimeLeft = (int)timeLeftDouble;
    }
    private double timeLeftDouble;
    private bool initToturialData;
    private int sendCount;
    private bool endTotorialData;
    private int m_FFAGameCount;
    private const float SYNC_TEAM_SCORE_FREQUENCY = 10f;
    private float sendDailyDataDuration = 5f;

    /// <summary>
    /// Runs only when the free-for-all game count recorded by PreGameHasEnded is 1. It sends once
    /// immediately, then every 5 s, until a send happens with gameTimeLeft at 0.
    /// </summary>
    private void TutorialTimeSend()
    {
        if (!endTotorialData && GameModeManager.instance.gameMode == GameModeManager.GameMode.FREE_FOR_ALL && m_FFAGameCount == 1)
        {
            sendDailyDataDuration -= Time.deltaTime;
            if (!initToturialData)
            {
                initToturialData = true;
                SendDailyData();
            }
            else if (sendDailyDataDuration < 0f)
            {
                sendDailyDataDuration = 5f;
                SendDailyData();
            }
        }
    }

    private void SendDailyData()
    {
        if (gameTimeLeft == 0)
        {
            endTotorialData = true;
        }
        sendCount++;
    }

    /// <summary>
    /// Subtracts the threshold at which the current phase ends. For example, in PreGameAlmostEnded
    /// with 121 s left and m_countdown 120 it shows 1; other states show gameTimeLeft unchanged.
    /// </summary>
    public int GetDisplayTime()
    {
        if (gameState == GameStates.PreGameAlmostEnded)
        {
            return gameTimeLeft - (int)m_countdown;
        }
        if (gameState == GameStates.PreGame)
        {
            return gameTimeLeft - (int)m_preGameAlmostEndedCountdown;
        }
        if (gameState == GameStates.Countdown)
        {
            return gameTimeLeft - (int)m_gameDuration;
        }
        return gameTimeLeft;
    }

    /// <summary>
    /// Seconds of play elapsed. The result is negative while pregame time remains, for example 120
    /// - 125 = -5.
    /// </summary>
    public int GetGameDurationPass()
    {
        return (int)m_gameDuration - gameTimeLeft;
    }

    /// <summary>
    /// Converts the local own/other scores into absolute team 0 and team 1 scores, so a receiver on
    /// either team can map them back.
    /// </summary>
    public void SendAllToNewJoiner()
    {
        if (GameModeManager.instance.teamsEnabled)
        {
            int a_team0Score;
            int a_team1Score;
            if (PlayerController.localInstance.team == 0)
            {
                a_team0Score = HUDScoreboard.instance.ownTeamsScore;
                a_team1Score = HUDScoreboard.instance.otherTeamsScore;
            }
            else
            {
                a_team0Score = HUDScoreboard.instance.otherTeamsScore;
                a_team1Score = HUDScoreboard.instance.ownTeamsScore;
            }
            RpcSetupNewJoinerGameTimeAndTeamScores(gameEndTime, a_team0Score, a_team1Score);
        }
        else
        {
            RpcSetupNewJoinerGameTime(gameEndTime);
        }
    }

    private void RpcSetupNewJoinerGameTime(double a_endTime)
    {
        delayedSetupNewJoinerGameTime = StartCoroutine(DelayedRpcSetupNewJoinerGameTime(a_endTime));
    }

    /// <summary>
    /// Scores apply at once, but the end time waits in the coroutine. Any team other than 0,
    /// including -1 while unassigned, takes the team 1 score as its own.
    /// </summary>
    private void RpcSetupNewJoinerGameTimeAndTeamScores(double a_endTime, int a_team0Score, int a_team1Score)
    {
        delayedSetupNewJoinerGameTime = StartCoroutine(DelayedRpcSetupNewJoinerGameTime(a_endTime));
        if (PlayerController.localInstance.team == 0)
        {
            HUDScoreboard.instance.ownTeamsScore = a_team0Score;
            HUDScoreboard.instance.otherTeamsScore = a_team1Score;
        }
        else
        {
            HUDScoreboard.instance.ownTeamsScore = a_team1Score;
            HUDScoreboard.instance.otherTeamsScore = a_team0Score;
        }
    }

    /// <summary>
    /// Polls each frame until a local player exists and has spawned, and, in team modes, has a
    /// team. The handle is cleared and the call flagged so that RpcSetGameEndTime applies the time
    /// instead of restarting this coroutine.
    /// </summary>
    private IEnumerator DelayedRpcSetupNewJoinerGameTime(double a_endTime)
    {
        while (PlayerController.localInstance == null || !GameModeManager.instance || (GameModeManager.instance.teamsEnabled && PlayerController.localInstance.team == -1) || !PlayerController.localInstance.hasSpawnedFirstPlayer)
        {
            yield return null;
        }
        delayedSetupNewJoinerGameTime = null;
        RpcSetGameEndTime(a_endTime, true);
        RefreshGameTimeLeft();
        // More than m_countdown left means pregame is still running, so only the pregame display
        // is shown. Otherwise the joiner skips to Countdown, and the direct Update call runs
        // CountdownEnded at once unless Update is frozen.
        if (gameTimeLeft > m_countdown)
        {
            PregameDisplayUI.instance.SetShown(true);
            yield break;
        }
        PreGameHasEnded(true);
        Update();
    }

    public void ResyncGameTimeAcrossNetwork()
    {
        RpcSetGameEndTime(gameEndTime);
    }

    /// <summary>
    /// While a joiner setup is still waiting, each new end time restarts the coroutine and is
    /// applied only after its wait conditions hold.
    /// </summary>
    private void RpcSetGameEndTime(double a_endTime, bool a_comingFromCoroutine = false)
    {
        if (delayedSetupNewJoinerGameTime != null && !a_comingFromCoroutine)
        {
            StopCoroutine(delayedSetupNewJoinerGameTime);
            delayedSetupNewJoinerGameTime = StartCoroutine(DelayedRpcSetupNewJoinerGameTime(a_endTime));
            return;
        }
        // End times above 4294967.295 are stored reduced by that amount with gameTimeWrapsAround
        // set. RefreshGameTimeLeft reads that flag.
        gameEndTime = a_endTime;
        if (gameEndTime > 4294967.295)
        {
            gameEndTime -= 4294967.295;
            gameTimeWrapsAround = true;
        }
        else
        {
            gameTimeWrapsAround = false;
        }
    }

    /// <summary>
    /// Sets the end to m_preGameAlmostEndedCountdown from now. The following frames then move
    /// GameFight to PreGameAlmostEnded and then to Countdown.
    /// </summary>
    public void MasterClientSkipToPregameNearlyEnded()
    {
        hasSkippedPastPregame = true;
        RpcSetGameEndTime(Time.realtimeSinceStartup + m_preGameAlmostEndedCountdown);
        ResyncGameTimeAcrossNetwork();
        RpcSyncSkippedPregame();
    }

    private void RpcSyncSkippedPregame()
    {
        hasSkippedPastPregame = true;
    }

    /// <summary>
    /// Sets the end to m_countdown from now, so gameTimeLeft already meets both pregame thresholds,
    /// and a GameFight state reaches Countdown within two frames.
    /// </summary>
    public void MasterClientEndPreGameNow()
    {
        hasSkippedPastPregame = true;
        RpcSetGameEndTime(Time.realtimeSinceStartup + m_countdown);
        ResyncGameTimeAcrossNetwork();
    }

    /// <summary>
    /// Moves to Countdown, spawns the initial XP pips and pickups, and counts the game in the
    /// player profile by mode. A late joiner skips the per-controller pregame resets.
    /// </summary>
    public void PreGameHasEnded(bool a_lateJoinerSkippedPregame = false)
    {
        gameState = GameStates.Countdown;
        NPCSpawner.instance.SpawnInitialXPPips();
        for (int i = 0; i < PickupSpawner.instances.Count; i++)
        {
            PickupSpawner.instances[i].InitialSpawnPickups();
        }
        if (!a_lateJoinerSkippedPregame && PlayerController.localInstance && Controller.instances != null)
        {
            for (int j = 0; j < Controller.instances.Count; j++)
            {
                if (Controller.instances[j].isBot)
                {
                    Controller.instances[j].ResetFromPregameFinishedOwningPlayer();
                }
                Controller.instances[j].ResetFromPregameFinishedAll();
            }
        }        
        AchievementManager.OnGameStarted();
        // Only team 5v5 and boss challenge count as 5v5 games; TEAM_2V2 adds no stat here.
        switch (GameModeManager.instance.gameMode)
        {
            case GameModeManager.GameMode.TEAM_5V5:
            case GameModeManager.GameMode.CHALLENGE_BOSS:
                PlayerProfile.AddStat(PlayerProfileStats.Games5v5, 1);
                for (int i = 0; i < Controller.instances.Count; i++)
                {
                    if (Controller.instances[i].isBot)
                    {
                        if (!Controller.instances[i])
                        {
                            Debug.LogError("Why this is null ???");
                            continue;
                        }
                        bool a_isTeammate = Controller.instances[i].team == PlayerController.localInstance.team && GameModeManager.instance.teamsEnabled;
                        if (GameModeManager.instance.teamsEnabled)
                        {
                            Controller.instances[i].statsBar.SetTeam(a_isTeammate);
                        }
                    }
                }
                break;
            case GameModeManager.GameMode.FREE_FOR_ALL:
                PlayerProfile.AddStat(PlayerProfileStats.GamesFFA, 1);
                m_FFAGameCount = PlayerProfile.GetStatInt(PlayerProfileStats.GamesFFA);
                break;
            case GameModeManager.GameMode.BATTLE_ROYALE:
                PlayerProfile.AddStat(PlayerProfileStats.GamesBR, 1);
                break;
        }
        int statInt = PlayerProfile.GetStatInt(PlayerProfileStats.GamesFFA);
        int statInt2 = PlayerProfile.GetStatInt(PlayerProfileStats.Games5v5);
        if (PregameDisplayUI.instance != null)
        {
            PregameDisplayUI.instance.SetShown(false);
        }
        // Outside team and tutorial modes, all movement and buttons stay locked through the
        // countdown until CountdownEnded unlocks movement and enables the gameplay HUD.
        if (!GameModeManager.instance.teamsEnabled && (GameModeManager.instance == null || !GameModeManager.instance.inTutorial))
        {
            Controller.SetAllPlayersMovementLocked(true);
            HUDManager.instance.SetButtonsEnabled(false);
        }
    }

    /// <summary>
    /// Starts gameplay. In battle royale, every death wall starts from the current realtime clock,
    /// and team modes start a score resync every 10 s.
    /// </summary>
    public void CountdownEnded()
    {
        gameState = GameStates.Gameplay;
        GameTimer.instance.OnCountdownEnded();
        SpawnPosManager.instance.ClearStuff();
        Controller.SetAllPlayersMovementLocked(false);
        HUDManager.instance.SetGameplayElementsEnabled(true, true);
        for (int i = 0; i < PickupSpawner.instances.Count; i++)
        {
            PickupSpawner.instances[i].OnCountdownEnded();
        }
        if (GameModeManager.instance && GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
        {
            StartBattleRoyaleGame(Time.realtimeSinceStartup);
        }
        if (GameModeManager.instance.teamsEnabled)
        {
            StartCoroutine(ResyncTeamScoresOverTime());
        }
    }

    private void StartBattleRoyaleGame(float a_photonTime)
    {
        if (DeathWall.instances != null)
        {
            for (int i = 0; i < DeathWall.instances.Count; i++)
            {
                DeathWall.instances[i].OnGameStarted(a_photonTime);
            }
        }
        if (CircleDeathWall.instance)
        {
            CircleDeathWall.instance.OnGameStarted(a_photonTime);
        }
    }

    /// <summary>
    /// Zeroing gameEndTime stops Update from refreshing the clock. Live abilities, hooks and
    /// fireballs are deactivated, skipping destroyed entries, and team modes push a final score
    /// sync.
    /// </summary>
    public void GameEnded()
    {
        gameEndTime = 0.0;
        gameTimeLeft = 0;
        gameState = GameStates.EOR;
        GameTimer.instance.Disable();
        Controller.DisableAllPlayers();
        PlayerController.localInstance.SetMovementLocked(true);
        HUDManager.instance.ShowGamePreEndedScreen();
        if (VirtualStick.weaponAimInstance)
        {
            VirtualStick.weaponAimInstance.FingerReleased();
        }
        if (VirtualStick.controlInstance)
        {
            VirtualStick.controlInstance.FingerReleased();
        }
        if (SpawnedAbility.instances != null)
        {
            for (int i = 0; i < SpawnedAbility.instances.Count; i++)
            {
                if (SpawnedAbility.instances[i])
                {
                    SpawnedAbility.instances[i].gameObject.SetActive(false);
                }
            }
        }
        if (Hook.instances != null)
        {
            for (int j = 0; j < Hook.instances.Count; j++)
            {
                if (Hook.instances[j])
                {
                    Hook.instances[j].gameObject.SetActive(false);
                }
            }
        }
        if (Fireball.instances != null)
        {
            for (int k = 0; k < Fireball.instances.Count; k++)
            {
                if (Fireball.instances[k])
                {
                    Fireball.instances[k].gameObject.SetActive(false);
                }
            }
        }
        if (GameModeManager.instance.teamsEnabled)
        {
            SyncTeamScores();
        }
    }

    /// <summary>
    /// Receives absolute team 0 and team 1 scores. A player on team 0 takes the team 0 score as its
    /// own, and any other team takes team 1.
    /// </summary>
    public void RpcSyncTeamScores(int a_team0Score, int a_team1Score)
    {
        if (PlayerController.localInstance.team == 0)
        {
            HUDScoreboard.instance.ownTeamsScore = a_team0Score;
            HUDScoreboard.instance.otherTeamsScore = a_team1Score;
        }
        else
        {
            HUDScoreboard.instance.ownTeamsScore = a_team1Score;
            HUDScoreboard.instance.otherTeamsScore = a_team0Score;
        }
    }

    private void SyncTeamScores()
    {
        int a_team0Score;
        int a_team1Score;
        if (PlayerController.localInstance.team == 0)
        {
            a_team0Score = HUDScoreboard.instance.ownTeamsScore;
            a_team1Score = HUDScoreboard.instance.otherTeamsScore;
        }
        else
        {
            a_team0Score = HUDScoreboard.instance.otherTeamsScore;
            a_team1Score = HUDScoreboard.instance.ownTeamsScore;
        }
        RpcSyncTeamScores(a_team0Score, a_team1Score);
    }

    /// <summary>
    /// Checks after each 10 s wait, so syncing stops within 10 s of EOR being set by GameEnded or
    /// QuitToMenu.
    /// </summary>
    private IEnumerator ResyncTeamScoresOverTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(10f);
            if (isGameEnded)
            {
                break;
            }
            SyncTeamScores();
        }
    }

    /// <summary>
    /// Writes gameEndTime directly, and the resync then passes it through RpcSetGameEndTime.
    /// tutorialTimerStarted lets Gameplay go on to the warnings and the time-up check.
    /// </summary>
    public void SetTimerToTutorialStart()
    {
        gameEndTime = Time.realtimeSinceStartup + DefaultVariables.Instance.GetFloat("GameTimeTutorial");
        SetGameDuration(GameModeManager.GameMode.TUTORIAL);
        ResyncGameTimeAcrossNetwork();
        tutorialTimerStarted = true;
    }

    /// <summary>
    /// Sets EOR without GameEnded's cleanup. This also ends the team score resync loop at its next
    /// check.
    /// </summary>
    public void QuitToMenu()
    {
        gameState = GameStates.EOR;
    }

    
}
