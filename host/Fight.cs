using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// "Game Scene Fight": the menu over the arena; the match (and the tutorial) run in it with a map loaded by GameModeManager.
public static partial class Scenes
{
    static void BuildFight()
    {
        var rig = Make.Obj<CameraLerp>("CameraRig");
        var camera = Make.Obj<Camera>("Main Camera", rig.transform);
        rig.Set("childCameras", new[] { camera }).Fill();
        camera.gameObject.AddComponent<CameraShake>().Set("cameraTransform", camera.transform).Fill();
        var game = Make.Obj<PhotonGameController>("GameController");
        BuildSpawnZones(game.gameObject.AddComponent<SpawnPosManager>());
        game.gameObject.AddComponent<RespawnManager>();
        game.gameObject.AddComponent<BotManager>().Set("botController", Prefabs.BotController);
        game.gameObject.AddComponent<NPCAnimationManager>();
        game.gameObject.AddComponent<SmallBlobPool>();
        var npcs = game.gameObject.AddComponent<NPCSpawner>();
        npcs.npcPrefab = Prefabs.Npc;
        npcs.spawnFromPlayerNpcPip = Prefabs.NpcPip;
        npcs.spawnFromPlayerStatPip = Prefabs.StatPip;
        npcs.Fill();

        var ui = Make.Ui("UIContainer");
        ui.AddComponent<PanelManager>();
        var hud = BuildHud(ui.transform);
        Make.Canvas("Canvas_AlwaysInFront", ui.transform);
        BuildMenu(ui.transform, hud);
        BuildRoundScreens(ui.transform);
        BuildShopScreens(ui.transform);
        BuildRewardScreens(ui.transform);
        BuildProgressScreens(ui.transform);
        BuildUpgradeScreens(ui.transform);
        BuildSettingsScreens(ui.transform);
        // The menu's screens are padded in from the edges of a notched or tall screen.
        foreach (var screen in ui.transform.Find("Canvas_Main").GetComponent<ScreenScroller>().scrollPanelList) screen.gameObject.AddComponent<UIPadding>();
        Make.Obj<DebugConsole>("DebugConsole");
        Make.Obj<EventSystem>("EventSystem");
    }

    // The menu's other screens, each built in its own file (Round.cs, Shop.cs, Rewards.cs, Progress.cs, Upgrades.cs) under the UI root.
    static partial void BuildRoundScreens(Transform ui);
    static partial void BuildShopScreens(Transform ui);
    static partial void BuildRewardScreens(Transform ui);
    static partial void BuildProgressScreens(Transform ui);
    static partial void BuildUpgradeScreens(Transform ui);
    static partial void BuildSettingsScreens(Transform ui);

    static Panel Screen(string name, Transform parent, PanelID id, bool active = true, params PanelID[] companions)
    {
        var panel = Make.Ui<Panel>(name, parent, active);
        panel.id = id;
        panel.otherPanelsToShow = companions;
        return panel;
    }

    static void BuildMenu(Transform ui, GameObject hud)
    {
        var canvas = Make.Canvas("Canvas_Main", ui);
        var menuManager = canvas.AddComponent<MenuManager>();
        canvas.AddComponent<DisableObjectWhenEnabled>().Set("objectsToDisable", new[] { hud });
        var tasks = canvas.AddComponent<ActivityTaskManager>();
        tasks.Set("activityTaskDesciptions", new List<ActivityTaskManager.ActivityTaskDesciption>
        {
            new ActivityTaskManager.ActivityTaskDesciption { type = ActivityTaskManager.AcitivityType.LonelyDog_1, mode = GameModeManager.GameMode.FREE_FOR_ALL, title = "LONELYDOG_1", des = "LONELYDOG_1_DES", onprogressTask = "LONELYDOG_PROGRESS", requirementValue = 5,
                reward = new ActivityTaskManager.ActivityTaskReward { rewardType = ChestItemTypes.Equipment, rewardValue = "Pack_Hero" } },
            new ActivityTaskManager.ActivityTaskDesciption { type = ActivityTaskManager.AcitivityType.LonelyDog_2, mode = GameModeManager.GameMode.FREE_FOR_ALL, title = "LONELYDOG_2", des = "LONELYDOG_2_DES", onprogressTask = "LONELYDOG_PROGRESS", requirementValue = 10,
                reward = new ActivityTaskManager.ActivityTaskReward { rewardType = ChestItemTypes.Equipment, rewardValue = "Pack_LonelyDog" } },
        });
        var scroller = canvas.AddComponent<ScreenScroller>();

        var chest = Screen("Chest", canvas.transform, PanelID.Chest);
        Make.Label("Title", chest.transform, "Chests");
        var main = Screen("MainMenu", canvas.transform, PanelID.MainMenu, true, PanelID.Currency, PanelID.OptionButtons);
        main.gameObject.AddComponent<CanvasGroup>();
        var menu = main.gameObject.AddComponent<Menu>();
        var upgrades = Screen("Upgrades", canvas.transform, PanelID.Upgrades);
        Make.Label("Title", upgrades.transform, "Upgrades");
        menuManager.abilityMenu = Make.Ui<SelectionMenuAbility>("Abilities", upgrades.transform).Fill();
        scroller.scrollPanelList = new List<Panel> { chest, main, upgrades };
        scroller.Set("startPanel", PanelID.MainMenu);

        var play = Make.Button("PlayButton", main.transform, null, "Play");
        var playCtrl = play.gameObject.AddComponent<PlayButtonCtrl>();
        play.onClick.AddListener(playCtrl.Click_PlayGame);
        playCtrl.Fill();
        var profile = Make.Ui("Profile", main.transform);
        Make.Ui<OwnPlayerLevelIcon>("LevelIcon", profile.transform);
        Make.Ui("Name", profile.transform).AddComponent<ProfileNameUI>();
        var upgradeBadge = Make.Ui("UpgradeBadge", main.transform);
        var activity = Make.Ui<ActivityTaskButton>("ActivityTaskButton", main.transform).Fill();
        menuManager.activityTaskButton = activity;
        menuManager.obj = upgradeBadge;
        menuManager.txt = Make.Label("Count", upgradeBadge.transform, "");
        menuManager.dailyWarning = Make.Label("DailyRewardBadge", main.transform, "!").gameObject;
        menuManager.TryskillTips = Make.Label("TrySkillTips", main.transform, "Try a skill").gameObject;
        menuManager.Btn_Subscription = Make.Button("SubscriptionButton", main.transform, menuManager.RewardChest, "Subscribe").gameObject;
        menuManager.PropertyUI = Make.Ui<PropertyUI>("Property", main.transform).Fill().gameObject;
        menu.firstBattleFTUE = Make.Label("FirstBattleFTUE", main.transform, "Tap Play to fight!").gameObject;
        menu.force5v5FTUE = Make.Ui("Force5v5FTUE", main.transform, false);
        menu.switchToEquipFTUE = Make.Ui("SwitchToEquipFTUE", main.transform, false);
        menu.Set("scrollElementRectTransforms", new RectTransform[0]).Set("helpIcons", new Sprite[0]);

        var bar = Make.Ui<UICurrencyController>("CurrencyBar", canvas.transform);
        var currency = Screen("Currency", bar.transform, PanelID.Currency, false);
        bar.Set("moveObjects", new[] { currency.gameObject }).Fill();
        Make.Label("Coins", currency.transform, "").gameObject.AddComponent<HUDInvCoins>();
        Make.Label("Gems", currency.transform, "").gameObject.AddComponent<HUDInvGems>();
        Make.Label("PowerGel", currency.transform, "").gameObject.AddComponent<HUDInvPowerBlobs>();
        var options = Screen("OptionButtons", canvas.transform, PanelID.OptionButtons, false);
        var notes = Make.Button("ReleaseNotesButton", options.transform, null, "News");
        notes.onClick.AddListener(notes.gameObject.AddComponent<ReleaseNotesButton>().ShowReleaseNotes);

        var nav = Make.Ui<UIMainNav>("Nav", canvas.transform);
        var buttons = new List<UIMainNavButton>();
        foreach (var (name, id, label) in new[] { ("ChestButton", PanelID.Chest, "Chests"), ("MainMenuButton", PanelID.MainMenu, "Battle"), ("UpgradesButton", PanelID.Upgrades, "Upgrades") })
            buttons.Add(NavButton(name, nav.transform, id, label));
        nav.mainNavButtons = buttons.ToArray();
        nav.Fill();
        nav.gameObject.AddComponent<NavButtonNotifications>().Fill();
        menuManager.fullScreenBlocker = Make.Ui("FullScreenBlocker", canvas.transform, false);

        var searching = Screen("SearchingForGame", canvas.transform, PanelID.SearchingForGame, false);
        menuManager.searchForGameScreen = searching.gameObject.AddComponent<SearchForGameScreen>().Fill();
        Make.Label("Message", searching.transform, "Searching for a game...");

        var releaseNotes = Screen("ReleaseNotes", canvas.transform, PanelID.ReleaseNotes, false);
        var handler = releaseNotes.gameObject.AddComponent<ReleaseNotesHandler>();
        menuManager.releaseNotesHandler = handler;
        Make.Label("Notes", releaseNotes.transform, "").gameObject.AddComponent<PopulateTextFromFile>();
        var close = releaseNotes.gameObject.AddComponent<PanelNotifier>();
        close.transitions = new[] { new PanelNotifier.PanelTransition { panel = PanelID.ReleaseNotes, transition = "Off" } };
        var closeButton = Make.Button("CloseButton", releaseNotes.transform, handler.SetReleaseNotesShown, "OK");
        closeButton.onClick.AddListener(close.TransitionAll);

        var nick = Screen("SetNickName", canvas.transform, PanelID.SetNickName, false);
        var setNick = nick.gameObject.AddComponent<SetNickName>();
        Make.Label("Prompt", nick.transform, "Choose your name");
        var field = Make.Input("NameField", nick.transform, out var typed);
        setNick.Set("inputField", field).Set("PlayerNameTxt", typed).Set("showName", Make.Label("ShownName", nick.transform, ""));
        Make.Button("OkButton", nick.transform, setNick.NameSubmitted, "OK");

        menuManager.popupController = Popups(ui.Find("Canvas_AlwaysInFront"), PopupWindowContainer.PopupIDs.Default, PopupWindowContainer.PopupIDs.SingleOption,
            PopupWindowContainer.PopupIDs.LongSingleOption, PopupWindowContainer.PopupIDs.SingleOptionGreenButton, PopupWindowContainer.PopupIDs.SingleOptionWithBuyPFX);
        menuManager.playerPreviews = new SpawnObjectOnCreate[0];
        menuManager.playerPodiumPreviews = new Transform[0];
        menuManager.scrollNav = Make.Ui<MainMenuScrollNav>("ScrollNav", canvas.transform);
        menuManager.scrollNav.notiIconUpgrades = Make.Ui<NotiIconWithChildren>("UpgradesBadge", menuManager.scrollNav.transform).Set("iconId", NotiIcon.ParentIcons.MainMenu_Upgrades).Fill();
        menuManager.scrollNav.notiIconLoadout = Make.Ui<NotiIconWithChildren>("LoadoutBadge", menuManager.scrollNav.transform).Set("iconId", NotiIcon.ParentIcons.MainMenu_Loadout).Fill();
        menuManager.Fill();
    }

    static GameObject BuildHud(Transform ui)
    {
        Make.Obj<Camera>("UICamera", ui).gameObject.AddComponent<UICamera>();
        Screen("Pregame", ui, PanelID.Pregame, false);
        Screen("Reconnecting", ui, PanelID.Reconnecting, false);
        var canvas = Make.Canvas("Canvas_HUD", ui);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920f, 1080f);
        canvas.AddComponent<CanvasAccessor>();
        canvas.AddComponent<Panel>().id = PanelID.HUD;
        var hud = canvas.AddComponent<HUDManager>();
        hud.canvas = canvas.GetComponent<Canvas>();
        hud.playerControlsHierarchy = Make.Ui("PlayerControls", canvas.transform);
        Stick("MoveStick", hud.playerControlsHierarchy.transform, VirtualStick.StickTypes.PlayerControl);
        var buttons = Make.Ui<GameplayButtonsPanel>("GameplayButtons", canvas.transform);
        hud.gameplayButtonsHierarchy = buttons.gameObject;
        hud.Set("gameplayButtonsCanvasGroup", buttons.gameObject.AddComponent<CanvasGroup>()).Set("gameplayButtonsPanel", buttons);
        hud.attackButtonHierarchy = Make.Ui<AttackButton>("AttackButton", buttons.transform).Fill().gameObject;
        hud.ability1ButtonHierarchy = AbilityButton("Ability1Button", buttons.transform, 1);
        hud.ability2ButtonHierarchy = AbilityButton("Ability2Button", buttons.transform, 2);
        hud.pickupButtonHierarchy = Make.Ui<PickupButton>("PickupButton", buttons.transform).Fill().gameObject;
        Make.Ui<BlockButton>("BlockButton", buttons.transform).Fill();
        hud.buffButtionHierarchy = Make.Ui<VideoBuffButton>("BuffButton", buttons.transform).Fill().gameObject;
        Stick("AimStick", buttons.transform, VirtualStick.StickTypes.WeaponAim);
        Stick("AbilityStick", buttons.transform, VirtualStick.StickTypes.AbilityOrPickupAim);
        Make.Ui<CancelStickAimButton>("CancelAimButton", buttons.transform);
        buttons.Set("m_abilityButton1", hud.ability1ButtonHierarchy.AddComponent<CanvasGroup>()).Set("m_abilityButton2", hud.ability2ButtonHierarchy.AddComponent<CanvasGroup>())
            .Set("m_attackButton", hud.attackButtonHierarchy.AddComponent<CanvasGroup>()).Set("m_PeckUpButton", hud.pickupButtonHierarchy.AddComponent<CanvasGroup>()).Fill();
        hud.pauseButton = Make.Button("PauseButton", canvas.transform, () => hud.PauseGame(true), "||");
        hud.pauseWindowHeirarchy = Make.Ui("PauseWindow", canvas.transform, false);
        var pause = hud.pauseWindowHeirarchy.AddComponent<HUDManagerWrapper>();
        Make.Button("ResumeButton", hud.pauseWindowHeirarchy.transform, () => pause.PauseGame(false), "Resume");
        Make.Button("QuitButton", hud.pauseWindowHeirarchy.transform, pause.QuitToMenu, "Quit");
        hud.deathPopup = Make.Ui<DeathPopup>("DeathPopup", canvas.transform, false).Fill();
        hud.deathPopup.Set("objectsToDisableOnTimerComplete", new[] { Field<Text>(hud.deathPopup, "respawnTimer").gameObject });
        hud.deathPopup.GetComponentsInChildren<Button>(true)[0].onClick.AddListener(hud.deathPopup.Respawn);
        var emotes = Make.Button("EmoteMenuButton", canvas.transform, null, "Emote").gameObject.AddComponent<EmoteMenuButton>();
        emotes.GetComponent<Button>().onClick.AddListener(emotes.ToggleEmoteButtons);
        var emoteButtons = new EmoteButton[4];
        for (int i = 0; i < emoteButtons.Length; i++)
        {
            var button = Make.Button("Emote" + i, emotes.transform);
            emoteButtons[i] = button.gameObject.AddComponent<EmoteButton>().Set("emote", (byte)i);
            button.onClick.AddListener(emoteButtons[i].PlayEmote);
        }
        emotes.Set("emoteButtons", emoteButtons).Set("timeBeforeAutoClosingMenu", 3f);
        hud.Set("emoteButton", emotes.gameObject);
        hud.Set("SkillTryPlayButton", Make.Button("SkillTryPlayButton", canvas.transform, hud.SkillTryPlayQuitToMenu, "Back", false).gameObject);
        Make.Ui<HUDScoreboard>("Scoreboard", canvas.transform).Set("entryPrefab", Prefabs.Prefab<HUDScoreboardEntry>("ScoreboardEntry", true).gameObject).Fill();
        Make.Ui<NetworkPingIndicator>("Ping", canvas.transform).Fill();
        Make.Ui<GamePreEndedPopup>("GamePreEnded", canvas.transform).Fill();
        Make.Ui<MedalsUI>("Medals", canvas.transform).Fill();
        hud.killStreakPopup = Make.Ui<KillStreakPopup>("KillStreak", canvas.transform).Set("entryPrefab", KilledEntry()).Fill();
        var texts = Make.Ui<EventTextManager>("EventText", canvas.transform);
        foreach (var field in new[] { "damageText", "damageAbilityText", "levelUpText", "scoreLossText", "blockText" }) texts.Set(field, Prefabs.Prefab<Text>(field, true).gameObject);
        texts.Fill();
        texts.damageDisplayDuration = texts.damageAbilityDisplayDuration = texts.levelUpDisplayDuration = texts.blockDisplayDuration = 1f;
        hud.Set("magicBombCountDown", Make.Ui<RefreshMagicBombCountdown>("MagicBombCountDown", canvas.transform).Fill().gameObject);
        hud.statsBarOwnPlayer = Prefabs.StatsBar;
        hud.statsBarBot = Prefabs.StatsBar;
        hud.Fill(1);
        BuildTutorial(canvas.transform);
        return canvas;
    }

    static GameObject KilledEntry()
    {
        using (EngineHost.Assets())
        {
            var entry = Make.Ui<YouKilledEntry>("YouKilledEntry");
            entry.name = Make.Label("Name", entry.transform, "");
            return entry.gameObject;
        }
    }

    static void Stick(string name, Transform parent, VirtualStick.StickTypes type)
    {
        Make.Ui<VirtualStick>(name, parent).Set("stickType", type).Fill();
    }

    static GameObject AbilityButton(string name, Transform parent, int slot)
    {
        var button = Make.Button(name, parent);
        button.gameObject.AddComponent<AbilityButton>().Set("abilityNum", slot).Set("button", button).Fill();
        return button.gameObject;
    }

    // The novice tutorial's steps, in the order they run, with the tips box and the skip button.
    static void BuildTutorial(Transform hud)
    {
        var tutorial = Make.Ui<TutorialManager>("Tutorial", hud);
        tutorial.SkipButton = Make.Button("SkipButton", tutorial.transform, tutorial.SkipTutorial, "Skip").gameObject;
        tutorial.tips = Make.Ui<TutorialTips>("Tips", tutorial.transform).Fill();
        var point = Prefabs.TutorialPoint;
        Step<TutorialStep_MoveToPoint>("MoveToPoint", tutorial.transform, TutorialStep.HUDElementsToEnable.NoChange)
            .Set("pointArtPrefab", point).Set("pointPosition", new Vector3(0f, 0f, -10f)).Set("pointRadius", 1.5f).Set("artScaleMultiplier", 1f);
        Step<TutorialStep_CollectNpcPip>("CollectNpcPip", tutorial.transform, TutorialStep.HUDElementsToEnable.CollectPip).Set("BlobPrefab", Prefabs.MapBlob);
        Step<TutorialStep_MoveToPoint>("MoveToPoint2", tutorial.transform, TutorialStep.HUDElementsToEnable.NoChange)
            .Set("pointArtPrefab", point).Set("pointPosition", new Vector3(-8f, 0f, 1f)).Set("pointRadius", 1.5f).Set("artScaleMultiplier", 1f);
        Step<TutorialStep_KillBotWithAttack>("KillBotWithAttack", tutorial.transform, TutorialStep.HUDElementsToEnable.AttackButton).Set("botName", "Dummy");
        Step<TutorialStep_MoveToPoint>("KillEnemy", tutorial.transform, TutorialStep.HUDElementsToEnable.KillEnemy)
            .Set("pointArtPrefab", point).Set("pointPosition", new Vector3(6f, 0f, 0f)).Set("pointRadius", 1.5f).Set("artScaleMultiplier", 1f);
        Step<TutorialStep_BotWithFireball>("BotWithFireball", tutorial.transform, TutorialStep.HUDElementsToEnable.BotWithFireball);
        Step<TutorialStep_HiddenBotWithDash>("HiddenBotWithDash", tutorial.transform, TutorialStep.HUDElementsToEnable.HiddenBotWithDash)
            .Set("pointArtPrefab", point).Set("pointPosition", new Vector3(8f, 0f, 4f)).Set("pointRadius", 2f).Set("artScaleMultiplier", 1f);
        Step<TutorialStep_PlayerUseFireBall>("PlayerUseFireBall", tutorial.transform, TutorialStep.HUDElementsToEnable.PlayerUseFireBall);
        Step<TutorialStep_FinishTutorial>("FinishTutorial", tutorial.transform, TutorialStep.HUDElementsToEnable.FinishTutorial)
            .Set("pointArtPrefab", point).Set("pointPosition", new Vector3(0f, 0f, 0f)).Set("pointRadius", 1.5f).Set("artScaleMultiplier", 1f);
        Step<TutorialStep_Gameplay>("Gameplay", tutorial.transform, TutorialStep.HUDElementsToEnable.Gameplay);
    }

    static T Step<T>(string name, Transform parent, TutorialStep.HUDElementsToEnable hud) where T : TutorialStep
    {
        var step = Make.Ui<T>(name, parent, false);
        step.Set("hudElementToEnable", hud).Set("onCompleteAnalyticsEventName", "Tutorial" + name);
        return step;
    }
}
