/*
 * Builds the menu's shop UI at run time by creating GameObjects and wiring their components under
 * an existing canvas. BuildShopScreens makes the loot-box and reward-card prefabs once and hands
 * the same two objects to both chest screens. It then builds the equipment menu, stores it on the
 * MenuManager, and adds it to the canvas's ScreenScroller and nav bar. Prefab builders create
 * their objects inside EngineHost.Assets() scopes. At run time, LootBoxClips turns the animator's
 * "Open" request into a timed "AdvanceState" event, and NameAfterItem renames each item-list entry
 * at Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The menu's shop screens: the chest screen (open, buy, free video and timed chests, the store's bundles), the free-chest
// screen, the equipment menu with its share button and share panel, and the trial offer's model popup.
public static partial class Scenes
{
    /// <summary>
    /// Expects ui to hold Canvas_Main, with a MenuManager and a Chest child, and
    /// Canvas_AlwaysInFront/Popups. Find returns null for a missing path, so the next call on that
    /// result throws.
    /// </summary>
    static partial void BuildShopScreens(Transform ui)
    {
        var canvas = ui.Find("Canvas_Main");
        var menu = canvas.GetComponent<MenuManager>();
        var lootBox = LootBoxPrefab();
        var card = RewardCardPrefab();
        BuildChestScreen(canvas.Find("Chest"), lootBox, card);
        BuildFreeChestScreen(canvas, lootBox, card);
        // BuildEquipment also registers the screen with the canvas's ScreenScroller and nav bar
        // before it returns it here.
        menu.equipMenu = BuildEquipment(canvas);
        BuildSharePanel(canvas);
        BuildTrialPopup(ui.Find("Canvas_AlwaysInFront/Popups"));
    }

    /// <summary>
    /// Fills the existing Chest panel with rarity titles, the ChestRewardScreen with its pre-open
    /// and post-open groups, camera and spawner, then the free, timed and store entries beside it.
    /// </summary>
    static void BuildChestScreen(Transform panel, GameObject lootBox, GameObject card)
    {
        panel.gameObject.AddComponent<RotateChest>(); // the carousel: a swipe on the screen turns to the next or previous chest type
        // Each title object is named after its type (e.g. CommonTitle), shows the type's name, and
        // its ChestScreenRarityTitle is set to that type.
        foreach (var type in new[] { ChestTypes.Common, ChestTypes.Rare, ChestTypes.Epic, ChestTypes.Legendary })
            Make.Label(type + "Title", panel, type.ToString()).gameObject.AddComponent<ChestScreenRarityTitle>().Set("type", type);
        var screen = Make.Ui<ChestRewardScreen>("ChestScreen", panel);
        var before = Make.Ui("PreOpenButtons", screen.transform);
        // Open and Next chest both call AdvanceState, so the screen's own state decides what a tap
        // does.
        var open = AnimatedButton("OpenButton", before.transform, screen.AdvanceState, "Open");
        var buy = Make.Ui<PurchaseChestButton>("BuyChestButton", before.transform);
        buy.gameObject.AddComponent<Animator>();
        buy.button = buy.gameObject.AddComponent<Button>();
        buy.button.onClick.AddListener(buy.Purchase);
        buy.Set("costText", Make.Label("Cost", buy.transform, "")).Set("displayNameText", Make.Label("Name", buy.transform, "")).Fill();
        // The 3D chest gets a camera of its own under the screen; CameraShake is pointed at that
        // camera's transform and flagged as the chest camera.
        var camera = Make.Obj<Camera>("Camera3D", screen.transform);
        camera.gameObject.AddComponent<CameraShake>().Set("isChestCamera", true).Set("cameraTransform", camera.transform).Fill();
        // The reward spawner's prefab is an empty Reward object, and it uses its own transform as
        // the parent.
        var spawner = Make.Obj<SpawnObjectOnCreate>("RewardSpawner", screen.transform);
        spawner.prefab = Blank("Reward");
        spawner.parent = spawner.transform;
        // The post-open part (hidden again when the next chest appears) holds the post-open buttons.
        var postOpen = Make.Ui("PostOpen", screen.transform, false);
        // The Next chest and OK buttons live in PostOpenButtons; both it and its PostOpen parent
        // start inactive.
        var after = Make.Ui("PostOpenButtons", postOpen.transform, false);
        // OK ends the flow through SetFinishState, while Next chest loops back through
        // AdvanceState. The back button is a nav button to MainMenu, and only its Button is
        // stored.
        screen.Set("chestPrefab", lootBox).Set("rewardCardPrefab", card).Set("openChestButton", open).Set("buyChestButton", buy)
            .Set("backButton", NavButton("BackButton", screen.transform, PanelID.MainMenu, "Back").button).Set("postOpenHierarchy", postOpen)
            .Set("nextChestButton", Make.Button("NextChestButton", after.transform, screen.AdvanceState, "Next chest").gameObject)
            .Set("okayButton", Make.Button("OkayButton", after.transform, screen.SetFinishState, "OK").gameObject)
            .Set("preOpenButtonContainer", before).Set("postOpenButtonContainer", after).Set("centerChestAmountText", Make.Label("ChestCount", screen.transform, ""))
            .Set("noChestButton", Make.Label("NoChests", screen.transform, "No chests").gameObject).Set("transitionDuration", 0.3f)
            .Set("spawnObjectOnCreate", spawner).Set("camera3D", camera).Fill();
        // Made last, so the fade is the screen's last child; in Unity UI a later sibling draws
        // over earlier ones.
        Make.Ui<ChestFadeOut>("Fade", screen.transform);

        // Make.Button gets no listener here; the click goes to FreeChestButtonClick, and the
        // button also carries a Currency "Off" transition.
        var free = Make.Button("FreeChestButton", panel, null, "Free chest");
        var freeChest = free.gameObject.AddComponent<FreeChestButton>();
        free.onClick.AddListener(freeChest.FreeChestButtonClick);
        free.gameObject.AddComponent<PanelNotifier>().transitions = new[] { new PanelNotifier.PanelTransition { panel = PanelID.Currency, transition = "Off" } };
        // FreeChestButton is handed three alternative parts: this loot box with its own Animator,
        // the video label, and the time group holding the countdown text.
        var freeBox = Make.Ui<LootBox>("LootBox", free.transform);
        freeBox.lootBoxAnimator = freeBox.gameObject.AddComponent<Animator>();
        freeBox.Fill();
        freeChest.lootBoxObj = freeBox.gameObject;
        freeChest.videoObj = Make.Label("Video", free.transform, "Watch a video").gameObject;
        freeChest.timeObj = Make.Ui("Time", free.transform);
        freeChest.TimeText = Make.Label("TimeText", freeChest.timeObj.transform, "");

        // The timed chest button has no caption; TimeRewardBtn is handed empty TimeSpan and Title
        // labels.
        var timed = Make.Button("OuhuangChestButton", panel);
        var timedChest = timed.gameObject.AddComponent<TimeRewardBtn>();
        timed.onClick.AddListener(timedChest.ClickTimeReward);
        timedChest.Set("timeSpan", Make.Label("TimeSpan", timed.transform, "")).Set("title", Make.Label("Title", timed.transform, ""));

        // Coins and power gel are bought with gems, and gems with money; only the power gel entry
        // overrides RewardCurrency.
        var store = Make.Ui("Store", panel);
        Bundle("CoinBundle", store.transform, "CoinBundle1", true);
        Bundle("GemBundle", store.transform, "GemBundle1", false);
        Bundle("PowerGelBundle", store.transform, "PowerGelBundle1", true).Set("RewardCurrency", CurrencyTypes.PowerBlobs);
    }

    /// <summary>
    /// Adds an Animator to a plain button; callers read it back through Selectable.animator, as the
    /// tab lists do.
    /// </summary>
    static Button AnimatedButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, string text)
    {
        var button = Make.Button(name, parent, onClick, text);
        button.gameObject.AddComponent<Animator>();
        return button;
    }

    // A store entry: a bundle of the ShopBundles sheet bought with gems, or with money through the store.
    static RestorePurchases Bundle(string name, Transform parent, string bundle, bool byGems)
    {
        // Every entry gets currency Gems. byGems instead chooses which buy method the button
        // calls.
        var entry = Make.Ui<RestorePurchases>(name, parent);
        entry.Set("m_itemId", bundle).Set("isByGems", byGems).Set("currency", CurrencyTypes.Gems)
            .Set("m_txtReward", Make.Label("Reward", entry.transform, "")).Set("m_txtPrice", Make.Label("Price", entry.transform, ""));
        // The cast gives the conditional a common type, which two bare method groups lack. Gem
        // bundles call PurchaseByGem and the others PurchaseByRM.
        Make.Button("BuyButton", entry.transform, byGems ? entry.PurchaseByGem : (UnityEngine.Events.UnityAction)entry.PurchaseByRM, "Buy");
        return entry;
    }

    /// <summary>
    /// Shares the chest and card prefabs with the main chest screen.
    /// </summary>
    static void BuildFreeChestScreen(Transform canvas, GameObject lootBox, GameObject card)
    {
        var screen = Make.Ui<FreeChestReward>("FreeChestScreen", canvas);
        // OK runs SetFinishState first, then the notifier's Currency "On" transition, because
        // UnityEvent listeners run in the order they were added.
        var ok = Make.Button("OKButton", screen.transform, screen.SetFinishState, "OK", false);
        var back = ok.gameObject.AddComponent<PanelNotifier>();
        back.transitions = new[] { new PanelNotifier.PanelTransition { panel = PanelID.Currency, transition = "On" } };
        ok.onClick.AddListener(back.TransitionAll);
        // Adds a notifier set to switch from the SpinningAnimator panel to the Currency panel.
        var failed = screen.gameObject.AddComponent<PanelSwitchNotifier>();
        failed.from = PanelID.SpinningAnimator;
        failed.to = PanelID.Currency;
        screen.Set("chestPrefab", lootBox).Set("rewardCardPrefab", card).Set("OKButton", ok.gameObject).Fill();
    }

    // The 3D chest: its animator, with the open clip's event that moves the chest screens on.
    static GameObject LootBoxPrefab()
    {
        // The using disposes the EngineHost.Assets() scope after the return value is computed, so
        // the object is made inside it.
        using (EngineHost.Assets())
        {
            var go = new GameObject("LootBox");
            var box = go.AddComponent<LootBox>();
            box.lootBoxAnimator = go.AddComponent<Animator>();
            // LootBoxClips fires "AdvanceState" through this relay and reads LootBox's animator,
            // so all three must sit on one object.
            go.AddComponent<AnimationEventRelay>();
            go.AddComponent<LootBoxClips>();
            box.Fill();
            return go;
        }
    }

    static GameObject RewardCardPrefab()
    {
        using (EngineHost.Assets())
        {
            var go = new GameObject("RewardCard");
            var card = go.AddComponent<ChestRewardCard>();
            // The spawner is a child of the card, with a fresh Mannequin as its prefab; each call
            // makes a new Mannequin.
            var blob = new GameObject("BlobSpawner").AddComponent<SpawnObjectOnCreate>();
            blob.transform.SetParent(go.transform, false);
            blob.prefab = Mannequin();
            blob.parent = blob.transform;
            card.Set("blobSpawner", blob);
            // Each art field gets an empty object named after the field, e.g. coinPrefab.
            foreach (var art in new[] { "powerGelPrefab", "blobPrefab", "gemPackPrefabCommon", "gemPackPrefabRare", "gemPackPrefabLegendary", "gemPackPrefabMythic", "coinPrefab" })
                card.Set(art, Blank(art));
            // The three equipment material fields each get a separate new Material.
            foreach (var material in new[] { "blobInnerMatEquipment", "blobOuterMatEquipment", "blobEyesMatEquipment" })
                card.Set(material, new Material((Shader)null));
            card.Fill();
            return go;
        }
    }

    // A blob that wears items: the art container the previews and reward cards dress.
    static GameObject Mannequin()
    {
        using (EngineHost.Assets())
        {
            var go = new GameObject("Mannequin");
            var container = go.AddComponent<ArtContainer>();
            var unit = new GameObject("Unit");
            unit.transform.SetParent(go.transform, false);
            // The container's art object is the UnitArtObject on the child Unit, as returned by
            // Fill.
            container.artObject = unit.AddComponent<UnitArtObject>().Fill();
            container.Set("renderersToNotFlashOnHit", new Renderer[0]).Set("eyesRenderer", new Renderer[0]).Fill();
            return go;
        }
    }

    static GameObject Blank(string name)
    {
        using (EngineHost.Assets()) return new GameObject(name);
    }

    // The equipment menu, a scroll screen of its own with a nav button: type tabs, the item list, buy, show-chest and share.
    static SelectionMenuEquipment BuildEquipment(Transform canvas)
    {
        // One tab per EquipmentTypes value. Each lambda captures its own copy of index, so the tab
        // made for the third value calls SelectEquipmentType(2).
        var panel = Screen("Equipment", canvas, PanelID.Equipment);
        var equip = panel.gameObject.AddComponent<SelectionMenuEquipment>();
        var tabs = Make.Ui("Tabs", panel.transform);
        var animators = new List<Animator>();
        foreach (SelectionMenuEquipment.EquipmentTypes type in System.Enum.GetValues(typeof(SelectionMenuEquipment.EquipmentTypes)))
        {
            int index = (int)type;
            animators.Add(AnimatedButton(type.ToString(), tabs.transform, () => equip.SelectEquipmentType(index), type.ToString()).animator);
        }
        var buy = Make.Button("BuyButton", panel.transform, equip.BuySelectedItem);
        var showChest = Make.Button("ShowChestButton", panel.transform, equip.ShowChestButtonDown, "Find in a chest");
        // Find in a chest calls ShowChestButtonDown, and the button carries a Chest "On"
        // transition.
        var toChest = showChest.gameObject.AddComponent<PanelNotifier>();
        toChest.transitions = new[] { new PanelNotifier.PanelTransition { panel = PanelID.Chest, transition = "On" } };
        var share = Make.Button("ShareButton", panel.transform, equip.ShareButtonDown, "Share");
        // The try panel is built before the Set chain so its GameObject can go into FxContent.
        var fx = BuildTryFx(panel.transform);
        equip.Set("itemsList", Make.Ui("Items", panel.transform).transform).Set("equipmentListItemPrefab", EquipItemPrefab())
            .Set("selectedTypeText", Make.Label("Type", panel.transform, "")).Set("buyButton", buy).Set("buyButtonCostText", Make.Label("Cost", buy.transform, ""))
            .Set("tabButtonAnimators", animators.ToArray()).Set("showChestButton", showChest).Set("FxContent", fx.gameObject).Set("shareButton", share);
        // Seven badges sit among the tabs, one per field; the podiums badge takes
        // ParentIcons.None.
        foreach (var (field, icon) in new[] { ("notiIconPacks", NotiIcon.ParentIcons.Equipment_Pack), ("notiIconColors", NotiIcon.ParentIcons.Equipment_Color),
            ("notiIconWeapons", NotiIcon.ParentIcons.Equipment_Weapons), ("notiIconHats", NotiIcon.ParentIcons.Equipment_Hats),
            ("notiIconFaces", NotiIcon.ParentIcons.Equipment_Faces), ("notiIconTails", NotiIcon.ParentIcons.Equipment_Tails), ("notiIconPodiums", NotiIcon.ParentIcons.None) })
            equip.Set(field, Make.Ui<NotiIconWithChildren>(field, tabs.transform).Set("iconId", icon).Fill());
        // Expects a ScrollRect already on the ItemCenter object, and points it at that object's
        // own RectTransform as content.
        var scroll = Make.Ui<ScrollRectEnsureVisible>("ItemCenter", panel.transform);
        scroll.GetComponent<ScrollRect>().content = scroll.GetComponent<RectTransform>();
        equip.Set("itemCenter", scroll).Fill();
        equip.Set("shareButton", null); // the optional field stays empty: Start hides what it holds, and this one is the screen's share button
        // These hint objects are read after Fill and deactivated one by one; a null one throws
        // here.
        foreach (var ftue in new[] { equip.equipFTUE, equip.faceFTUE, equip.hatFTUE, equip.tailFTUE, equip.weaponFTUE, equip.packFTUE, equip.selectPlayModeFTUE })
            ftue.SetActive(false);

        var scroller = canvas.GetComponent<ScreenScroller>();
        scroller.scrollPanelList.Add(panel);
        var nav = canvas.Find("Nav").GetComponent<UIMainNav>();
        // The nav array is copied into a list, the Equipment button is appended, and the list is
        // turned back into an array.
        nav.mainNavButtons = new List<UIMainNavButton>(nav.mainNavButtons) { NavButton("EquipmentButton", nav.transform, PanelID.Equipment, "Equipment") }.ToArray();
        return equip;
    }

    // A button that scrolls the menu to its screen, as the nav bar's do.
    static UIMainNavButton NavButton(string name, Transform parent, PanelID target, string text)
    {
        // Made with no listener. It gets SetCurrentPanel and an empty objectsToDisableForFTUE
        // array rather than null.
        var button = AnimatedButton(name, parent, null, text);
        var navButton = button.gameObject.AddComponent<UIMainNavButton>();
        navButton.button = button;
        navButton.targetPanelID = target;
        navButton.objectsToDisableForFTUE = new GameObject[0];
        button.onClick.AddListener(navButton.SetCurrentPanel);
        return navButton;
    }

    // The selected item's skill-effect try: a tab per effect level, the try button (a video, then the SKILLTRYPLAY match)
    // or the collected mark, the skill's name and art.
    static TryFxContent BuildTryFx(Transform parent)
    {
        var fx = Make.Ui<TryFxContent>("FxContent", parent);
        var tabs = Make.Ui("Tabs", fx.transform);
        var animators = new Animator[2];
        // Two tabs, named Level1 and Level2 and labelled * and **. Each tab passes its captured
        // level, 0 or 1, to SelectSkillType.
        for (int i = 0; i < animators.Length; i++)
        {
            int level = i;
            animators[i] = AnimatedButton("Level" + (i + 1), tabs.transform, () => fx.SelectSkillType(level), new string('*', i + 1)).animator;
        }
        fx.BtnVideo = Make.Button("TryButton", fx.transform, fx.SkillTryButton, "Try").gameObject;
        // The collected mark starts hidden next to the Try button.
        fx.BtnCollected = Make.Label("Collected", fx.transform, "Collected", false).gameObject;
        return fx.Set("tabButtonAnimators", animators).Fill();
    }

    // One entry of the item list; it takes the item's id as its name, so a tap finds it by path.
    static GameObject EquipItemPrefab()
    {
        using (EngineHost.Assets())
        {
            var item = Make.Ui<MenuElementEquipment>("EquipItem");
            item.Set("nameText", Make.Label("Name", item.transform, "")).Set("costText", Make.Label("Cost", item.transform, "")).Fill(1);
            item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnSelected);
            // At Start it renames a list entry to its item id.
            item.gameObject.AddComponent<NameAfterItem>();
            return item.gameObject;
        }
    }

    static void BuildSharePanel(Transform canvas)
    {
        // The screenshot object gets an empty camera array and default quality settings.
        Make.Obj<Screenshot>("Screenshot", canvas).Set("mCameras", new Camera[0]).highQualitySettings = new Screenshot.QualitySettings();
        var share = Screen("Share", canvas, PanelID.Share, false);
        var panel = share.gameObject.AddComponent<UISharePanel>();
        // The picture prefab is made in the assets scope; pictures go under the Shown object.
        using (EngineHost.Assets()) panel.imagePrefab = Make.Ui<Image>("Picture");
        panel.m_parent = Make.Ui("Shown", share.transform);
        // Close does not call the panel; it plays the notifier's Share "Off" transition.
        var close = share.gameObject.AddComponent<PanelNotifier>();
        close.transitions = new[] { new PanelNotifier.PanelTransition { panel = PanelID.Share, transition = "Off" } };
        Make.Button("CloseButton", share.transform, close.TransitionAll, "Close");
    }

    // The popup layout with a model preview that the trial offer uses.
    static void BuildTrialPopup(Transform popups)
    {
        // Starts inactive and is registered under PopupIDs.WithModel.
        var c = Make.Ui<PopupWindowContainer>("WithModel", popups, false);
        c.popupId = PopupWindowContainer.PopupIDs.WithModel;
        c.titleText = Make.Label("Title", c.transform, "");
        c.messageText = Make.Label("Message", c.transform, "");
        // The confirm button has no text argument; its Text label is made separately and stored as
        // buttonText.
        c.confirmButton = Make.Button("ConfirmButton", c.transform);
        c.buttonText = Make.Label("Text", c.confirmButton.transform, "");
        c.cancelButton = Make.Button("CancelButton", c.transform, null, "Skip");
        // Spawns a fresh Mannequin under its own transform for the preview.
        c.modelSpawner = Make.Obj<SpawnObjectOnCreate>("Model", c.transform);
        c.modelSpawner.prefab = Mannequin();
        c.modelSpawner.parent = c.modelSpawner.transform;
    }
}

// Stands in for the loot box's clips: the open clip plays for its length and ends with the animation event "AdvanceState".
public class LootBoxClips : MonoBehaviour
{
    public float openClipLength = 0.5f;
    float openedAt = -1f;

    /// <summary>
    /// openedAt of -1 means no open clip is running. A new Open request restarts the timer.
    /// </summary>
    void Update()
    {
        var animator = GetComponent<LootBox>().lootBoxAnimator;
        // Open is read with GetBool, then reset as a trigger, so each request is taken only once.
        if (animator.GetBool("Open"))
        {
            animator.ResetTrigger("Open");
            openedAt = Time.time;
        }
        // For example, Open seen at 2.0 s with length 0.5 fires on the first frame at or after 2.5
        // s. openedAt then returns to -1, so the event fires once.
        if (openedAt >= 0f && Time.time >= openedAt + openClipLength)
        {
            openedAt = -1f;
            GetComponent<AnimationEventRelay>().AnimationEvent("AdvanceState");
        }
    }
}

// Names a spawned item-list entry after the item it shows.
public class NameAfterItem : MonoBehaviour
{
    void Start()
    {
        var item = GetComponent<MenuElementEquipment>();
        // Keeps its old name when shopItemInfo is null.
        if (item.shopItemInfo != null) name = item.shopItemInfo.itemID;
    }
}
