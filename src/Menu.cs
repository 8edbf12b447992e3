/*
 * Drives the main menu. Awake sets up the tutorial-dependent panels and hides the ranked page a
 * frame later, and Start restores interaction after a previous match and refreshes the ranked
 * podium preview. Button handlers start matches, switch game mode pages and open help popups.
 * PlayGame locks the CanvasGroup and stops the menu music, and StopNetworkDiscovery undoes both.
 * The last Menu to wake becomes the static instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using dalratra;
using System;

public class Menu : MonoBehaviour
{
    public enum MenuScrollStates
    {
        MAIN,
        UNRANKED,
        RANKED,
    }

    [Header("Game Mode Help")]
    [SerializeField]
    private Sprite[] helpIcons;

    [Header("Locked Game Modes")]
    [SerializeField]
    private GameObject unlockedRoot5v5;
    [SerializeField]
    private GameObject lockRoot5v5;
    [SerializeField]
    private Text lockLevelText5v5;

    [Header("FTUE")]
    public GameObject force5v5FTUE;
    [SerializeField]
    private int force5v5DialogueIndex;
    public int unlocked5v5DialogueIndex;
    public GameObject switchToEquipFTUE;
    public GameObject firstBattleFTUE;
    // Image to hide once the player has started the first game
    public GameObject firstBattleGlowImage;

    [Header("Game Mode Scroll")]
    [SerializeField]
    private ScrollRectEnsureVisible gameModeScroll;
    [SerializeField]
    private RectTransform[] scrollElementRectTransforms;

    [Header("Ranked Podium")]
    [SerializeField]
    private Transform currentPodiumRewardParent;
    [SerializeField]
    private Text currentPodiumRewardNameText;
    [SerializeField]
    private GameObject noPodiumRewardHierarchy;
    [SerializeField]
    private GameObject hasPodiumRewardHierarchy;

    public static bool playedGameBefore = false;

    CanvasGroup canvasGroup;

    internal int scrollState = (int)MenuScrollStates.MAIN;

    bool displayedPodiumIsTop100;

    internal bool connectionAuto = true;

    public static Menu instance;

    void Awake()
    {
        Input.multiTouchEnabled = false;

        instance = this;

        canvasGroup = GetComponent<CanvasGroup>();

        StartCoroutine(DelayedSetScrollPosition());

        // In this tutorial state OptionButtons is taken out of the main menu's companion panels
        // and hidden while the chest screen opens. DelayedResetMainMenuPanelsToShow adds it back
        // two frames later, so later openings of the main menu include it again.
        if (PlayerProfile.GetIsInTutorialState(PlayerProfile.TutorialStates.HasPlayedTutorialButNotClaimedChest))
        {
            Panel panel = PanelManager.Instance.panels[(int)PanelID.MainMenu];
            var list = new System.Collections.Generic.List<PanelID>(panel.otherPanelsToShow);
            if (list.Contains(PanelID.OptionButtons))
            {
                list.Remove(PanelID.OptionButtons);
                panel.otherPanelsToShow = list.ToArray();
                StartCoroutine(DelayedResetMainMenuPanelsToShow());
            }

            PanelManager.Instance.EnableScreenInstant(PanelID.Chest);
            PanelManager.Instance.DisableScreenInstant(PanelID.OptionButtons);

            StartCoroutine(DelayedEnableCurrency());
        }
        else
        {
            StartCoroutine(DelayedEnableCurrencyAndProfile());
        }
    }

    void OnEnable()
    {
        StartCoroutine(DelayedShow5v5FTUE());
    }

    void Start()
    {
        if (playedGameBefore)
        {
            StopNetworkDiscovery();
        }

        UpdateRankedPodiumPreview();
    }

    public IEnumerator DelayedShow5v5FTUE()
    {
        yield return null;
    }

    IEnumerator DelayedResetMainMenuPanelsToShow()
    {
        yield return null;
        yield return null;
        Panel mainMenuPanel = PanelManager.Instance.panels[(int)PanelID.MainMenu];
        var list = new System.Collections.Generic.List<PanelID>(mainMenuPanel.otherPanelsToShow);
        // The entry is added without a check, because Awake only starts this coroutine after
        // removing it.
        list.Add(PanelID.OptionButtons);
        mainMenuPanel.otherPanelsToShow = list.ToArray();
    }

    IEnumerator DelayedSetScrollPosition()
    {
        yield return null;
        // Uses the enum index 2 to hide the ranked page after one frame.
        if (scrollElementRectTransforms.Length > 0 && scrollElementRectTransforms[(int)MenuScrollStates.RANKED])
        {
            scrollElementRectTransforms[(int)MenuScrollStates.RANKED].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Both Awake paths wait two frames before enabling Currency; only this path also enables
    /// OptionButtons.
    /// </summary>
    IEnumerator DelayedEnableCurrencyAndProfile()
    {
        yield return null;
        yield return null;
        PanelManager.Instance.EnableScreen(PanelID.Currency);
        PanelManager.Instance.EnableScreen(PanelID.OptionButtons);
    }

    IEnumerator DelayedEnableCurrency()
    {
        yield return null;
        yield return null;
        PanelManager.Instance.EnableScreen(PanelID.Currency);
    }

    public void OnUpdateName(string _name)
    {
        PlayfabPrefs.SetString("name", _name);
        if (ProfileNameUI.instance != null)
        {
            ProfileNameUI.instance.nameText.text = _name;
        }
    }

    public void PlayGame(GameModeManager.GameMode gameMode, bool ranked, bool forceNoBots = false)
    {

        // Hides the first-battle prompts, stops the menu music and blocks input until
        // StopNetworkDiscovery re-enables the CanvasGroup.
        firstBattleFTUE.SetActive(false);
        if (firstBattleGlowImage)
        {
            firstBattleGlowImage.SetActive(false);
        }
        MusicManager.instance.StopMainMenu();
        canvasGroup.interactable = false;
        force5v5FTUE.SetActive(false);
        // OFFLINE_BOTS starts a local game; every other mode goes to matchmaking with the ranked
        // and forceNoBots flags.
        if (gameMode == GameModeManager.GameMode.OFFLINE_BOTS)
        {
            PhotonNetworkManager.instance.StartSinglePlayerGame();
        }
        else
        {
            PhotonNetworkManager.instance.StartOrFindGame(gameMode, ranked, forceNoBots);
        }
    }

    public void PlayTutorial()
    {
        PhotonNetworkManager.instance.StartTutorialGame(false, false);
    }

    public void JoinFriendsRoom()
    {
        PlayGame(GameModeManager.GameMode.TEAM_5V5, false);
    }

    public void StopNetworkDiscovery()
    {
        if (canvasGroup)
        {
            canvasGroup.interactable = true;
        }
        MusicManager.instance.MusicMainMenu();
    }

    #region Scrolling logic
    public void ScrollGameModePanel(int scrollIndex)
    {
        StartCoroutine(DelayedScrollGameModePanel(scrollIndex));
    }

    /// <summary>
    /// The body before the only yield runs inside StartCoroutine, so the change applies on the call
    /// itself. Page 0 (MAIN) is never touched. For a higher index, every page from 1 up is hidden
    /// except the chosen one: 2 (RANKED) hides page 1 and shows page 2, while 0 only updates
    /// scrollState.
    /// </summary>
    IEnumerator DelayedScrollGameModePanel(int scrollIndex)
    {
        // Only hide if we are changing scroll positions
        if (scrollIndex > (int)MenuScrollStates.MAIN)
        {
            for (int i = 1; i < scrollElementRectTransforms.Length; i++)
            {
                scrollElementRectTransforms[i].gameObject.SetActive(i == scrollIndex);
            }
        }
        scrollState = scrollIndex;
        yield return null;
    }
    #endregion
    public void ShowGameModeHelp(int index)
    {
        GameModeHelpPopupsStats.GameModeHelpPopupsStat stat = GameModeHelpPopupsStats.Instance.stats[index];

        PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(
            stat.title,
            null,
            stat.description,
            string.Empty,
            PopupWindowContainer.PopupIDs.LongSingleOption
        );

        MenuManager.instance.popupController.PopupOrQueue(popupInfo);
    }

    public void UpdateRankedPodiumPreview()
    {
        if (!PlayfabManager.instance)
        {
            return;
        }
        if (currentPodiumRewardParent)
        {
            Helpers.RemoveAllChildren(currentPodiumRewardParent);
        }

        // The tier comes from Elo and the number of ranked games played; null means no podium.
        int? rewardTier = LevelIconStats.Instance.GetLevelIconStatsForElo(PlayerProfile.GetElo(), PlayerProfile.GetStatInt(PlayerProfileStats.GamesRankedCompleted, 0)).rewardTier;
        // A leaderboard place below playersToGiveLeaderPodiumTo replaces it with the season's last
        // tier. For example, place 5 with a limit of 100 and 4 tiers gives tier 3.
        if (PlayfabManager.instance.leaderboardPosition != null && PlayfabManager.instance.leaderboardPosition < PlayfabManager.instance.playersToGiveLeaderPodiumTo
            && PlayerProfile.GetIsRanked())
        {
            rewardTier = SeasonRewardsStats.Instance.GetStatForSeason(PlayfabManager.instance.Season).rewardTiers.Length - 1;
        }

        // A negative non-null tier still sets this flag, while SpawnPodiumAtRewardTier spawns
        // nothing for it.
        bool requirementsForPodiumOK = false;
        if (rewardTier != null)
        {
            SpawnPodiumAtRewardTier((int)rewardTier);

            requirementsForPodiumOK = true;
        }
        // If there is a requirement to get a podium and we are not ranked, show the don't have screen
        if (noPodiumRewardHierarchy && hasPodiumRewardHierarchy)
        {
            noPodiumRewardHierarchy.SetActive(!requirementsForPodiumOK);
            hasPodiumRewardHierarchy.SetActive(requirementsForPodiumOK);
        }
    }

    void SpawnPodiumAtRewardTier(int _rewardTier)
    {
        if (_rewardTier >= 0)
        {
            // Maps the tier to an item id, the id to an index in Global.settings.podiums, and
            // shows the translated "_DISPLAYNAME" term for that shop item.
            Helpers.RemoveAllChildren(currentPodiumRewardParent);
            string podiumItemId = SeasonRewardsStats.Instance.GetStatForSeason(PlayfabManager.instance.Season).rewardTiers[(int)_rewardTier];
            int index = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.PODIUM, podiumItemId);
            Instantiate(Global.settings.podiums[index].prefab, currentPodiumRewardParent);
            currentPodiumRewardNameText.text = GUIUtils.GetTermTranslation(ShopItems.Instance.GetShopItemInfo(podiumItemId).itemID + "_DISPLAYNAME");
        }
    }
}
