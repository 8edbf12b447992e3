/*
 * Drives one day's tile in the daily reward list. Init reads entry i from the DailyReward
 * singleton, fills the texts, and compares i with the day counter to choose which BlockButton
 * state and make-up button to show. It then spawns a 3D preview through setCharacter. New and old
 * players are told apart by DailyReward.isOldPlayer: the first compares with currentDay and a
 * saved per-key flag, the second with ReceiveDay alone. If network time is not known yet for
 * today's tile, a handler on Global.getNetTimeComplete settles it later. A claim, direct or after
 * a rewarded video, saves state, grants the reward through getReward and shows it in the shared
 * popup for 2.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using dalratra;


public class DailyRewardBlock : MonoBehaviour
{
    [SerializeField] Text dayTxt;
    [SerializeField] Text rewardTxt;
    /// <summary>
    /// Only written when num is above 1, so a single reward keeps whatever text the prefab holds.
    /// </summary>
    [SerializeField] Text rewardNumTxt;
    [SerializeField] GameObject showRward;
    /// <summary>
    /// Three state objects. [0] is shown for a claimed or past day, [1] when today's tile can be
    /// claimed, and [2] for a day that cannot be claimed yet. Indexes 0 to 2 are used, so three
    /// entries are required.
    /// </summary>
    [SerializeField] GameObject[] BlockButton;
    /// <summary>
    /// Make-up claim button. Init shows it only for a new player's past day whose saved flag is 0,
    /// and VideoClick hides it after a successful video.
    /// </summary>
    [SerializeField] GameObject RetroactiveButton;
    [SerializeField] GameObject m_3DCharacter;
    /// <summary>
    /// Faded to 0.8 alpha for claimed or past days and set to 1 for open or locked ones.
    /// </summary>
    [SerializeField] CanvasGroup group;
    [Header("perfab")]
    [SerializeField] GameObject playerPerfab;
    [SerializeField] GameObject chestPerfab;
    [SerializeField] GameObject coinPerfab;
    [SerializeField] GameObject gemPerfab;
    /// <summary>
    /// Parent of the tile's own preview spawned in Init. The popup preview goes under
    /// DailyRwardPanel.instance.Blobparent instead.
    /// </summary>
    [SerializeField] Transform parent;
    [Header("3DPlayer")]
    [SerializeField] Material blobInnerMaterial;          // Must be set >in the inspector<.
    [SerializeField] Material blobOuterMaterial;          // Must be set >in the inspector<.
    /// <summary>
    /// Written to the inner renderer's _Tint property whenever the default materials are applied.
    /// </summary>
    [SerializeField] Color blobColour;                    // Must be set >in the inspector<.
    /// <summary>
    /// Taken from the latest spawned player prefab in setCharacter and used again by SetEquip.
    /// </summary>
    internal ArtContainer playerArt;
    [SerializeField] RenderTexture[] renderTextures;      // Must be set >in the inspector<.
    [SerializeField] RawImage CameraRenderImage;          // Must be set >in the inspector<.
    [SerializeField] Camera renderCamer;
   /// <summary>
   /// Two equipment backgrounds. setCharacter hides both, then for an equipment tile turns on [0]
   /// for key 2 and [1] for key 6.
   /// </summary>
   [SerializeField] GameObject[] equptBackground;
    [Header("3DChest")]
    [SerializeField] GameObject[] rareHierarchy;
    [SerializeField] GameObject[] rareHierarchyOnlyIfHasChests;
    /// <summary>
    /// Passed to LootBox.SwapMaterials together with the key material of the same rarity.
    /// </summary>
    [SerializeField] Material rareChestMaterial;          // Must be set >in the inspector<.
    [SerializeField] Material rareKeyMaterial;            // Must be set >in the inspector<.
    [SerializeField] GameObject[] epicHierarchy;
    [SerializeField] GameObject[] epicHierarchyOnlyIfHasChests;
    [SerializeField] Material epicChestMaterial;          // Must be set >in the inspector<.
    [SerializeField] Material epicKeyMaterial;            // Must be set >in the inspector<.
    [SerializeField] GameObject[] legendaryHierarchy;
    [SerializeField] GameObject[] legendaryHierarchyOnlyIfHasChests;
    [SerializeField] Material legendaryChestMaterial;     // Must be set >in the inspector<.
    [SerializeField] Material legendaryKeyMaterial;       // Must be set >in the inspector<.
    [SerializeField] Sprite rareChestSprite;              // Must be set >in the inspector<.
    [SerializeField] Sprite epicChestSprite;              // Must be set >in the inspector<.
    [SerializeField] Sprite legendaryChestSprite;         // Must be set >in the inspector<.
    [SerializeField] RenderTexture showTexture;  
    /// <summary>
    /// LootBox of the latest spawned chest, reassigned on every chest preview.
    /// </summary>
    private LootBox lootBoxScript;
    private readonly int offset = 1500;
    /// <summary>
    /// Holds only the latest Spawn result. Init stores the tile preview here, then ShowReward
    /// overwrites it with the popup preview, which is what closeShowRwardPanel destroys.
    /// </summary>
    internal GameObject spawnedObject;
    /// <summary>
    /// Set in Init and read by the claim handlers. It keeps its default when rewardInfos is empty,
    /// because Init then does nothing.
    /// </summary>
    DailyReward.DailyRewardData DailyRewardData;
    /// <summary>
    /// Call once after instantiation with the block's index into rewardInfos.
    /// </summary>
    public void Init(int i)
    {
        if (Singleton<DailyReward>.Instance.rewardInfos.Count > 0)
        {
            DailyRewardData = Singleton<DailyReward>.Instance.rewardInfos[i];
            // The localized title is a format string whose placeholder receives the reward key.
            dayTxt.text = string.Format(GUIUtils.GetTermTranslation("DAILYBLOCKTITLE"), DailyRewardData.key);
            rewardTxt.text = GUIUtils.GetTermTranslation(DailyRewardData.DailyKey);
            if (DailyRewardData.num > 1) { rewardNumTxt.text = string.Format(GUIUtils.GetTermTranslation("DailyNum"), DailyRewardData.num.ToString()); }
            // New players: the tile index is compared with currentDay, and the saved per-key flag
            // separates claimed past days from missed ones.
            if (!DailyReward.isOldPlayer)
            {
                Debug.Log("firstday " + DailyReward.currentDay + "i " + i + " DailyRewardData.key" + DailyRewardData.key+" currentDay "+DailyReward.currentDay);
                // Past day: a flag of 0 means it was missed, so only the make-up button shows. Any
                // other value shows the claimed state.
                if (i < DailyReward.currentDay)
                {
                    if (SaveGameBase<SaveDailyRwardInfo>.Instance.GetData(DailyRewardData.key) == 0)
                    {
                        RetroactiveButton.SetActive(true);
                        BlockButton[0].SetActive(false);
                        BlockButton[1].SetActive(false);
                    }
                    else
                    {
                        RetroactiveButton.SetActive(false);
                        BlockButton[0].SetActive(true);
                        BlockButton[1].SetActive(false);
                    }
                    BlockButton[2].SetActive(false);
                    group.alpha = 0.8f;
                    Debug.Log("i  " + i);
                }
                else if (i > DailyReward.currentDay)
                {
                    BlockButton[0].SetActive(false);
                    BlockButton[2].SetActive(true);
                    BlockButton[1].SetActive(false);
                    RetroactiveButton.SetActive(false);
                    group.alpha = 1f;
                }
                else if (i == DailyReward.currentDay)
                {
                    Debug.Log("nowTime ");
                    if (Global.IsAlreadyGetTime)
                    {
                        // IsPassDay checks the saved last-claim time, read with an empty default
                        // when none is stored. If it is true, today's reward can be claimed.
                        if (Global.IsPassDay(PlayerProfile.GetStatString(PlayerProfileStats.DailyRewardTime, "")))
                        {
                            BlockButton[0].SetActive(false);
                            BlockButton[2].SetActive(false);
                            BlockButton[1].SetActive(true);
                            RetroactiveButton.SetActive(false);
                            group.alpha = 1f;
                        }
                        else
                        {

                            // No day has passed since the last claim. A flag of 1 means this tile
                            // was the one claimed; otherwise it shows as locked.
                            if (SaveGameBase<SaveDailyRwardInfo>.Instance.GetData(DailyRewardData.key) == 1)
                            {
                                BlockButton[0].SetActive(true);
                                BlockButton[2].SetActive(false);
                                BlockButton[1].SetActive(false);
                                RetroactiveButton.SetActive(false);
                                group.alpha = 1f;
                            }
                            else
                            {
                                BlockButton[0].SetActive(false);
                                BlockButton[2].SetActive(true);
                                BlockButton[1].SetActive(false);
                                RetroactiveButton.SetActive(false);
                                group.alpha = 1f;
                            }
                        }
                    }
                    else
                    {
                        // Subscribed once per tile. The handler removes itself when it fires.
                        Global.getNetTimeComplete += refreshNewPlayerCurrentUI;
                    }

                }
            }
            else
            {
                // Old players: only ReceiveDay counts. No saved flag is read and the make-up
                // button is never touched.
                Debug.Log("firstday " + DailyReward.ReceiveDay + "i " + i );
                if (i < DailyReward.ReceiveDay)
                {
                    //显示完成
                    BlockButton[0].SetActive(true);
                    BlockButton[1].SetActive(false);
                    BlockButton[2].SetActive(false);
                    group.alpha = 0.8f;
                }
                else if (i > DailyReward.ReceiveDay)
                {
                    BlockButton[0].SetActive(false);
                    BlockButton[2].SetActive(true);
                    BlockButton[1].SetActive(false);
                    group.alpha = 1f;
                }
                else if (i == DailyReward.ReceiveDay)
                {
                    // Same as the new-player current day, except that a day not yet passed always
                    // shows as locked, never as claimed.
                    if (Global.IsAlreadyGetTime)
                    {
                        if (Global.IsPassDay(PlayerProfile.GetStatString(PlayerProfileStats.DailyRewardTime, "")))
                        {
                            BlockButton[0].SetActive(false);
                            BlockButton[2].SetActive(false);
                            BlockButton[1].SetActive(true);
                            group.alpha = 1f;
                        }
                        else
                        {
                            BlockButton[0].SetActive(false);
                            BlockButton[2].SetActive(true);
                            BlockButton[1].SetActive(false);
                            group.alpha = 1f;
                        }
                    }
                    else
                    {
                        Global.getNetTimeComplete += refreshOldPlayerCurrentUI;
                    }
                }
            }
            // Places the character holder, then spawns the tile preview with isReward false so the
            // tile's highlight and backgrounds are set as well.
            m_3DCharacter.transform.localPosition = new Vector3(-50, -150, 0);
            setCharacter(DailyRewardData, parent);
        }
    }
    /// <summary>
    /// Deferred copy of Init's current-day branch for new players, run when network time arrives.
    /// It unsubscribes first so it runs only once, and the early returns reproduce the if/else
    /// chain.
    /// </summary>
    void refreshNewPlayerCurrentUI()
    {
        Global.getNetTimeComplete -= refreshNewPlayerCurrentUI;
        if (Global.IsPassDay(PlayerProfile.GetStatString(PlayerProfileStats.DailyRewardTime, "")))
        {
            BlockButton[0].SetActive(false);
            BlockButton[2].SetActive(false);
            BlockButton[1].SetActive(true);
            RetroactiveButton.SetActive(false);
            group.alpha = 1f;
            return;
        }
        if (SaveGameBase<SaveDailyRwardInfo>.Instance.GetData(DailyRewardData.key) == 1)
        {
            BlockButton[0].SetActive(true);
            BlockButton[2].SetActive(false);
            BlockButton[1].SetActive(false);
            RetroactiveButton.SetActive(false);
            group.alpha = 1f;
            return;
        }
        BlockButton[0].SetActive(false);
        BlockButton[2].SetActive(true);
        BlockButton[1].SetActive(false);
        RetroactiveButton.SetActive(false);
        group.alpha = 1f;
    }
    /// <summary>
    /// Deferred current-day branch for old players. With no saved flag involved, a day that has not
    /// passed shows as locked.
    /// </summary>
    void refreshOldPlayerCurrentUI()
    {
        Global.getNetTimeComplete -= refreshOldPlayerCurrentUI;
        if (Global.IsPassDay(PlayerProfile.GetStatString(PlayerProfileStats.DailyRewardTime, "")))
        {
            BlockButton[0].SetActive(false);
            BlockButton[2].SetActive(false);
            BlockButton[1].SetActive(true);
            group.alpha = 1f;
            return;
        }
        BlockButton[0].SetActive(false);
        BlockButton[2].SetActive(true);
        BlockButton[1].SetActive(false);
        group.alpha = 1f;
    }

    //设置角色信息
    public void setCharacter(DailyReward.DailyRewardData rewardData, Transform parent, bool isReward = false)
    {
        // Chooses the preview by testing the reward string in order: Gems, Coins, Chest, then
        // anything else as comma-separated shop item IDs. isReward true skips all tile highlight
        // and background toggles, so the popup preview leaves the tile's look unchanged.
        if (rewardData.reward.Contains("Gems"))
        {
            if (!isReward)
            {
                rareHierarchy[0].SetActive(false);
                epicHierarchy[0].SetActive(false);
                legendaryHierarchy[0].SetActive(true);

                equptBackground[0].SetActive(false);
                equptBackground[1].SetActive(false);
            }
            Spawn(gemPerfab, parent);
            // Scale 2, yaw 100 degrees, raised 1 unit locally. The chest branch uses the same
            // scale and yaw but keeps the prefab's position.
            spawnedObject.transform.localScale = new Vector3(2, 2, 2);
            spawnedObject.transform.localRotation = Quaternion.Euler(0, 100, 0);
            spawnedObject.transform.localPosition = new Vector3(0, 1, 0);
        }
        else if (rewardData.reward.Contains("Coins"))
        {
            if (!isReward)
            {
                rareHierarchy[0].SetActive(false);
                epicHierarchy[0].SetActive(false);
                legendaryHierarchy[0].SetActive(true);

                equptBackground[0].SetActive(false);
                equptBackground[1].SetActive(false);
            }
            Spawn(coinPerfab, parent);
            spawnedObject.transform.localScale = new Vector3(2, 2, 2);
            spawnedObject.transform.localRotation = Quaternion.Euler(0, 100, 0);
            spawnedObject.transform.localPosition = new Vector3(0, 1, 0);

        }
        else if (rewardData.reward.Contains("Chest"))
        {
            Spawn(chestPerfab, parent);
            spawnedObject.transform.localScale = new Vector3(2, 2, 2);
            spawnedObject.transform.localRotation = Quaternion.Euler(0, 100, 0);


            // The chest prefab must carry a LootBox, since SwapMaterials is called on it below.
            lootBoxScript = spawnedObject.GetComponent<LootBox>();



            // Rarity comes from the string's prefix, with Rare as the fallback. For example,
            // "EpicChest" gives Epic, while "Chest" with no known prefix stays Rare.
            ChestTypes chestType = ChestTypes.Rare;
            if (rewardData.reward.StartsWith("Rare")) { chestType = ChestTypes.Rare; }
            else if (rewardData.reward.StartsWith("Epic")) { chestType = ChestTypes.Epic; }
            else if (rewardData.reward.StartsWith("Legendary")) { chestType = ChestTypes.Legendary; }

            if (!isReward)
            {
                rareHierarchy[0].SetActive(chestType == ChestTypes.Rare);
                epicHierarchy[0].SetActive(chestType == ChestTypes.Epic);
                legendaryHierarchy[0].SetActive(chestType == ChestTypes.Legendary);

                equptBackground[0].SetActive(false);
                equptBackground[1].SetActive(false);
            }
            switch (chestType)
            {
                case ChestTypes.Rare:
                    lootBoxScript.SwapMaterials(rareChestMaterial, rareKeyMaterial);
                    break;
                case ChestTypes.Epic:
                    lootBoxScript.SwapMaterials(epicChestMaterial, epicKeyMaterial);
                    break;
                case ChestTypes.Legendary:
                    lootBoxScript.SwapMaterials(legendaryChestMaterial, legendaryKeyMaterial);
                    break;
            }
        }
        else
        {
            // Equipment reward: keys 2 and 6 get their own background, and every other key uses
            // the legendary highlight.
            if (!isReward)
            {
                rareHierarchy[0].SetActive(false);
                epicHierarchy[0].SetActive(false);
                legendaryHierarchy[0].SetActive(false);
                equptBackground[0].SetActive(false);
                equptBackground[1].SetActive(false);
                if (rewardData.key == 2)
                {
                    equptBackground[0].SetActive(true);
                }
                else if (rewardData.key == 6)
                {
                    equptBackground[1].SetActive(true);
                }
                else
                {
                    legendaryHierarchy[0].SetActive(true);
                }
            }
            //角色
            Spawn(playerPerfab, parent);
            // Unity's object truth test: if instantiation produced nothing, the preview stops
            // before any component lookup.
            if (!spawnedObject) { return; }
            playerArt = spawnedObject.GetComponent<ArtContainer>();
            // Weapon and colour start at -1, meaning none. Hat, face and tail start at 0, so
            // EquipItems gets the first entry of each settings list unless a pack overrides it.
            int weapon = -1;
            int hat = 0;
            int face = 0;
            int tail = 0;
            int colour = -1;
            // A reward such as "COLOR_A,Pack_B" yields two IDs, and a string without commas yields
            // one.
            string[] itemsStr = rewardData.reward.Split(',');
            if (itemsStr.Length > 0)
            {
                for (int i = 0; i < itemsStr.Length; i++)
                {
                    string id = itemsStr[i];
                    // Unknown IDs are logged and skipped, so the values found so far stay as they
                    // are.
                    ShopItemInfo itemInfo = Singleton<ShopItems>.Instance.GetShopItemInfo(id);
                    if (itemInfo == null)
                    {
                        Debug.LogError("Invalid item !");
                    }
                    else
                    {
                        if (itemInfo.itemID.StartsWith("COLOR"))
                        {
                            // Indexes come from Global.GetIndexOfItemWithId for the matching
                            // equipment type. A later ID of the same kind overwrites an earlier
                            // one.
                            colour = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.COLOR, itemInfo.itemID, false);
                        }
                        else if (itemInfo.itemID.StartsWith("WEAPON"))
                        {
                            weapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, itemInfo.itemID, false);
                        }
                        else if (itemInfo.itemID.StartsWith("Pack_"))
                        {
                            // A pack can set tail, face and hat, and any empty part leaves that
                            // index unchanged. Every entry with a matching packID is applied in
                            // order, so the last match wins.
                            for (int j = 0; j < PackItemStats.packStatsShop.Length; j++)
                            {
                                if (PackItemStats.packStatsShop[j].packID.Equals(itemInfo.itemID))
                                {
                                    if (!string.IsNullOrEmpty(PackItemStats.packStatsShop[j].tail))
                                    {
                                        tail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, PackItemStats.packStatsShop[j].tail, false);
                                    }
                                    if (!string.IsNullOrEmpty(PackItemStats.packStatsShop[j].face))
                                    {
                                        face = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, PackItemStats.packStatsShop[j].face, false);
                                    }
                                    if (!string.IsNullOrEmpty(PackItemStats.packStatsShop[j].hat))
                                    {
                                        hat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, PackItemStats.packStatsShop[j].hat, false);
                                    }
                                }
                            }
                        }
                    }

                    // This runs inside the loop, so materials are reapplied after each ID using
                    // the colour found so far. Index 0 is treated like no colour and gets the
                    // tinted default materials.
                    if (colour > 0)
                    {
                        UnlockableColour cos = Global.settings.colours[colour];
                        playerArt.SwapMaterial(cos.innerMaterial, cos.outerMaterial);
                    }
                    else
                    {
                        playerArt.SwapMaterial(blobInnerMaterial, blobOuterMaterial);
                        playerArt.blobInnerRenderer.material.SetColor("_Tint", blobColour);
                    }
                }
            }
            else
            {
                SetEquip(DailyRewardData.reward, weapon, hat, face, tail, colour);
            }
           
            // A weapon index of 0 or -1 equips no weapon. Hat, face and tail are used directly as
            // list positions, so they must be valid indexes.
            playerArt.EquipItems(weapon > 0 ? Global.settings.weaponsSingleHanded[weapon] : null, Global.settings.hats[hat], Global.settings.faces[face], Global.settings.tails[tail]);
            // Repeats Spawn's layer assignment after equipping, which also covers any transforms
            // that exist only after EquipItems.
            Transform[] transforms = spawnedObject.transform.GetComponentsInChildren<Transform>();
            foreach (Transform transform in transforms)
                transform.gameObject.layer = parent.gameObject.layer;

        }

    }

    /// <summary>
    /// Resolves one shop item ID and recolours playerArt. The indexes are value parameters, so only
    /// the material change reaches the caller.
    /// </summary>
    void SetEquip(string itemInfoID,int weapon,int hat , int face , int tail , int colour)
    {
        
            ShopItemInfo itemInfo = Singleton<ShopItems>.Instance.GetShopItemInfo(itemInfoID);
            if (itemInfo == null)
            {
                Debug.LogError("Invalid item !");
            }
            else
            {
                if (itemInfo.itemID.StartsWith("COLOR"))
                {
                    colour = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.COLOR, itemInfo.itemID, false);
                }
                else if (itemInfo.itemID.StartsWith("WEAPON"))
                {
                    weapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, itemInfo.itemID, false);
                }
                else if (itemInfo.itemID.StartsWith("Pack_"))
                {
                    for (int j = 0; j < PackItemStats.packStatsShop.Length; j++)
                    {
                        if (PackItemStats.packStatsShop[j].packID.Equals(itemInfo.itemID))
                        {
                            if (!string.IsNullOrEmpty(PackItemStats.packStatsShop[j].tail))
                            {
                                tail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, PackItemStats.packStatsShop[j].tail, false);
                            }
                            if (!string.IsNullOrEmpty(PackItemStats.packStatsShop[j].face))
                            {
                                face = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, PackItemStats.packStatsShop[j].face, false);
                            }
                            if (!string.IsNullOrEmpty(PackItemStats.packStatsShop[j].hat))
                            {
                                hat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, PackItemStats.packStatsShop[j].hat, false);
                            }
                        }
                    }
                }
            }

            if (colour > 0)
            {
                UnlockableColour cos = Global.settings.colours[colour];
                playerArt.SwapMaterial(cos.innerMaterial, cos.outerMaterial);
            }
            else
            {
                playerArt.SwapMaterial(blobInnerMaterial, blobOuterMaterial);
                playerArt.blobInnerRenderer.material.SetColor("_Tint", blobColour);
            }
     
    }

    /// <summary>
    /// Instantiates under parent, overwrites spawnedObject without destroying the old instance, and
    /// gives the whole instance the parent's layer.
    /// </summary>
    public GameObject Spawn(GameObject prefab, Transform parent)
    {
        spawnedObject = Instantiate(prefab, parent);
        if (spawnedObject != null)
        {
            Helpers.SetLayerRecursively(spawnedObject, parent.gameObject.layer, true);
        }
        return spawnedObject;
    }
    /// <summary>
    /// 领取Rward
    /// </summary>
    public void RwardClick()
    {
        // Claim for today's tile: shows the claimed state, advances ReceiveDay, and for new
        // players saves flag 1 for this key.
        BlockButton[0].SetActive(true);
        BlockButton[1].SetActive(false);
        group.alpha = 0.8f;
        DailyReward.ReceiveDay += 1;
        if (!DailyReward.isOldPlayer)
        {
            SaveGameBase<SaveDailyRwardInfo>.Instance.SetData(DailyRewardData.key, 1);
        }

        // Saves Global.LoginTime as the last claim time. Init's IsPassDay check reads it, so
        // today's tile stays locked until a day has passed.
        PlayerProfile.SetStat(PlayerProfileStats.DailyRewardTime, Global.LoginTime.ToString());
        // Analytics event carrying the claimed day key.
        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("click_sign_in", new string[] { "sign_days", DailyRewardData.key.ToString() });

        getReward();
    }
    /// <summary>
    /// //视频补签
    /// </summary>
    public void VideoClick()
    {
        // Make-up claim for a missed day. Only a SUCCESSFUL video marks the key as claimed and
        // grants the reward. Unlike RwardClick, it leaves the last claim time unchanged, so
        // today's tile keeps its state.
        Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.RepairSign.Click", null);
        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { "ad_position", "video_repair_sign" });
        Yodo1SdkManager.Instance.ShowAdVideo((Yodo1AdvertState AdvertState) =>
        {
            if (AdvertState == Yodo1AdvertState.SUCCESSFUL)
            {
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_repair_sign", "is_success", "yes" });
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { "ad_position", "video_repair_sign", "is_completed", "yes" });
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("click_sign_in", new string[] { "repair_days", DailyRewardData.key.ToString() });
                Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.RepairSign.Finish", null);
                BlockButton[0].SetActive(true);
                RetroactiveButton.SetActive(false);
                group.alpha = 0.8f;
                // ReceiveDay is incremented here just as in RwardClick.
                DailyReward.ReceiveDay += 1;
                SaveGameBase<SaveDailyRwardInfo>.Instance.SetData(DailyRewardData.key, 1);
                getReward();

            }
            else
            {
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_repair_sign", "is_success", "no" });
                // Any other ad state shows a single-option popup with the video failure text and
                // grants nothing.
                PopupMessageBase.PopupInfo successInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null, GUIUtils.GetTermTranslation("VIDEOFAIL"), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
                MenuManager.instance.popupController.PopupOrQueue(successInfo, true);       
            }
        });
    }
    /// <summary>
    /// Grants DailyRewardData by testing the string in the same order as setCharacter. Gems and
    /// Coins add num of that currency, chests add num chests of the prefix's rarity, and anything
    /// else is added as shop items with notification badges.
    /// </summary>
    void getReward()
    {
        if (DailyRewardData.reward.Contains("Gems"))
        {
            SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.Gems, DailyRewardData.num);
        }

        else if (DailyRewardData.reward.Contains("Coins"))
        {
            SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.Coins, DailyRewardData.num);
        }

        else if (DailyRewardData.reward.Contains("Chest"))
        {
            if (DailyRewardData.reward.StartsWith("Rare")) { SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.RareChests, DailyRewardData.num); }
            else if (DailyRewardData.reward.StartsWith("Epic")) { SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.EpicChests, DailyRewardData.num); }
            else if (DailyRewardData.reward.StartsWith("Legendary")) { SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.LegendaryChests, DailyRewardData.num); }
        }
        else
        {
            // Each comma-separated ID is added to the inventory and marked new. Only COLOR, PACK
            // and WEAPON types also badge their parent category.
            string[] itemsStr = DailyRewardData.reward.Split(',');
            if (itemsStr.Length > 0)
            {
                for (int i = 0; i < itemsStr.Length; i++)
                {
                    SaveGameBase<SaveGameInventory>.Instance.AddItem(Singleton<ShopItems>.Instance.GetShopItemInfo(itemsStr[i]));
                    NotiIcon.SetCatalogueItemNotSelected(itemsStr[i]);
                    SelectionMenuEquipment.EquipmentTypes type = SelectionMenuEquipment.GetTypeFromPlayFabItemId(itemsStr[i]);
                    switch (type)
                    {
                        case SelectionMenuEquipment.EquipmentTypes.COLOR:
                            NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Color);
                            break;
                        case SelectionMenuEquipment.EquipmentTypes.PACK:
                            NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Pack);
                            break;
                        case SelectionMenuEquipment.EquipmentTypes.WEAPON:
                            NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Weapons);
                            break;
                    }
                }
            }
            else
            {
                SaveGameBase<SaveGameInventory>.Instance.AddItem(Singleton<ShopItems>.Instance.GetShopItemInfo(DailyRewardData.reward));
                NotiIcon.SetCatalogueItemNotSelected(DailyRewardData.reward);
                SelectionMenuEquipment.EquipmentTypes type = SelectionMenuEquipment.GetTypeFromPlayFabItemId(DailyRewardData.reward);
                switch (type)
                {
                    case SelectionMenuEquipment.EquipmentTypes.COLOR:
                        NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Color);
                        break;
                    case SelectionMenuEquipment.EquipmentTypes.PACK:
                        NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Pack);
                        break;
                    case SelectionMenuEquipment.EquipmentTypes.WEAPON:
                        NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Weapons);
                        break;
                }
            }
            // The loadout badge, equip list and scroll-nav icons are refreshed once after all
            // items are added, so new items appear in the menus.
            NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.MainMenu_Loadout);
            MenuManager.instance.equipMenu.PopulateItemsList();
            MenuManager.instance.equipMenu.UpdateNotificationIcons();
            MenuManager.instance.scrollNav.notiIconUpgrades.RefreshState();
            MenuManager.instance.scrollNav.notiIconLoadout.RefreshState();
        }
        // The popup text joins REWARDGET, the reward's term, and "X" plus num when num is above 1;
        // for example, num 3 appends X3.
        DailyRwardPanel.instance.showRward.SetActive(true);
        string nbstr = "";
        if (DailyRewardData.num > 1)
        {
            nbstr = "X" + DailyRewardData.num.ToString();
        }
        DailyRwardPanel.instance.showRwardTxt.text = GUIUtils.GetTermTranslation("REWARDGET") + GUIUtils.GetTermTranslation(DailyRewardData.DailyKey) + nbstr;
        AudioController.Play("Player_LevelUp");
        // ShowReward puts the popup preview into spawnedObject, and then the tile list's parent
        // object is hidden.
        ShowReward();
        this.transform.parent.gameObject.SetActive(false);
        // The string must match closeShowRwardPanel exactly, since Invoke finds the method by
        // name.
        Invoke("closeShowRwardPanel", 2.5f);
    }

    /// <summary>
    /// Restores the tile list, hides the popup, and destroys the popup preview held in
    /// spawnedObject.
    /// </summary>
    void closeShowRwardPanel()
    {
        this.transform.parent.gameObject.SetActive(true);
        DailyRwardPanel.instance.showRward.SetActive(false);
        Destroy(spawnedObject);
    }
    /// <summary>
    /// Reuses setCharacter with isReward true, so the model spawns under the popup parent and the
    /// tile toggles are left alone.
    /// </summary>
    private void ShowReward()
    {
        setCharacter(DailyRewardData, DailyRwardPanel.instance.Blobparent.transform, true);
    }
}
