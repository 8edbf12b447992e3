/*
 * Adds the forge, reward-task and limited-time event screens to a menu that already holds
 * Canvas_Main and its MainMenu. Each screen is made under the canvas, starts inactive and opens
 * from a button on the main menu. The forge and reward-task screens open through SubScreen, the
 * event screen through PanelNotifiers keyed by PanelID. Controllers and panels receive their child
 * objects by Set and are filled afterwards. The reward views reuse Obtained and the PreviewBlob
 * prefab, which the Prefabs part at the end builds once and caches.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The menu's progress screens: the forge, the reward tasks with their tier-cleared screen, the limited-time event; art blank.
public static partial class Scenes
{
    static partial void BuildProgressScreens(Transform ui)
    {
        // Both lookups go by name, so the main menu must already be built; each builder below adds
        // its button under main.
        var canvas = ui.Find("Canvas_Main");
        var main = canvas.Find("MainMenu");
        BuildForge(canvas, main);
        BuildRewardTasks(canvas, main);
        BuildActivityTask(canvas, main);
    }

    // PanelID names no forge or task screen: the button's notifier takes the main menu off, and the screen comes on in its
    // place (the scene's animator did that), only when the game's handler let the notifier run. Back brings the menu again.
    static GameObject SubScreen(string name, Transform canvas, Transform main, Button button, out PanelNotifier notifier)
    {
        // The screen starts inactive; only the click listener below turns it on.
        var screen = Make.Ui(name, canvas, false);
        notifier = button.gameObject.AddComponent<PanelNotifier>();
        notifier.transitions = new[] { new PanelNotifier.PanelTransition { panel = PanelID.MainMenu, transition = "Off" } };
        // UnityEvent runs listeners in the order they were added, so a controller handler added
        // before SubScreen runs first. This check then sees whether that handler had the notifier
        // take the main menu off.
        button.onClick.AddListener(() => { if (!main.gameObject.activeSelf) screen.SetActive(true); });
        // Back hides this screen and brings the main menu back through PanelManager rather than a
        // notifier.
        Make.Button("BackButton", screen.transform, () => { screen.SetActive(false); PanelManager.Instance.EnableScreen(PanelID.MainMenu); }, "Back");
        return screen;
    }

    /// <summary>
    /// An inactive label, used for badges and for per-state views.
    /// </summary>
    static GameObject Hidden(string name, Transform parent, string text = "") { return Make.Label(name, parent, text, false).gameObject; }

    static void BuildForge(Transform canvas, Transform main)
    {
        var button = Make.Button("ForgeButton", main, null, "Forge");
        var ctrl = button.gameObject.AddComponent<ForgeMainBtnCtrl>();
        // Added before SubScreen's listener so that the forge controller handles the click first.
        button.onClick.AddListener(ctrl.OnButtonDownDelegate);
        var screen = SubScreen("Forge", canvas, main, button, out var notifier);
        // The controller needs the notifier that SubScreen added to its button, so it is wired
        // after SubScreen returns.
        ctrl.Set("m_notification_video", Hidden("VideoBadge", button.transform, "Video")).Set("m_notification_receive", Hidden("ReceiveBadge", button.transform, "!"))
            .Set("m_panelNotifier", notifier);

        // Incomplete groups the countdown, tips and state button; the finished and all-forged
        // labels start hidden.
        var incomplete = Make.Ui("Incomplete", screen.transform);
        var countDown = Make.Ui("CountDown", incomplete.transform);
        var time = Make.Label("Time", countDown.transform, "");
        var tips = Make.Label("Tips", incomplete.transform, "");
        var state = Make.Button("StateButton", incomplete.transform);
        var video = Make.Label("Video", state.transform, "", false);
        // The state button holds one hidden view per state, receive and incompleted. It also gets
        // the video label, which serves as its text.
        var stateCtrl = state.gameObject.AddComponent<ForgeStateBtnCtrl>();
        stateCtrl.Set("receiveObj", Hidden("Receive", state.transform, "Forge_Receive")).Set("incompletedObj", Hidden("Incompleted", state.transform, "Forge_Incompleted"))
            .Set("videoObj", video.gameObject).Set("t_videoText", video).Set("m_button", state);
        state.onClick.AddListener(stateCtrl.OnButtonDelegate);
        // showRewardPanel is a new Obtained view under the forge screen.
        var panel = screen.AddComponent<ForgePanel>();
        panel.Set("m_buttonState", stateCtrl).Set("t_countDown", time).Set("t_Tips", tips).Set("m_countDownObj", countDown)
            .Set("m_forgeFinishObj", Hidden("ForgeFinished", incomplete.transform, "Forge_Finish")).Set("m_incompleteObj", incomplete)
            .Set("m_finishObj", Hidden("AllForged", screen.transform, "Forge_AllFinish")).Set("showRewardPanel", Obtained(screen.transform));
    }

    // The "you obtained" view a screen opens over itself: one group per chest type, gems, coins and two items; OK closes it.
    static ChestObtainedScreen Obtained(Transform parent)
    {
        var screen = Make.Ui<ChestObtainedScreen>("Obtained", parent, false);
        // One hidden label per ChestTypes value, in value order, named type plus "Chest" and
        // showing type plus "_CHEST". chestGroups keeps that order, so index i matches the i-th
        // enum value.
        var chests = Array.ConvertAll((ChestTypes[])Enum.GetValues(typeof(ChestTypes)), type => Hidden(type + "Chest", screen.transform, type + "_CHEST"));
        var gems = Make.Ui("Gems", screen.transform, false);
        var coins = Make.Ui("Coins", screen.transform, false);
        var items = new[] { Make.Ui("Item1", screen.transform, false), Make.Ui("Item2", screen.transform, false) };
        // Each amount label sits in its own group, and itemNameTexts holds one label per item
        // group in the same order.
        screen.Set("chestGroups", chests).Set("gemsGroup", gems).Set("gemsAmountText", Make.Label("Amount", gems.transform, ""))
            .Set("coinsGroup", coins).Set("coinsAmountText", Make.Label("Amount", coins.transform, "")).Set("itemGroups", items)
            .Set("itemNameTexts", Array.ConvertAll(items, item => Make.Label("Name", item.transform, "")));
        Make.Button("OkButton", screen.transform, screen.Close, "OK");
        return screen;
    }

    static void BuildRewardTasks(Transform canvas, Transform main)
    {
        // The label starts empty; the controller takes the button's child Text as its title.
        var button = Make.Button("RewardTaskButton", main, null, "");
        var ctrl = button.gameObject.AddComponent<RewardTaskBtnCtrl>();
        button.onClick.AddListener(ctrl.OnButtonDownDelegate);
        var screen = SubScreen("RewardTasks", canvas, main, button, out var notifier);
        // btn_back is an Image added to the button itself; Fill runs after the notifier and badge
        // are set.
        ctrl.Set("t_title", button.GetComponentInChildren<Text>()).Set("btn_back", button.gameObject.AddComponent<Image>()).Set("panelNotifier", notifier)
            .Set("m_notificationTips", Hidden("Badge", button.transform, "!")).Fill();

        var panel = screen.AddComponent<RewardTaskPanel>();
        var tabs = Make.Ui("Tabs", screen.transform);
        // One tab per RewardTaskLevelType; a click passes the type's integer value to
        // SelectRewardTaskType. The lambda captures panel, so the panel must exist before the tabs
        // are built.
        panel.Set("taskTabButtons", Array.ConvertAll((RewardTaskLevel.RewardTaskLevelType[])Enum.GetValues(typeof(RewardTaskLevel.RewardTaskLevelType)), type =>
        {
            var tab = Make.Button("Tab_" + type, tabs.transform, () => panel.SelectRewardTaskType((int)type), type.ToString());
            return new RewardTaskPanel.TaskTabButton { buttonType = type, tabButtonAnimators = tab.gameObject.AddComponent<Animator>(), img_back = tab.gameObject.AddComponent<Image>(), img_choice = Make.Ui<Image>("Choice", tab.transform) };
        }));
        // One detail entry per TaskType, keyed "RewardTask_" plus the type name.
        panel.Set("taskDetails", Array.ConvertAll((RewardTaskDetails.TaskType[])Enum.GetValues(typeof(RewardTaskDetails.TaskType)), type => new RewardTaskPanel.TaskDetails { taskType = type, t_desKey = "RewardTask_" + type }));
        // Three fixed reward rows, each keyed to a property text.
        panel.Set("rewardDetails", new[]
        {
            new RewardTaskPanel.TaskRewardDetails { rewardType = RewardTaskDetails.RewardType.HealthBonus, t_desKey = "Property_Health" },
            new RewardTaskPanel.TaskRewardDetails { rewardType = RewardTaskDetails.RewardType.DamageBonus, t_desKey = "Property_Attack" },
            new RewardTaskPanel.TaskRewardDetails { rewardType = RewardTaskDetails.RewardType.SpeedBonus, t_desKey = "Property_Speed" },
        });

        var task = Make.Ui("Task", screen.transform);
        var details = Make.Ui("Details", task.transform);
        var taskReward = Make.Ui("TaskReward", task.transform);
        var claim = Make.Button("ClaimButton", taskReward.transform);
        var countDown = Make.Ui("CountDown", claim.transform, false);
        // The claim button holds one hidden view per state, a hidden countdown, and itself as
        // m_button; its clicks go to the claim controller.
        var claimCtrl = claim.gameObject.AddComponent<RewardReceiveRewardBtnCtrl>();
        claimCtrl.Set("receiveObj", Hidden("Receive", claim.transform, "RewardTask_Receive")).Set("incompletedObj", Hidden("Incompleted", claim.transform, "Incompleted"))
            .Set("receivedObj", Hidden("Received", claim.transform, "DAILYBLOCKBTN_RECEIVEED")).Set("countDownObj", countDown).Set("m_countDownValue", Make.Label("Value", countDown.transform, ""))
            .Set("lockObj", Hidden("Lock", claim.transform, "RewardTask_Lock")).Set("videoObj", Hidden("Video", claim.transform, "RewardTask_Video")).Set("m_button", claim);
        claim.onClick.AddListener(claimCtrl.OnButtonDelegate);
        var dailyReward = Make.Ui("DailyReward", task.transform, false);
        var daily = Make.Button("DailyChestButton", dailyReward.transform);
        var dailyCountDown = Make.Ui("CountDown", daily.transform, false);
        var dailyCtrl = daily.gameObject.AddComponent<RewardTaskDailyRewardBtnCtrl>();
        dailyCtrl.Set("receiveObj", Hidden("Receive", daily.transform, "RewardTask_DailyChest")).Set("countDownObj", dailyCountDown)
            .Set("m_countDownValue", Make.Label("Value", dailyCountDown.transform, "")).Set("m_button", daily);
        // Unlike the claim button, clicks on the daily chest go to the panel rather than to its
        // own controller.
        daily.onClick.AddListener(panel.OnDailyRewardButtonDelegate);
        // A hidden label with an Animator, assigned to the panel as its reward animation.
        var animation = Make.Label("RewardAnimation", task.transform, "", false);
        animation.gameObject.AddComponent<Animator>();
        var myReward = Make.Ui("MyReward", screen.transform, false);
        var player = Make.Ui("Player", screen.transform, false);
        // Every field is set before the final Fill. The tier-cleared screen is made under the
        // canvas rather than this screen, and the daily reward view is a new Obtained under this
        // screen.
        panel.Set("taskParent", task).Set("myRewardParent", myReward).Set("t_detialsObj", details).Set("t_taskRewardDetialsObj", taskReward)
            .Set("t_dailyRewardDetialsObj", dailyReward).Set("t_rightReceiveBtnCtrl", claimCtrl).Set("t_rightDailyRewardBtnCtrl", dailyCtrl)
            .Set("t_leftTaskTips", Make.Label("TaskTips", details.transform, "")).Set("t_leftTaskProgress", Make.Label("TaskProgress", details.transform, ""))
            .Set("t_rightRewardTips", Make.Label("RewardTips", taskReward.transform, "")).Set("rightRewardAnimation", animation)
            .Set("t_myRewardHealthBonus", Make.Label("HealthBonus", myReward.transform, "")).Set("t_myRewardDamageBonus", Make.Label("DamageBonus", myReward.transform, ""))
            .Set("t_myRewardSpeedBonus", Make.Label("SpeedBonus", myReward.transform, "")).Set("t_PlayerObj", player)
            .Set("playerPreviews", Preview("PlayerPreview", player.transform)).Set("podiumParent", Make.Ui("Podium", player.transform).transform)
            .Set("dailyRewardPanel", Obtained(screen.transform)).Set("_rewardTaskRewarPanel", TierCleared(canvas)).Fill();
    }

    // A spawner of the dressed blob the 3D previews show.
    static SpawnObjectOnCreate Preview(string name, Transform parent)
    {
        // Gives the spawner the shared PreviewBlob, with its own transform as the parent.
        var spawner = Make.Ui<SpawnObjectOnCreate>(name, parent);
        spawner.prefab = Prefabs.PreviewBlob;
        spawner.parent = spawner.transform;
        return spawner;
    }

    // The tier-cleared screen RewardTaskPanel opens by its PanelID: the orb, the feat podium, the dressed player; OK closes it.
    static RewardTaskRewardPanel TierCleared(Transform canvas)
    {
        // Made inactive under the canvas with its PanelID; the panel's fields are assigned
        // directly, and OK calls panel.closeUI.
        var screen = Screen("RewardTaskReward", canvas, PanelID.RewardTaskRewardPanel, false);
        var panel = screen.gameObject.AddComponent<RewardTaskRewardPanel>();
        panel.m_rewardTitle = Make.Label("Title", screen.transform, "");
        panel.m_extraRewardDes = Make.Label("ExtraReward", screen.transform, "");
        panel.fx_changePodium = Make.Ui("Orb", screen.transform);
        panel.playerPreviews = Preview("PlayerPreview", screen.transform);
        panel.podiumParent = Make.Ui("Podium", screen.transform).transform;
        Make.Button("OkButton", screen.transform, panel.closeUI, "OK");
        return panel;
    }

    static void BuildActivityTask(Transform canvas, Transform main)
    {
        // The event button is found by name under the main menu, so it must already exist; here it
        // gets a label, a notifier that turns the event panel On, and a Button that triggers it.
        var button = main.Find("ActivityTaskButton");
        Make.Label("Text", button, "LonelyDog");
        var open = button.gameObject.AddComponent<PanelNotifier>();
        open.transitions = new[] { new PanelNotifier.PanelTransition { panel = PanelID.ActivityTaskPanel, transition = "On" } };
        button.gameObject.AddComponent<Button>().onClick.AddListener(open.TransitionAll);

        var screen = Screen("ActivityTask", canvas, PanelID.ActivityTaskPanel, false);
        var ui = screen.gameObject.AddComponent<ActivityTaskUI>();
        // Receive calls GetReward, while the disabled button stays non-interactable. Both go to
        // the UI, with the label inside the disabled one as btnText.
        var receive = Make.Button("ReceiveButton", screen.transform, ui.GetReward, "ActivityTask_Receive");
        var disabled = Make.Button("DisabledButton", screen.transform);
        disabled.interactable = false;
        // The event UI is given PreviewBlob and this transform as the parent for its player
        // preview.
        var preview = Make.Ui("Preview", screen.transform);
        ui.Set("titleText", Make.Label("Title", screen.transform, "")).Set("endTimeText", Make.Label("EndTime", screen.transform, ""))
            .Set("desText", Make.Label("Description", screen.transform, "")).Set("onprogressText", Make.Label("Progress", screen.transform, ""))
            .Set("reciveBtn", receive.gameObject).Set("disableBtn", disabled.gameObject).Set("btnText", Make.Label("Text", disabled.transform, ""))
            .Set("playerPerfab", Prefabs.PreviewBlob).Set("parent", preview.transform).Set("showRewardPanel", Obtained(screen.transform));
        // A second notifier on the screen itself turns the same panel Off when Close is clicked.
        var close = screen.gameObject.AddComponent<PanelNotifier>();
        close.transitions = new[] { new PanelNotifier.PanelTransition { panel = PanelID.ActivityTaskPanel, transition = "Off" } };
        Make.Button("CloseButton", screen.transform, close.TransitionAll, "Close");
    }
}

public static partial class Prefabs
{
    static GameObject s_PreviewBlob;

    // The dressed blob of the menu's previews: an art container with its unit.
    public static GameObject PreviewBlob
    {
        get
        {
            // Built once, then every later read returns the cached object.
            if (s_PreviewBlob != null) return s_PreviewBlob;
            using (EngineHost.Assets())
            {
                // The same art and unit pair that Body builds, but here the root is the art
                // container itself, with no Player, collider or anchor.
                var art = new GameObject("PreviewBlob");
                var container = art.AddComponent<ArtContainer>();
                var unit = new GameObject("Unit");
                unit.transform.SetParent(art.transform, false);
                container.artObject = unit.AddComponent<UnitArtObject>().Fill();
                container.Set("renderersToNotFlashOnHit", new Renderer[0]).Fill();
                return s_PreviewBlob = art;
            }
        }
    }
}
