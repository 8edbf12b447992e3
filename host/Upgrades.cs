/*
 * Wires the upgrades, profile and settings UI into the main canvas at run time.
 * BuildUpgradeScreens fills the Upgrades panel with ability controls and the AbilitySelect screen,
 * then calls BuildRunes and BuildProfile in that order. BuildSettingsScreens builds the settings
 * screen, the account screen and the debug panel. Panels open and close through
 * PanelManager.Instance by way of the Open and Close helpers. The volume and mute controls read
 * the static Mixer when BuildSettingsScreens runs, so they get whatever was assigned by then.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// The upgrades screens (abilities, runes), the profile with season and leaderboard, and the settings with the debug panel.
public static partial class Scenes
{
    // The game's audio mixer asset: made with the Splash scene's MusicManager, shared by the menu's sound buttons.
    internal static AudioMixer Mixer;

    /// <summary>
    /// Open and Close both look up PanelManager.Instance when the button is clicked, not when it is
    /// built, so the manager need only exist by the first click.
    /// </summary>
    static void Open(Button button, PanelID panel) { button.onClick.AddListener(() => PanelManager.Instance.EnableScreen(panel)); }
    static void Close(Button button, PanelID panel) { button.onClick.AddListener(() => PanelManager.Instance.DisableScreen(panel)); }

    /// <summary>
    /// Needs Canvas_Main with a MenuManager whose abilityMenu and its upgradeButton are already
    /// set, and an Upgrades child.
    /// </summary>
    static partial void BuildUpgradeScreens(Transform ui)
    {
        var canvas = ui.Find("Canvas_Main");
        var menuManager = canvas.GetComponent<MenuManager>();
        var upgrades = canvas.Find("Upgrades");

        var screen = upgrades.gameObject.AddComponent<UIUpgradesScreen>();
        var badge = Make.Ui("UpgradeBadge", upgrades);
        screen.Set("warningobj", badge).Set("text", Make.Label("Count", badge.transform, ""))
            .Set("TryskillTips", Make.Label("TrySkillTips", upgrades, "Try a skill!").gameObject).Fill(1);
        // The upgrades screen is stored on the MenuManager.
        menuManager.upgradesScreen = screen;

        // Abilities: the two slots, the change button that opens the list, the upgrade button.
        var abilities = menuManager.abilityMenu;
        // Slot 1 passes true and Slot 2 passes false to SetSettingFirstAbility.
        Make.Button("Slot1Button", abilities.transform, () => abilities.SetSettingFirstAbility(true), "Slot 1");
        Make.Button("Slot2Button", abilities.transform, () => abilities.SetSettingFirstAbility(false), "Slot 2");
        // Change runs ChangeSkillClick first, then opens AbilitySelect, in the order the listeners
        // were added.
        var change = Make.Button("ChangeButton", abilities.transform, screen.ChangeSkillClick, "Change");
        Open(change, PanelID.AbilitySelect);
        // The existing upgrade button gets its listener and an Upgrade label.
        abilities.upgradeButton.onClick.AddListener(abilities.UpgradeAbility);
        Make.Label("Text", abilities.upgradeButton.transform, "Upgrade");

        var select = Screen("AbilitySelect", canvas, PanelID.AbilitySelect, false);
        var selection = select.gameObject.AddComponent<AbilitySelection>();
        var info = Make.Ui("Info", select.transform);
        selection.Set("abilityInfoHierarchy", info).Set("abilityNameText", Make.Label("Name", info.transform, ""))
            .Set("abilityDescriptionText", Make.Label("Description", info.transform, "")).Set("requiredLevelText", Make.Label("RequiredLevel", info.transform, ""))
            .Set("equipButton", Make.Button("EquipButton", info.transform, selection.EquipAbility, "Equip").gameObject)
            .Set("unlockButton", Make.Button("UnlockButton", info.transform, selection.UnlockAbility, "Unlock").gameObject)
            .Set("trialButton", Make.Button("TrialButton", info.transform, selection.TrialAbiliy, "Try").gameObject)
            .Set("listItemPrefab", AbilityListItem()).Fill();
        // Close only disables the AbilitySelect panel; it adds no action of its own.
        Close(Make.Button("CloseButton", select.transform, null, "Close"), PanelID.AbilitySelect);

        BuildRunes(canvas, upgrades, menuManager);
        BuildProfile(canvas);
    }

    static GameObject AbilityListItem()
    {
        using (EngineHost.Assets())
        {
            // List items are drawn at scale 1 when equipped and 0.8 when not.
            var item = Make.Ui<AbilityListItem>("AbilityListItem").Set("equippedScale", 1f).Set("unequippedScale", 0.8f).Fill();
            item.gameObject.AddComponent<Button>().onClick.AddListener(item.DisplayInfo);
            return item.gameObject;
        }
    }

    // Runes: four slots on the upgrades screen; a slot opens the rune list, where the chosen rune is equipped, unequipped or sold.
    static void BuildRunes(Transform canvas, Transform upgrades, MenuManager menuManager)
    {
        // One button per RUNE_EQUIP_SLOTS. Each lambda captures its own slot, so RuneButton0,
        // labelled Rune 1, selects slot 0.
        var runes = Make.Ui<RuneMenu>("Runes", upgrades);
        var buttons = new Button[RuneManager.RUNE_EQUIP_SLOTS];
        for (int i = 0; i < buttons.Length; i++)
        {
            int slot = i;
            buttons[i] = Make.Button("RuneButton" + i, runes.transform, () => runes.SetRuneToSelect(slot), "Rune " + (i + 1));
        }
        // The four arrays match the button count, so index i of each belongs to slot i. Many names
        // their objects Locked0, Locked1 and so on.
        runes.Set("runeButtons", buttons).Set("lockedImages", Many(runes.transform, "Locked", buttons.Length, n => Make.Ui(n, runes.transform)))
            .Set("lockedLevelNumbers", Many(runes.transform, "LockedLevel", buttons.Length, n => Make.Label(n, runes.transform, "")))
            .Set("runeParents", Many(runes.transform, "RuneParent", buttons.Length, n => Make.Ui(n, runes.transform).transform))
            .Set("runeAnimators", Many(runes.transform, "RuneAnimator", buttons.Length, n => Make.Ui<Animator>(n, runes.transform))).Fill();

        var select = Screen("RuneSelect", canvas, PanelID.RuneSelect, false);
        var selection = select.gameObject.AddComponent<RuneSelection>();
        var scroll = Make.Ui<ScrollRect>("Scroll", select.transform);
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(1000f, 200f);
        scroll.vertical = false;
        scroll.content = Make.Ui("Content", scroll.transform).GetComponent<RectTransform>();
        // The RuneSelect object must already carry ShrinkScrollEdgeItems, which is given the new
        // ScrollRect.
        select.GetComponent<ShrinkScrollEdgeItems>().Set("scrollRect", scroll);
        selection.Set("listHierarchy", scroll.content).Set("listItemPrefab", RuneListItem())
            .Set("runeChangeAmountPrefab", Prefabs.Prefab<RuneSkillDescription>("RuneSkillDescription", true).gameObject)
            .Set("equipRuneButton", Make.Button("EquipRuneButton", select.transform, selection.EquipRune, "Equip"))
            .Set("unequipRuneButton", Make.Button("UnequipRuneButton", select.transform, selection.UnequipRune, "Unequip").gameObject)
            .Set("sellRuneButton", Make.Button("SellRuneButton", select.transform, selection.SellSelectedRune, "Sell"))
            .Set("selectedRuneRarityColours", new MaskableGraphic[0]).Set("equippedRuneRarityColours", new MaskableGraphic[0]).Fill();
        // Close runs OnStartDisable before PanelManager disables RuneSelect.
        Close(Make.Button("CloseButton", select.transform, selection.OnStartDisable, "Close"), PanelID.RuneSelect);
        // The rune selection is stored on the MenuManager.
        menuManager.runeSelection = selection;
    }

    /// <summary>
    /// Calls make count times with name plus the index; for example, "Locked" and 4 give Locked0 to
    /// Locked3. A count of 0 gives an empty array.
    /// </summary>
    static T[] Many<T>(Transform parent, string name, int count, System.Func<string, T> make)
    {
        var list = new T[count];
        for (int i = 0; i < count; i++) list[i] = make(name + i);
        return list;
    }

    static GameObject RuneListItem()
    {
        using (EngineHost.Assets())
        {
            var item = Make.Ui<RuneListItem>("RuneListItem");
            var button = item.gameObject.AddComponent<Button>();
            button.onClick.AddListener(item.IconSelected);
            item.gameObject.AddComponent<ScollShrinkItem>();
            // A rune icon is drawn at alpha 1 when filled and 0.5 when empty.
            item.Set("selectButton", button).Set("rarityColours", new MaskableGraphic[0]).Set("filledAlpha", 1f).Set("emptyAlpha", 0.5f).Fill(1);
            return item.gameObject;
        }
    }

    // The profile opens from the main menu's profile badge; from it, the season summary and the leaderboard. The main menu shows the ranked podium.
    static void BuildProfile(Transform canvas)
    {
        // Needs a MainMenu child with a Menu component and a Profile child.
        var main = canvas.Find("MainMenu");
        var podium = Make.Ui("RankedPodium", main);
        main.GetComponent<Menu>().Set("currentPodiumRewardParent", Make.Ui("Podium", podium.transform).transform)
            .Set("currentPodiumRewardNameText", Make.Label("PodiumName", podium.transform, "")).Set("noPodiumRewardHierarchy", Make.Label("NoPodium", podium.transform, "No podium yet").gameObject)
            .Set("hasPodiumRewardHierarchy", Make.Label("HasPodium", podium.transform, "Season podium").gameObject);

        // The profile and the season popup start inactive and are shown and hidden with SetActive,
        // not through PanelManager.
        var profile = Make.Ui<PlayerProfileScreen>("PlayerProfile", canvas, false);
        Make.Ui<OwnPlayerLevelIcon>("RankIcon", profile.transform);
        profile.Set("levelBarSlider", Make.Ui<Slider>("LevelBar", profile.transform)).Fill();
        Make.Button("ProfileButton", main.Find("Profile"), () => profile.gameObject.SetActive(true), "Profile");
        Make.Button("CloseButton", profile.transform, () => profile.gameObject.SetActive(false), "Close");

        var season = Make.Ui<SeasonEndPopup>("SeasonEnd", canvas, false).Fill();
        Make.Button("SeasonButton", profile.transform, () => season.gameObject.SetActive(true), "Season");
        Make.Button("OkButton", season.transform, () => season.gameObject.SetActive(false), "OK");

        var board = Screen("Leaderboard", canvas, PanelID.Leaderboard, false);
        // One size table, shared by the entry prefab and the own entry: placements of 1 character
        // use size 40, and of 3 characters size 30.
        var fonts = new[] { new FontSizePerCharacters { characterNumber = 1, fontSize = 40 }, new FontSizePerCharacters { characterNumber = 3, fontSize = 30 } };
        board.gameObject.AddComponent<LeaderboardScreen>().Set("waitingHierarchy", Make.Label("Waiting", board.transform, "Loading the leaderboard...").gameObject)
            .Set("notYetAvailableHierarchy", Make.Label("NotYetAvailable", board.transform, "Not yet available", false).gameObject)
            .Set("entryPrefab", Prefabs.Prefab<LeaderboardEntry>("LeaderboardEntry", true).Set("placementNumberFontSizes", fonts).gameObject)
            .Set("ownEntry", Make.Ui<LeaderboardEntry>("OwnEntry", board.transform).Set("placementNumberFontSizes", fonts).Fill())
            .Set("detailsPanel", Make.Ui<LeaderboardDetailsEntry>("Details", board.transform, false).Fill()).Fill();
        Open(Make.Button("LeaderboardButton", profile.transform, null, "Leaderboard"), PanelID.Leaderboard);
        Close(Make.Button("CloseButton", board.transform, null, "Close"), PanelID.Leaderboard);
    }

    // Settings: sound, music, haptics, skill effects, language, links; ten music taps open the debug panel when the remote ShowDebug is on.
    static partial void BuildSettingsScreens(Transform ui)
    {
        var canvas = ui.Find("Canvas_Main");
        // The saved-volume object sits on the ui root and shares Mixer with the mute buttons.
        Make.Obj<UseSavedVolume>("SavedVolume", ui).Set("audioMixer", Mixer);
        var settings = Screen("Settings", canvas, PanelID.Settings, false);
        Open(Make.Button("SettingsButton", canvas.Find("OptionButtons"), null, "Settings"), PanelID.Settings);
        Close(Make.Button("CloseButton", settings.transform, null, "Close"), PanelID.Settings);

        // Two passes: sfx true makes the Sound button, which calls MuteSFX; false makes the Music
        // button, which calls MuteMusic.
        foreach (var (name, sfx) in new[] { ("SoundButton", true), ("MusicButton", false) })
        {
            var button = Make.Button(name, settings.transform, null, sfx ? "Sound" : "Music");
            var mute = button.gameObject.AddComponent<MuteAudioButton>();
            mute.audioMixer = Mixer;
            mute.Set("isSFX", sfx).Set("iconImage", button.gameObject.AddComponent<Image>());
            button.onClick.AddListener(sfx ? mute.MuteSFX : mute.MuteMusic);
        }
        // The haptics and skill-effect toggles each get On and Off labels and call their own
        // OnButtonPressed.
        var haptics = Make.Button("HapticsButton", settings.transform, null, "Vibration").gameObject.AddComponent<ToggleHapticFeedbackButton>();
        haptics.Set("enabledHierarchy", Make.Label("On", haptics.transform, "On").gameObject).Set("disabledHierarchy", Make.Label("Off", haptics.transform, "Off").gameObject);
        haptics.GetComponent<Button>().onClick.AddListener(haptics.OnButtonPressed);
        var fx = Make.Button("EffectsButton", settings.transform, null, "Skill effects").gameObject.AddComponent<FxButton>();
        fx.Set("enabledHierarchy", Make.Label("On", fx.transform, "On").gameObject).Set("disabledHierarchy", Make.Label("Off", fx.transform, "Off").gameObject);
        fx.GetComponent<Button>().onClick.AddListener(fx.OnButtonPressed);
        foreach (var (name, chinese) in new[] { ("EnglishButton", false), ("ChineseButton", true) })
        {
            // The Chinese button sets CHS to true, the English one to false.
            var language = Make.Button(name, settings.transform, null, chinese ? "中文" : "English").gameObject.AddComponent<ToggleSelectLanguage>().Set("CHS", chinese).Fill();
            language.GetComponent<Button>().onClick.AddListener(language.OnButtonPressed);
        }
        // One URLOpener holds the four links, and each button below opens one of them.
        var links = settings.gameObject.AddComponent<URLOpener>();
        links.url_privacy = "https://static.publisher-api.example/privacypolicy/en/privacypolicy.html";
        links.url_eula = "https://static.publisher-api.example/eula/en/eula.html";
        links.url_moreNick = "https://static.publisher-api.example/moregames";
        links.url_seeTheMovie = "https://static.publisher-api.example/movie";
        Make.Button("PrivacyButton", settings.transform, links.OpenURL_Privacy, "Privacy policy");
        Make.Button("EulaButton", settings.transform, links.OpenURL_EULA, "Terms of use");
        Make.Button("MoreGamesButton", settings.transform, links.OpenURL_MoreNick, "More games");
        Make.Button("MovieButton", settings.transform, links.OpenURL_SeeTheMovie, "See the movie");

        // The account button (shown to an anonymous login) opens the account form; the Facebook link; the KTPlay community
        // among the option buttons (behind its remote switch).
        var account = Make.Button("AccountButton", settings.transform, null, "Account");
        // ButtonAccount is added alongside the button's Open listener for AccountLogin.
        account.gameObject.AddComponent<ButtonAccount>();
        Open(account, PanelID.AccountLogin);
        var login = Screen("AccountLogin", canvas, PanelID.AccountLogin, false);
        AccountForm(login.transform);
        Close(Make.Button("CloseButton", login.transform, null, "Close"), PanelID.AccountLogin);
        var facebook = Make.Button("FacebookButton", settings.transform, null, "Link Facebook");
        // The Facebook and community buttons get their components and listeners at the same time.
        facebook.onClick.AddListener(facebook.gameObject.AddComponent<ButtonLinkFacebook>().LinkToFacebook);
        var community = Make.Button("KTPlayButton", canvas.Find("OptionButtons"), null, "Community");
        community.onClick.AddListener(community.gameObject.AddComponent<ButtonKTPlay>().ShowKTPlay);

        // The debug panel is a DisableIfFinal flagged as debug.
        var debug = Make.Ui<DisableIfFinal>("DebugPanel", settings.transform);
        debug.isDebug = true;
        var commands = debug.gameObject.AddComponent<DebugMenuButtons>();
        // Each currency button adds a fixed 1000 of its currency.
        Make.Button("AddGemsButton", debug.transform, () => commands.AddGems(1000), "+1000 gems");
        Make.Button("AddCoinsButton", debug.transform, () => commands.AddCoins(1000), "+1000 coins");
        Make.Button("AddPowerGelButton", debug.transform, () => commands.AddPowerBlobs(1000), "+1000 power gel");
        Make.Button("AddChestButton", debug.transform, commands.AddChest, "+1 chest");
        Make.Button("AddLevelButton", debug.transform, commands.AddLevel, "+1 level");
        Make.Button("AddEloButton", debug.transform, commands.AddElo, "Next rank");
        Make.Button("UnlockEquipButton", debug.transform, commands.UnlockEquip, "Unlock equipment");
        Make.Button("PlayOfflineButton", debug.transform, commands.PlayOffline, "Play offline");
        Make.Button("PlayBattleRoyaleButton", debug.transform, commands.PlayBattleRoyale, "Play battle royale");
        Make.Button("PlayBattleRoyaleNoBotsButton", debug.transform, commands.PlayBattleRoyaleNoBots, "Battle royale without bots");
        var skip = Make.Button("SkipPregameButton", debug.transform, null, "Skip pregame");
        skip.onClick.AddListener(skip.gameObject.AddComponent<DebugSkipPregameButton>().SkipPregame);
        var reset = Make.Button("ResetButton", debug.transform, null, "Reset save");
        reset.onClick.AddListener(reset.gameObject.AddComponent<ResetSaveData>().ResetData);
        debug.gameObject.AddComponent<ShowFPS>();
    }
}
