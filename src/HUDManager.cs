/*
 * Runs the in-match HUD as a singleton. It shows or hides control hierarchies as the match moves
 * through play, pause, death, respawn, the pre-end and end screens, and quitting to the menu. Each
 * step also switches the audio snapshot. Start sets up tutorial, skill-try and 5v5 elements once
 * by game mode. ChampionArrow, called from outside, uses IsInView and getAngle to pin an
 * off-screen pointer to the screen edge toward a target. SetButtonsEnabled sets buttonsEnabled,
 * which other buttons read before acting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class HUDManager : MonoBehaviour
{
    internal bool paused;

    [Header ("Hierarchy")]
    public Transform renderBehindSpawnContainer;
    public Transform spawnContainer;
    public GameObject playerControlsHierarchy;
    public DeathPopup deathPopup;
    public GameEndedPopup gameEndedPopup;
    public GameObject gameplayButtonsHierarchy;
    [SerializeField] CanvasGroup gameplayButtonsCanvasGroup;
	[SerializeField] GameplayButtonsPanel gameplayButtonsPanel;
    public GameObject attackButtonHierarchy;
    public GameObject buffButtionHierarchy;
    public GameObject ability1ButtonHierarchy;
    public GameObject ability2ButtonHierarchy;
    public GameObject pickupButtonHierarchy;
    public GameObject pauseWindowHeirarchy;
    public Button pauseButton;
    public HostIcon hostIcon;
    [SerializeField] GameTimer gameTimer;
    [SerializeField] GameObject magicBombCountDown;
    [SerializeField] GameObject magicBombLeaderPointer;
    public KillStreakPopup killStreakPopup;
    public TeamFeed teamFeed;
    public DialoguePopup dialoguePopup;
    internal Coroutine delayedShowDeathScreen;
    [SerializeField] Transform PipRiverTip;
    [SerializeField] private GameObject SkillTryPlayButton;

    [Header ("Prefabs")]
    public GameObject statsBarOwnPlayer;
    public GameObject statsBarBot;

    public static HUDManager instance;


    void Awake()
    {
        // A second HUD in the scene throws, so a stale instance shows up right away.
        if(instance != null){ throw new UnityException("Singleton instance already exists"); }
        instance = this;
    }
    public bool isAttack;
    void Start()
    {
        // Start fetches the arrow's RectTransform and hides the arrow before getAngle runs.
        imgRect = ChampionArrowImg.GetComponent<RectTransform>();
        ChampionArrowImg.gameObject.SetActive(false);
        if (SaveGameManager.showTutorial)
            PlayNoviceTutorial();

        if (GameModeManager.instance.inSkillTryPlay)
            SkillTryPlay();

        if (GameModeManager.instance.inTEAM_5V5)
        {
            magicBombCountDown.SetActive(true);
            magicBombLeaderPointer.SetActive(true);
        }
        else
        {
            magicBombCountDown.SetActive(false);
            magicBombLeaderPointer.SetActive(false);
        }
    }

    private void OnEnable()
    {
        playerControlsHierarchy.SetActive(true);
        if (deathPopup != null)
            deathPopup.gameObject.SetActive(false);
        if (gameEndedPopup != null)
            gameEndedPopup.gameObject.SetActive(false);
        gameTimer.gameObject.SetActive(true);
    }

    public void PauseGame(bool a_paused)
    {
        paused = a_paused;
        pauseWindowHeirarchy.SetActive(paused);
        if (paused)
        {
            AudioSnapshotManager.instance.paused.TransitionTo(0.5f);
        }
        else
        {
            AudioSnapshotManager.instance.normal.TransitionTo(0f);
        }
    }

    public void ShowDeathScreen(Controller a_killer)
    {
        // The coroutine is kept so that Respawn can stop a pending death screen.
        delayedShowDeathScreen = StartCoroutine(DelayedShowDeathScreen(a_killer));
    }

    IEnumerator DelayedShowDeathScreen(Controller a_killer)
    {
        // In battle royale the popup shows at once. Other modes wait for the popup's delay.
        if (!GameModeManager.instance.inBattleRoyale)
            yield return new WaitForSeconds(deathPopup.popupDelay);

        // some modes might have game ending before the delay
        if (gameEndedPopup == null || !gameEndedPopup.gameObject.activeSelf)
        {
            // Show death popup
            gameplayButtonsHierarchy.SetActive(false);
            playerControlsHierarchy.SetActive(false);
            // The flag goes back to true here, so buttons that ShowAbilityButton disabled are
            // usable again after death.
            SetButtonsEnabled(true);
            deathPopup.Populate(a_killer);
            deathPopup.gameObject.SetActive(true);
            AudioSnapshotManager.instance.killed.TransitionTo(0.5f);
            ChampionArrowImg.SetActive(false);
        }
    }

    public void SetGameplayElementsEnabled(bool a_enable, bool a_setButtonsToo = true)
    {
        pauseButton.enabled = a_enable;
        playerControlsHierarchy.SetActive(a_enable);
        if (a_setButtonsToo)
            SetButtonsEnabled(a_enable);
        // Disabling gameplay also closes any open pause window.
        if (a_enable == false)
        {
            PauseGame(false);
        }
    }

    public void SetAbilityButtonState(bool _isAttack)
    {
        gameplayButtonsPanel.SetAbilityButtonState(_isAttack);
    }

    internal bool buttonsEnabled = true;

    public void ResetAbilityButtonState()
    {
        gameplayButtonsPanel.ResetAbilityButtonState();
    }

    public void SetButtonsEnabled(bool a_enable)
    {
        // In skill-try play, gameplay buttons are always turned off, whatever the caller asks for.
        if (GameModeManager.instance.inSkillTryPlay)
            a_enable = false;
        buttonsEnabled = a_enable;
        gameplayButtonsCanvasGroup.interactable = a_enable;
        // Disabled buttons stay visible, faded to the alpha set in settings.
        gameplayButtonsCanvasGroup.alpha = a_enable ? 1 : Global.settings.disabledButtonAlpha;

        
    }

    public void ShowGamePreEndedScreen()
    {
        if (!GameModeManager.instance.inTutorial && !GameModeManager.instance.inBattleRoyale)
            gameEndedPopup.SetPlayerData();
        pauseButton.enabled = false;
        deathPopup.gameObject.SetActive(false);
        pauseWindowHeirarchy.SetActive(false);

        // battleRoyaleContinueToGameEnd skips the profile update and the pre-end popup for one
        // call. The flag is then cleared, so the next call runs both.
        if (!GameModeManager.instance.inTutorial && !battleRoyaleContinueToGameEnd)
        {
            PlayerProfile.EndOfGameUpdate(true);
        }

        if (!battleRoyaleContinueToGameEnd)
            GamePreEndedPopup.instance.OnGameEnded();

        if (battleRoyaleContinueToGameEnd)
            battleRoyaleContinueToGameEnd = false;

        AudioSnapshotManager.instance.killed.TransitionTo(0.5f);
    }

    internal bool battleRoyaleContinueToGameEnd = false;

    public void ShowGameEndedScreen()
    {
        // Only battle royale fills player data here. Other non-tutorial modes fill it in
        // ShowGamePreEndedScreen.
        if(GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
            gameEndedPopup.SetPlayerData();
        SetGameplayElementsEnabled(false);
        deathPopup.gameObject.SetActive(false);
        pauseWindowHeirarchy.SetActive(false);
        gameEndedPopup.Populate();
        gameEndedPopup.gameObject.SetActive(true);
        ChampionArrowImg.SetActive(false);
    }

    public void Respawn()
    {
        if (delayedShowDeathScreen != null)
        {
            StopCoroutine(delayedShowDeathScreen);
        }

        playerControlsHierarchy.SetActive(true);
        gameplayButtonsHierarchy.SetActive(true);
        if (deathPopup) deathPopup.gameObject.SetActive(false);
        if (gameEndedPopup) gameEndedPopup.gameObject.SetActive(false);

        RespawnManager.instance.Respawn(PlayerController.localInstance);
        AudioSnapshotManager.instance.normal.TransitionTo(0.1f);
    }
    private bool HudscoreboardCheck()
    {
        // Checks that the local player has a scoreboard entry first, so the indexer is only used
        // on a key that exists. Position 0 means first place.
        return HUDScoreboard.instance.entries.ContainsKey(PlayerController.localInstance.PlayerId) && HUDScoreboard.instance.entries[PlayerController.localInstance.PlayerId].position == 0;
    }

    public void QuitToMenu()
    {
        Time.timeScale = 1;

        AudioSnapshotManager.instance.normal.TransitionTo(0.1f);

        // An active end popup means the match finished. That decides whether the match counts as
        // completed or as an early exit.
        bool wasOver = false;
        if (gameEndedPopup)
            wasOver = gameEndedPopup.gameObject.activeSelf;

        if (!GameModeManager.instance.inTutorial)
        {
            if (wasOver)
            {
                Debug.Log("PlayerController.localInstance.PlayerId: " + PlayerController.localInstance.PlayerId);
                // The match counts as won if, without teams, the player is first on the
                // scoreboard, or, with teams, the own team's score is higher.
                AchievementManager.OnGameComplete(GameModeManager.instance.teamsEnabled == false && HudscoreboardCheck() || 
                    (GameModeManager.instance.teamsEnabled == true && HUDScoreboard.instance.ownTeamsScore > HUDScoreboard.instance.otherTeamsScore));
            }
            else
            {
                PlayerProfile.EndOfGameUpdate(false);
            }
        }

        // The scene load runs on the coroutine manager, so it does not depend on this HUD staying
        // alive; the match's statics are reset and garbage is collected once the load finishes,
        // as the match scene goes.
        CoroutineManager.instance.StartCoroutine(GameModeManager.instance.AsyncLoadScene(0.1f, () => { StaticResetter.ResetStaticReferences(); System.GC.Collect(); }, GameModeManager.instance.gameMode));
        // The timer stops at once, while the scene load happens later.
        gameTimer.enabled = false;
    }
    float offset = 30f;

    public void ShowPipRiverTip()
    {
        this.PipRiverTip.gameObject.SetActive(true);
        Invoke("RemovePipRiverTip",3f);
    }

    void RemovePipRiverTip()
    {
        this.PipRiverTip.gameObject.SetActive(false);
    }

    float getTanByAngle(float angle)
    {
        // This changes degrees to radians before taking the tangent. For example, 45 gives PI/4
        // and a tangent of 1.
        float tanVal = (float)System.Math.Tan(System.Math.PI / (180 / angle));
        return tanVal;
    }

    void getAngle(Vector3 championPosition, Vector3 playerPosition)
    {
        Vector3 to = championPosition;
        Vector3 form = playerPosition;

        float distance = (to - form).magnitude;
        Vector3 dirVector = (to - form) / distance;

        // Atan2(x, z) gives the heading in the ground plane, measured from +Z. It is negated, so
        // positive angles lean left.
        float rotationZ = Mathf.Atan2(dirVector.x, dirVector.z) * Mathf.Rad2Deg;
        float angle = -rotationZ;

        // Each angle band picks the screen edge that the direction leaves through. Example: angle
        // 30 on a 1920x1080 screen gives y 540 and x about 311.8. AX is then 960 - 311.8 = 648.2
        // and AY is 1080, a point on the top edge. The offset of -30 moves it inward to (648.2,
        // 1050).
        if (angle > 0 && angle <= 45)
        {
            y = Screen.height / 2;
            x = y * getTanByAngle(angle);
            AX = (Screen.width / 2) - x;
            AY = Screen.height;

            offsetX = 0;
            offsetY = -offset;
        }
        else if (angle > 45 && angle < 90)
        {
            y = Screen.width / 2;
            x = y * getTanByAngle(90 - angle);
            AY = (Screen.height / 2) + x;
            AX = 0;

            offsetX = offset;
            offsetY = 0;
        }
        else if (angle > 90 && angle < 145)
        {
            y = Screen.width / 2;
            x = y * getTanByAngle(angle - 90);
            AX = 0;
            AY = (Screen.height / 2) - x;

            offsetX = offset;
            offsetY = 0;
        }
        else if (angle > 145 && angle < 180)
        {
            y = Screen.height / 2;
            x = y * getTanByAngle(180 - angle);
            AX = (Screen.width / 2) - x;
            AY = 0;

            offsetX = 0;
            offsetY = offset;
        }
        else if (angle >= -45 && angle < 0)
        {
            angle = -angle;
            y = Screen.height / 2;
            x = y * getTanByAngle(angle);
            AX = (Screen.width / 2) + x;
            AY = Screen.height;

            offsetX = 0;
            offsetY = -offset;
        }
        else if (angle > -90 && angle < -45)
        {
            angle = -angle;
            y = Screen.width / 2;
            x = y * getTanByAngle(90 - angle);
            AY = (Screen.height / 2) + x;
            AX = Screen.width;
            offsetX = -offset;
            offsetY = 0;
        }
        else if (angle > -145 && angle < -90)
        {
            angle = -angle;
            y = Screen.width / 2;
            x = y * getTanByAngle(angle - 90);
            AX = Screen.width;
            AY = (Screen.height / 2) - x;
            offsetX = -offset;
            offsetY = 0;
        }
        else if (angle > -180 && angle < -145)
        {
            angle = -angle;
            y = Screen.height / 2;
            x = y * getTanByAngle(180 - angle);
            AX = (Screen.width / 2) + x;
            AY = 0;

            offsetX = 0;
            offsetY = offset;
        }

        // Points that land off screen are clamped to half the offset inside the edge.
        if (AX < 0)
            AX = offset * 0.5f;
        if (AY < 0)
            AY = offset * 0.5f;
        if (AX > Screen.width)
            AX = Screen.width - offset * 0.5f;
        if (AY > Screen.height)
            AY = Screen.height - offset * 0.5f;

        ScreenPos = new Vector2((float)AX + offsetX, (float)AY + offsetY);
        // The screen point goes through viewport space into canvas coordinates, so the arrow lines
        // up with the UI camera.
        imgRect.transform.localPosition = VirtualStick.ViewportToCanvas(CanvasAccessor.uiCamera.ScreenToViewportPoint(ScreenPos));

        ChampionArrowImg.transform.localRotation = Quaternion.Euler(0, 0, (-rotationZ));
        // The champion image turns opposite to the arrow, so it stays upright.
        ChampionImg.transform.localRotation = Quaternion.Euler(0, 0, rotationZ);
    }


    public bool IsInView(Vector3 worldPos)
    {
        //判断目标是否在相机视线范围之内
        Vector3 camDir = worldPos - Camera.main.transform.position;
        camDir = camDir.normalized;
        Vector3 normalDir = Camera.main.transform.forward;
        normalDir = normalDir.normalized;
        // A positive dot product means the target is in front of the camera. Without that check,
        // points behind the camera can still map into 0..1 viewport space.
        float testVal = Vector3.Dot(normalDir, camDir);
        Vector2 pos = Camera.main.WorldToViewportPoint(worldPos);
        if ((testVal > 0.0f) && (pos.x >= 0.0f && pos.x <= 1.0f && pos.y >= 0.0f && pos.y <= 1.0f))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ChampionArrow(Vector3 championPosition, Vector3 playerPosition)
    {
        // While the death popup is showing, the arrow is neither updated nor hidden.
        if (!deathPopup.gameObject.activeSelf)
        {

            if (IsInView(championPosition))
            {
                ChampionArrowImg.gameObject.SetActive(false);
            }
            else
            {
                ChampionArrowImg.gameObject.SetActive(true);
                getAngle(championPosition, playerPosition);
            }
        }
    }

    public RectTransform ChampionImg;
    double y;
    double x;
    double AX;
    double AY;
    Vector2 ScreenPos;
    Vector2 outVec;
    public Canvas canvas;
    RectTransform imgRect;
    public GameObject ChampionArrowImg;

    float offsetX;
    float offsetY;
    public GameObject statsCount;
    [SerializeField] GameObject emoteButton;

    /// <summary>
    /// Hides the scoreboard, timer, stats, emote button, ping indicator and pause button for a
    /// tutorial.
    /// </summary>
    public void PlayNoviceTutorial()
    {
        HUDScoreboard.instance.gameObject.SetActive(false);
        gameTimer.gameObject.SetActive(false);
        statsCount.SetActive(false);
        emoteButton.SetActive(false);
        NetworkPingIndicator.instance.gameObject.SetActive(false);

        pauseButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the tutorial layout, but shows the skill-try exit button and turns the timer back on.
    /// </summary>
    public void SkillTryPlay()
    {
        PlayNoviceTutorial();
        this.SkillTryPlayButton.SetActive(true);
        gameTimer.gameObject.SetActive(true);
    }

    public void SkillTryPlayQuitToMenu()
    {
        instance.QuitToMenu();
        PhotonGameController.instance.QuitToMenu();
        PlayerProfile.AddStat(PlayerProfileStats.ExitToMenu);
    }

    /// <summary>
    /// Sets the panel to attack or other ability mode, then disables the gameplay buttons.
    /// </summary>
    public void ShowAbilityButton(bool isAttack = true)
    {
        this.SetAbilityButtonState(isAttack);
        SetButtonsEnabled(false);
    }
}
