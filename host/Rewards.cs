using UnityEngine;
using UnityEngine.UI;

// The menu's reward screens: daily store, daily login panel, time reward, mysterious gift and survey, with their main-menu buttons.
public static partial class Scenes
{
    static partial void BuildRewardScreens(Transform ui)
    {
        var canvas = ui.Find("Canvas_Main");
        var main = canvas.Find("MainMenu");
        BuildDailyStore(canvas, main);
        BuildDailyLogin(canvas, main);
        BuildTimeReward(canvas, main);
        BuildMysteriousGift(canvas, main);
        BuildSurvey(canvas, main);
    }

    /// <summary>
    /// Each call adds a new notifier, so one object may carry several, each driving one panel
    /// transition.
    /// </summary>
    static PanelNotifier PanelSwitch(GameObject on, PanelID panel, string transition)
    {
        var notifier = on.AddComponent<PanelNotifier>();
        notifier.transitions = new[] { new PanelNotifier.PanelTransition { panel = panel, transition = transition } };
        return notifier;
    }

    static Button PanelOpenButton(string name, Transform parent, PanelID panel, string text)
    {
        var button = Make.Button(name, parent, null, text);
        // The click fires the notifier straight away, with no game controller between.
        button.onClick.AddListener(PanelSwitch(button.gameObject, panel, "On").TransitionAll);
        return button;
    }

    static void PanelCloseButton(Transform panel, PanelID id)
    {
        var button = Make.Button("CloseButton", panel, null, "Close");
        button.onClick.AddListener(PanelSwitch(button.gameObject, id, "Off").TransitionAll);
    }

    static void BuildDailyStore(Transform canvas, Transform main)
    {
        var open = PanelOpenButton("DailyStoreButton", main, PanelID.DailyStore, "Daily Store");
        open.gameObject.AddComponent<DailyStoreButton>().Set("timeUntilItemsText", Make.Label("Countdown", open.transform, ""))
            .Set("activeHierarchy", Make.Ui("Active", open.transform)).Set("restockingHierarchy", Make.Label("Restocking", open.transform, "Restocking", false).gameObject);

        var panel = Screen("DailyStore", canvas, PanelID.DailyStore, false);
        var store = panel.gameObject.AddComponent<DailyStore>().Set("timeUntilItemsText", Make.Label("Countdown", panel.transform, ""));
        // Each tuple holds the DailyStore field, the offer's child name and its purchase type. All
        // four fields are filled, with one offer each.
        foreach (var (field, name, type) in new[] { ("packPanel", "Pack", DailyStore.DailyStorePurchaseType.PACK), ("adPanel", "Ad", DailyStore.DailyStorePurchaseType.AD),
            ("coinPanel", "Coin", DailyStore.DailyStorePurchaseType.COIN), ("gemPanel", "Gem", DailyStore.DailyStorePurchaseType.GEM) })
        {
            // purchaseType is set on the element before it gets its labels and buy button.
            var offer = Make.Ui<DailyStoreElement>(name, panel.transform).Set("purchaseType", type);
            offer.Set("name", Make.Label("Name", offer.transform, "")).Set("costText", Make.Label("Cost", offer.transform, ""));
            Make.Button("BuyButton", offer.transform, offer.Purchase, "Buy");
            store.Set(field, offer);
        }
        PanelCloseButton(panel.transform, PanelID.DailyStore);
    }

    static void BuildDailyLogin(Transform canvas, Transform main)
    {
        PanelOpenButton("DailyRewardButton", main, PanelID.DailyRward, "Daily Reward");
        var panel = Screen("DailyReward", canvas, PanelID.DailyRward, false);
        var daily = panel.gameObject.AddComponent<DailyRwardPanel>();
        var shown = Make.Ui("ShowReward", panel.transform, false);
        daily.showRward = shown;
        daily.showRwardTxt = Make.Label("Text", shown.transform, "");
        daily.Blobparent = Make.Obj("Preview", shown.transform).transform;
        daily.DailyRward = panel.gameObject;
        daily.Set("parent", Make.Ui("Blocks", panel.transform)).Set("DailyRwardBlock", DailyRewardBlockPrefab());
        Make.Button("CloseButton", panel.transform, daily.closeClick, "Close");
    }

    // One day's tile: the claimed mark, the claim button, the locked mark (BlockButton 0-2) and the video make-up button.
    static GameObject DailyRewardBlockPrefab()
    {
        using (EngineHost.Assets())
        {
            var block = Make.Ui<DailyRewardBlock>("DailyRewardBlock");
            var t = block.transform;
            // The CanvasGroup must be added before the chain below, which reads it back with
            // GetComponent for group.
            block.gameObject.AddComponent<CanvasGroup>();
            // The order is the BlockButton index: 0 claimed, 1 claim button, 2 locked. All three
            // start hidden, as does the make-up button.
            var buttons = new[] { Make.Label("Claimed", t, "Claimed", false).gameObject, Make.Button("ClaimButton", t, block.RwardClick, "Claim", false).gameObject,
                Make.Label("Locked", t, "Locked", false).gameObject };
            var character = Make.Ui("Character", t);
            // One material with no shader serves as both blob materials.
            var blank = new Material((Shader)null);
            block.Set("dayTxt", Make.Label("Day", t, "")).Set("rewardTxt", Make.Label("Reward", t, "")).Set("rewardNumTxt", Make.Label("Amount", t, ""))
                .Set("BlockButton", buttons).Set("RetroactiveButton", Make.Button("MakeUpButton", t, block.VideoClick, "Watch to make up", false).gameObject)
                .Set("group", block.GetComponent<CanvasGroup>()).Set("m_3DCharacter", character).Set("parent", Make.Obj("Preview", character.transform).transform)
                .Set("rareHierarchy", new[] { Make.Obj("Rare", character.transform) }).Set("epicHierarchy", new[] { Make.Obj("Epic", character.transform) })
                .Set("legendaryHierarchy", new[] { Make.Obj("Legendary", character.transform) })
                .Set("equptBackground", new[] { Make.Obj("EquipBackground1", character.transform), Make.Obj("EquipBackground2", character.transform) })
                .Set("playerPerfab", PreviewArt()).Set("chestPerfab", Prefabs.Prefab<LootBox>("Chest").gameObject)
                .Set("coinPerfab", new GameObject("Coins")).Set("gemPerfab", new GameObject("Gems"))
                .Set("blobInnerMaterial", blank).Set("blobOuterMaterial", blank).Fill();
            return block.gameObject;
        }
    }

    // A blob for a reward's 3D preview: the art container on the root, its locators under it.
    static GameObject PreviewArt()
    {
        using (EngineHost.Assets())
        {
            var art = new GameObject("PreviewArt").AddComponent<ArtContainer>();
            art.artObject = Make.Obj<UnitArtObject>("Unit", art.transform).Fill();
            art.Set("renderersToNotFlashOnHit", new Renderer[0]).Fill();
            return art.gameObject;
        }
    }

    static void BuildTimeReward(Transform canvas, Transform main)
    {
        Make.Obj<TimeRewardDataManager>("TimeRewardData", canvas);
        var open = Make.Button("TimeRewardButton", main);
        var button = open.gameObject.AddComponent<TimeRewardBtnCtrl>();
        var title = Make.Label("Title", open.transform, "");
        title.gameObject.AddComponent<I2.Loc.Localize>();
        // The click goes to the controller's delegate, which holds the open notifier. Unlike
        // PanelOpenButton, nothing here wires the notifier to the click.
        button.Set("panelNotifier", PanelSwitch(open.gameObject, PanelID.TimeReward, "On")).Set("title", title)
            .Set("timeSpan", Make.Label("Countdown", open.transform, "")).Set("icn", Make.Ui<Image>("Icon", open.transform))
            .Set("notificationObj", Make.Label("Badge", open.transform, "!", false).gameObject);
        open.onClick.AddListener(button.OnTimeRewardBtnDelegate);

        var panel = Screen("TimeReward", canvas, PanelID.TimeReward, false);
        var reward = panel.gameObject.AddComponent<TimeRewardPanel>();
        var current = Make.Ui("Current", panel.transform);
        var next = Make.Ui("Next", panel.transform);
        var common = Make.Button("CollectButton", panel.transform, reward.OnCommonReceiveDelegate);
        // The triple button has no caption and starts hidden; doubleRewardText is its label.
        var triple = Make.Button("TripleButton", panel.transform, reward.OnTripleReceiveDelegate, null, false);
        reward.Set("_count", Make.Label("Count", current.transform, "")).Set("currentObj", current).Set("nextObj", next)
            .Set("nextTime", Make.Label("NextTime", next.transform, "")).Set("nextReward", Make.Label("NextReward", next.transform, ""))
            .Set("commonButton", common.gameObject).Set("commonButtonText", Make.Label("Text", common.transform, ""))
            .Set("tripleButton", triple.gameObject).Set("doubleRewardText", Make.Label("Text", triple.transform, ""))
            .Set("panelNotifier", PanelSwitch(panel.gameObject, PanelID.TimeReward, "Off"));
    }

    static void BuildMysteriousGift(Transform canvas, Transform main)
    {
        var open = PanelOpenButton("MysteriousGiftButton", main, PanelID.MysteriousGiftPanel, "Mysterious Gift");
        open.gameObject.AddComponent<MysteriousGiftButtonCtrl>();

        var panel = Screen("MysteriousGift", canvas, PanelID.MysteriousGiftPanel, false);
        var gift = panel.gameObject.AddComponent<MysteriousGiftPanel>();
        gift.Set("m_cuttentCount", Make.Label("Count", panel.transform, ""));
        // Each child is named by its field without the "m_" prefix: "m_rareChestsMark" becomes
        // "rareChestsMark".
        foreach (var mark in new[] { "m_rareChestsMark", "m_epicChestsMark", "m_legendaryChestsMark", "m_rareChestsQuestionMark", "m_epicChestsQuestionMark", "m_legendaryChestsQuestionMark" })
            gift.Set(mark, Make.Ui<CanvasGroup>(mark.Substring(2), panel.transform));
        Make.Button("OpenButton", panel.transform, gift.OnOpenButtonDelegate, "Open");
        PanelCloseButton(panel.transform, PanelID.MysteriousGiftPanel);

        // The chest obtained view the panel looks for by its spawned name.
        var got = Make.Ui("GetChest", panel.transform, false);
        gift.Set("m_getChestPanel", got);
        // Instantiate appends "(Clone)" to a copy's name, so this matches the name a spawned
        // ChestObtained would have.
        var obtained = Make.Ui<ChestObtainedScreen>("ChestObtained(Clone)", got.transform);
        var chests = new GameObject[System.Enum.GetValues(typeof(ChestTypes)).Length];
        // Casting the index relies on ChestTypes running from 0 to Length-1. A gap would leave
        // that value without a group and name a group by a bare number.
        for (int i = 0; i < chests.Length; i++) chests[i] = Make.Label(((ChestTypes)i) + "Chest", obtained.transform, ((ChestTypes)i) + " chest", false).gameObject;
        obtained.Set("chestGroups", chests).Fill();
        Make.Button("OkButton", obtained.transform, obtained.Close, "OK");
    }

    // The survey: five questions, each a toggle group whose toggles are named by their answer.
    static void BuildSurvey(Transform canvas, Transform main)
    {
        var survey = Make.Ui<PlayerSurvey>("Survey", canvas, false);
        var pop = survey.gameObject.AddComponent<SurveyPop>();
        Make.Button("SurveyButton", main, () => survey.gameObject.SetActive(true), "Survey");
        foreach (var (field, answers) in new[] { ("ageGroup", new[] { "<14", "14-24", ">24" }), ("abilityGroup", new[] { "yes", "no" }),
            ("mapGroup", new[] { "yes", "no" }), ("FFAGroup", new[] { "yes", "no" }), ("improveGroup", new[] { "yes", "no" }) })
        {
            // The group's name is the field with its first letter raised: "ageGroup" becomes
            // "AgeGroup", and "FFAGroup" stays as it is.
            var group = Make.Ui<ToggleGroup>(char.ToUpperInvariant(field[0]) + field.Substring(1), survey.transform);
            foreach (var answer in answers)
            {
                var toggle = Make.Ui<Toggle>(answer, group.transform);
                Make.Label("Text", toggle.transform, answer);
                // Joining the group keeps at most one answer per question on at a time.
                toggle.group = group;
            }
            survey.Set(field, group);
        }
        // The survey's notifier turns MainMenu on when it runs.
        survey.Set("notifier", PanelSwitch(survey.gameObject, PanelID.MainMenu, "On"));
        Make.Button("SubmitButton", survey.transform, survey.Submit, "Submit");
        var close = Make.Button("CloseButton", survey.transform, pop.Close, "Close");
        // Listeners run in the order added: pop.Close runs first, then the survey hides.
        close.onClick.AddListener(() => survey.gameObject.SetActive(false));
        // main must carry a Menu component, and the glow starts hidden.
        var menu = main.GetComponent<Menu>();
        menu.firstBattleGlowImage = Make.Ui("FirstBattleGlow", main, false);
    }
}
