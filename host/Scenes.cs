using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Builds each scene the code loads by name: only the objects, components and inspector values the game's code looks up; art is left blank.
public static partial class Scenes
{
    public const string Privacy = "Privacy", Splash = "Splash", Fight = "Game Scene Fight";
    // The match rooms PhotonNetworkManager loads by mode (room2v2, room5v5, roomFFA, roomBattleRoyale, roomTutorial, roomFFATutorial).
    public const string Room2v2 = "Arena 2v2", Room5v5 = "Arena 5v5", RoomFFA = "Arena FFA", RoomBattleRoyale = "Arena Battle Royale",
        RoomTutorial = "Arena Tutorial", RoomFFATutorial = "Arena FFA Tutorial";

    // Build order: the code checks that Splash is index 1.
    public static readonly string[] BuildOrder = { Privacy, Splash, Fight, Room2v2, Room5v5, RoomFFA, RoomBattleRoyale, RoomTutorial, RoomFFATutorial };

    public static void Build(string name)
    {
        switch (name)
        {
            case Privacy: BuildPrivacy(); break;
            case Splash: BuildSplash(); break;
            case Fight: case Room2v2: case Room5v5: case RoomFFA: case RoomBattleRoyale: case RoomTutorial: case RoomFFATutorial: BuildFight(); break;
            default: Debug.LogError("The host has no scene named " + name); break;
        }
    }

    static void BuildPrivacy()
    {
        var canvas = Make.Canvas("Canvas");
        var agreement = Make.Ui<PrivacyAgreement>("Privacy", canvas.transform);
        var welcome = Make.Label("Welcome", agreement.transform, "Welcome");
        var dialog = Make.Ui("Agreement", agreement.transform, false);
        Make.Label("Message", dialog.transform, "Please read the privacy policy and agree to it to play.");
        Make.Button("PolicyLink", dialog.transform, agreement.GoToWebview, "Privacy policy");
        var toggle = Make.Ui<Toggle>("ConsentToggle", dialog.transform);
        Make.Label("Text", toggle.transform, "I agree");
        toggle.onValueChanged.AddListener(agreement.CheckAgree);
        var play = Make.Button("PlayButton", dialog.transform, agreement.Agreen, "Play");
        var cancel = Make.Button("CancelButton", dialog.transform, agreement.Cancel, "Quit");
        var loading = Make.Label("LoadingTip", agreement.transform, "Loading...", false);
        agreement.Set("buttons", new[] { toggle.gameObject, play.gameObject, cancel.gameObject })
            .Set("privacy1", welcome.gameObject).Set("privacy2", dialog).Set("playButton", play).Set("loadingTip", loading.gameObject);
        Make.Obj<EventSystem>("EventSystem");
    }

    static void BuildSplash()
    {
        Make.Obj<Global>("Global").Set("globalSettings", Prefabs.Settings());
        var managers = Make.Obj<PhotonNetworkManager>("Managers");
        managers.Set("playersPerMode", Prefabs.PlayersPerMode())
            .Set("room2v2", new[] { Room2v2 }).Set("room5v5", new[] { Room5v5 }).Set("roomFFA", new[] { RoomFFA })
            .Set("roomBattleRoyale", new[] { RoomBattleRoyale }).Set("roomTutorial", RoomTutorial).Set("roomFFATutorial", RoomFFATutorial);
        Make.Obj<MusicManager>("Music", managers.transform).Set("audioMixer", Mixer = new AudioMixer());
        var snapshots = Make.Obj<AudioSnapshotManager>("AudioSnapshots", managers.transform);
        snapshots.normal = new AudioMixerSnapshot(); snapshots.killed = new AudioMixerSnapshot();
        snapshots.paused = new AudioMixerSnapshot(); snapshots.stunned = new AudioMixerSnapshot();
        Make.Obj<GameModeManager>("GameMode", managers.transform);
        Make.Obj<RewardTaskManager>("RewardTasks", managers.transform);
        Make.Obj<ForgeManager>("Forge", managers.transform).m_itemRarityWeight = new System.Collections.Generic.List<ItemRarityWeight>
        {
            new ItemRarityWeight { m_rarity = ItemRarities.Common, m_weight = 60 }, new ItemRarityWeight { m_rarity = ItemRarities.Rare, m_weight = 25 },
            new ItemRarityWeight { m_rarity = ItemRarities.Legendary, m_weight = 10 }, new ItemRarityWeight { m_rarity = ItemRarities.Mythic, m_weight = 5 },
        };
        Make.Obj<PlayfabManager>("PlayfabManager").fileName = new[] { "csv", "csv1", "csv2" };
        Make.Obj<Yodo1SdkManager>("Yodo1SdkManager");
        // The receiver the TT SDK's native side calls by object name (A/B configs, pushes); it keeps itself over scene loads.
        Make.Obj<TTSDK>("TTSDK");

        var canvas = Make.Canvas("Canvas");
        canvas.AddComponent<PanelManager>();
        Make.Ui<Panel>("AccountLogin", canvas.transform, false).id = PanelID.AccountLogin;
        var login = Make.Ui<Panel>("AccountLoginPopup", canvas.transform, false);
        login.id = PanelID.AccountLoginPopup;
        AccountForm(login.transform);
        Make.Ui<Panel>("SpinningAnimator", canvas.transform, false).id = PanelID.SpinningAnimator;
        var splash = Make.Ui<SplashScreen>("Splash", canvas.transform);
        Make.Label("Title", splash.transform, "Loading");
        splash.Set("loadingBar", Make.Ui<Slider>("LoadingBar", splash.transform)).Set("inverseLerpSpeed", 0.1f);
        splash.popupUI = Popups(canvas.transform, PopupWindowContainer.PopupIDs.SingleOption);
        Make.Obj<EventSystem>("EventSystem");
    }

    // The account form: user name, display name, password and email, and OK that adds them to the local account.
    static void AccountForm(Transform panel)
    {
        var form = panel.gameObject.AddComponent<AccountLoginPopup>();
        form.Set("userNameField", Make.Input("UserName", panel, out _)).Set("displayNameField", Make.Input("DisplayName", panel, out _))
            .Set("passwordField", Make.Input("Password", panel, out _)).Set("emailField", Make.Input("Email", panel, out _));
        Make.Button("SubmitButton", panel, form.Submit, "OK");
    }

    // The Popups panel (hidden until a popup shows) with one container per layout asked for.
    static PopupWindowUI Popups(Transform parent, params PopupWindowContainer.PopupIDs[] layouts)
    {
        var panel = Make.Ui<Panel>("Popups", parent, false);
        panel.id = PanelID.Popups;
        var ui = panel.gameObject.AddComponent<PopupWindowUI>();
        foreach (var id in layouts)
        {
            var c = Make.Ui<PopupWindowContainer>(id.ToString(), panel.transform, false);
            c.popupId = id;
            c.titleText = Make.Label("Title", c.transform, "");
            c.messageText = Make.Label("Message", c.transform, "");
            c.confirmButton = Make.Button("ConfirmButton", c.transform);
            c.buttonText = Make.Label("Text", c.confirmButton.transform, "OK");
            if (id == PopupWindowContainer.PopupIDs.Default || id == PopupWindowContainer.PopupIDs.WithModel)
                c.cancelButton = Make.Button("CancelButton", c.transform, null, "Cancel");
        }
        return ui;
    }
}

