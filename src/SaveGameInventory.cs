/*
 * Stores the player's inventory, currencies, free-form player data and profile stats as save
 * objects, and each one turns its state into a string and back. It also runs chest opening, which
 * rolls reward slots from weighted chest tables and maps each slot to a catalog or bundle id. Each
 * id is then granted through AddItem or AddCurrency, one chest is spent, and the granted ids go to
 * a success callback. AddCurrency fires CurrencyChangedDelegate and then saves on every call. The
 * file also holds a fireball that moves forward each frame, sphere-casts ahead for targets and
 * applies level-scaled damage, plus two components that switch between an ability range display
 * and an inner circle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using dalratra;


public class SaveGameInventory : SaveGameBase<SaveGameInventory>
{
    /// <summary>
    /// Owned item instances in the order they were added; several entries may share a catalog
    /// ItemId, and they are told apart only by ItemInstanceId.
    /// </summary>
    public SerializableList<ItemInfo> itemsList;
    /// <summary>
    /// Balances keyed by currency type, and chest counts are kept here as currencies too; a missing
    /// key reads as 0 through GetCurrencyCount.
    /// </summary>
    public SerializableDictionary<CurrencyTypes, int> currenciesDic;
    /// <summary>
    /// Runtime-only listener that AddCurrency calls with the type and the balance after the change;
    /// ToString does not write it.
    /// </summary>
    public System.Action<CurrencyTypes, int> CurrencyChangedDelegate;
    //our data for this save object
    public SaveGameInventory()
    {
        // Both collections start empty, so AddItem and AddCurrency can run before any FromString
        // has loaded data.
        itemsList = new SerializableList<ItemInfo>();
        currenciesDic = new SerializableDictionary<CurrencyTypes, int>();
    }

    public override string ToString()
    {
        // The save string is two JSON documents joined by a tab; JSON escapes tabs inside string
        // values, so the only raw tab is the separator that FromString splits on.
        string lists = JsonUtility.ToJson(itemsList);
        string currencies = JsonUtility.ToJson(currenciesDic);
        return string.Format("{0}\t{1}", lists, currencies);
    }

    public override void FromString(string _data)
    {
        // The input must contain the separator written by ToString: element 0 is the item list and
        // element 1 the currency map, and a string with no tab has no element 1.
        string[] stringData = _data.Split('\t');
        itemsList = JsonUtility.FromJson<SerializableList<ItemInfo>>(stringData[0]);
        currenciesDic = JsonUtility.FromJson<SerializableDictionary<CurrencyTypes, int>>(stringData[1]);
        // A negative gem balance read from the save is replaced by 2000 on load; a missing gems
        // key reads as 0 and is left alone.
        if (GetCurrencyCount(CurrencyTypes.Gems) < 0)
        {
            currenciesDic[CurrencyTypes.Gems] = 2000;
        }
    }

    public override string EncodeKey
    {
        get
        {
            return "SaveGameInventory";
        }
    }

    /// <summary>
    /// Builds a new instance from a catalog entry, copying only its display name, class and id, and
    /// gives it a fresh GUID as instance id. Each call therefore adds a separate copy, even of an
    /// item already owned. This method does not save; callers rely on a later AddCurrency or an
    /// explicit save.
    /// </summary>
    public ItemInfo AddItem(ShopItemInfo a_catalogItem)
    {
        ItemInfo item = new ItemInfo();
        item.DisplayName = a_catalogItem.displayName;
        item.ItemClass = a_catalogItem.itemClass;
        item.ItemId = a_catalogItem.itemID;
        // The instance id is a new GUID, so each addition gets its own id.
        item.ItemInstanceId = Guid.NewGuid().ToString();
        itemsList.Add(item);

        // Runs after the item is already in itemsList, so the forge manager sees the updated
        // inventory.
        ForgeManager.Instance.ChangeItemData(item);

        //swrve analyier
        Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new  Dictionary<string, string>() { { "Prop_EquipmentCount", itemsList.Count.ToString() } });

        Debug.Log(string.Format("add item {0}", item.DisplayName));
        return item;
    }
    /// <summary>
    /// Does a linear search on the per-copy instance id, not on the catalog ItemId, and removes
    /// only the first match. It returns false and logs when no copy has that id, and
    /// SellInventoryItem uses that result to decide whether to pay out.
    /// </summary>
    private bool DeleteItem(string _itemInstanceID)
    {
        ItemInfo itemInfo = null;
        foreach (var item in itemsList)
        {
            if (item.ItemInstanceId == _itemInstanceID)
            {
                itemInfo = item;
                break;
            }
        }
        if (itemInfo != null)
        {
            // Removal happens after the loop, because removing inside the foreach would invalidate
            // the enumerator.
            itemsList.Remove(itemInfo);
        }
        else
        {
            Debug.LogError("item not found.");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Matches the catalog ItemId and returns the first owned copy or null; UseChest treats a
    /// non-null result as "the player already owns this item".
    /// </summary>
    public ItemInfo GetItem(string a_itemId)
    {
        for (int i = 0; i < itemsList.Count; i++)
        {
            ItemInfo item = itemsList[i];
            if (item.ItemId == a_itemId)
            {
                return item;
            }
        }
        return null;
    }
    //获得金额之后设置
    public void AddCurrency(CurrencyTypes type, int amount, bool IsOutsideTheGame = false)
    {
        // Only positive in-game coin gains count toward the coin reward task; spending, or passing
        // IsOutsideTheGame as true, skips it.
        if (type == CurrencyTypes.Coins && !IsOutsideTheGame && amount > 0)
        {
            RewardTaskManager.Instance.OnRewardTaskComplete(RewardTaskDetails.TaskType.GetCoins, amount);
        }

        Debug.Log(string.Format("add currency {0}, {1}", type, amount));
        if (currenciesDic.ContainsKey(type))
        {
            // A change that would drive an existing balance below zero is dropped without notice.
            // For example, a balance of 3 with an amount of -5 gives -2, so the balance stays 3,
            // yet the delegate still fires with 3 and the game still saves.
            if (currenciesDic[type]+amount >= 0)
            {
                currenciesDic[type] += amount;
            }
        }
        else
        {
            // On first use of a type, a positive amount is stored as is and any other amount is
            // stored as 0, so the key always exists before the delegate reads it below.
            currenciesDic[type] = amount > 0 ? amount : 0;
        }
        if (this.CurrencyChangedDelegate != null)
        {
            this.CurrencyChangedDelegate(type, this.currenciesDic[type]);
        }

        // Every call saves the game, so UseChest, which may call this several times, saves once
        // per bundle and once more for the spent chest.
        SaveGameManager.Save();
    }

    public int GetCurrencyCount(CurrencyTypes type)
    {
        if (currenciesDic.ContainsKey(type))
        {
            int balance = currenciesDic[type];
            return balance;
        }
        return 0;
    }
    //使用宝箱
    //这里消耗宝箱
    public void UseChest(ChestTypes a_chestType, Action<List<string>, List<string>, string, bool> a_onSuccessfulUse = null, Action a_onFailedUse = null, int consumeNum = 1)
    {
        // Records how many reward slots are requested, for the reward screen. Then it checks the
        // chest count, rolls up to three slots from the chest tables, turns each slot into an id
        // and swaps duplicates for gem packs. After granting the ids it spends one chest (never
        // for Free) and reports the result through the callbacks.
        ChestRewardScreen.NUM_CONSUME = consumeNum;

        bool isFreeChest = false;

        // Each paid type needs a count of at least 1, or the failure callback runs and nothing
        // else changes. The chest is not deducted here but only after the rewards are granted.
        // Free chests skip this check entirely.
        switch (a_chestType)
        {
            case ChestTypes.Common:
                if (SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) <= 0)
                {
                    if (a_onFailedUse != null) a_onFailedUse();
                    return;
                }
                break;
            case ChestTypes.Epic:
                if (SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) <= 0)
                {
                    if (a_onFailedUse != null) a_onFailedUse();
                    return;
                }
                break;
            case ChestTypes.Legendary:
                if (SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) <= 0)
                {
                    if (a_onFailedUse != null) a_onFailedUse();
                    return;
                }
                break;
            case ChestTypes.Rare:
                if (SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.RareChests) <= 0)
                {
                    if (a_onFailedUse != null) a_onFailedUse();
                    return;
                }
                // The rare-chest counter rises on each rare opening and is capped at 6. Counting
                // from 0, the 2nd and 5th rare chests find it at 2 or 5 and get the guaranteed
                // reward below.
                if (SaveGameManager.openRareChestCount < 6)
                {
                    SaveGameManager.openRareChestCount++;
                }
                break;
            case ChestTypes.Free:
                isFreeChest = true;
                break;
        }

        int tutorialStep = SaveGamePlayerStats.Instance.GetInt(PlayerProfileStats.HasPlayedTutorial, 0);

        List<string> itemIDs = new List<string>();
        List<string> upgradeItems = new List<string>();
        List<ChestInfo> rewardChestInfo = new List<ChestInfo>();
        
        // One roll is shared by all three slots; the slots differ only in the probability column
        // each one sums.
        float roll = UnityEngine.Random.Range(0f, 1f);
        float probabilitySum1 = 0;
        float probabilitySum2 = 0;
        float probabilitySum3 = 0;
        bool FeedItem = false;
        bool FeedItem1 = false;
        bool FeedItem2 = false;
        // Slot 1 is always rolled. Slots 2 and 3 are marked filled in advance when too few chests
        // are consumed, so consumeNum 1 rolls one slot, 2 rolls two and 3 or more rolls three.
        if (consumeNum < 2)
        {
            FeedItem1 = true;
        }
        if (consumeNum < 3)
        {
            FeedItem2 = true;
        }


        // Each slot takes the first table entry whose running sum passes the roll. For a roll of
        // 0.35 with column probabilities 0.2 then 0.3, the sums are 0.2 and 0.5, so the second
        // entry wins. If a column never passes the roll, that slot adds nothing. rewardChestInfo
        // is in table order, not slot order.
        for (int i = 0; i < ChestStats.Instance.chestInfos.Count; i++)
        {
            ChestInfo chestInfo = ChestStats.Instance.chestInfos[i];

            probabilitySum1 += chestInfo.GetProbability1(a_chestType);
            if (FeedItem == false && roll < probabilitySum1)
            {
                rewardChestInfo.Add(chestInfo);
                FeedItem = true;
            }
            probabilitySum2 += chestInfo.GetProbability2(a_chestType);
            if (FeedItem1 == false && roll < probabilitySum2)
            {
                rewardChestInfo.Add(chestInfo);
                FeedItem1 = true;
            }
            probabilitySum3 += chestInfo.GetProbability3(a_chestType);
            if (FeedItem2 == false && roll < probabilitySum3)
            {
                rewardChestInfo.Add(chestInfo);
                FeedItem2 = true;
            }
            if (FeedItem && FeedItem1 && FeedItem2)
            {
                break;
            }
        }
        Debug.LogError(" rewardChestInfo.Count " + rewardChestInfo.Count);
        if (isFreeChest)
        {
            // The first free chest ever opened gives a single fixed item and clears the flag.
            // Later free chests use each rolled entry's itemRarity directly as the reward id, and
            // the prefix check only logs.
            if (SaveGameManager.firstOpenOuhuangChest)
            {
                itemIDs.Add("Gem_Mythic_488");
                upgradeItems.Add("");
                SaveGameManager.firstOpenOuhuangChest = false;
            }
            else
            {
                for (int i = 0; i < rewardChestInfo.Count; i++)
                {
                    if (!rewardChestInfo[i].itemRarity.StartsWith("Gem_Common") &&
                        !rewardChestInfo[i].itemRarity.StartsWith("Gem_Rare") &&
                        !rewardChestInfo[i].itemRarity.StartsWith("Gem_Mythic") &&
                        !rewardChestInfo[i].itemRarity.StartsWith("Gem_Legendary"))
                    {
                        Debug.LogError("Invalid item rarity!");
                    }

                    itemIDs.Add(rewardChestInfo[i].itemRarity);
                    upgradeItems.Add("");
                }
            }
        }
        else
        {
            //randomly pick one item from each category
            for (int i = 0; i < rewardChestInfo.Count; i++)
            {
                string rarity = "";
                string rewardId = "";
                bool isGuaranteed = false;
                //游戏内保底神话
                if (SaveGameManager.openRareChestCount == 2 || SaveGameManager.openRareChestCount == 5)
                {
                    if (a_chestType == ChestTypes.Rare)
                    {
                        rarity = "Mythic";
                        rewardId = "Pack_Justice";
                        isGuaranteed = true;
                    }
                }

                if (!isGuaranteed)
                {
                    //正常抽取
                    if (rewardChestInfo[i].itemRarity == "Common")
                    {
                        rarity = "Common";
                    }
                    else if (rewardChestInfo[i].itemRarity == "Rare")
                    {
                        rarity = "Rare";
                    }
                    else if (rewardChestInfo[i].itemRarity == "Legendary")
                    {
                        rarity = "Legendary";
                    }
                    else if (rewardChestInfo[i].itemRarity == "Mythic")
                    {
                        rarity = "Mythic";
                    }
                    else if (rewardChestInfo[i].itemRarity.StartsWith("Coin_Amount"))
                    {
                        rarity = rewardChestInfo[i].itemRarity;
                    }
                    else if (rewardChestInfo[i].itemRarity.StartsWith("Gem_Amount"))
                    {
                        rarity = rewardChestInfo[i].itemRarity;
                    }
                    else
                    {
                        Debug.LogError("Invalid item rarity!");
                    }

                    // Each slot gets its own generator, seeded from a fresh GUID's hash.
                    Guid id = System.Guid.NewGuid();
                    System.Random rnd = new System.Random(id.GetHashCode());
                    string itemType = rewardChestInfo[i].item;
                    switch (itemType)
                    {
                        case "PowerBlob":
                            // The id is the prefix plus the rarity, so "Rare" gives "PowerGelPack"
                            // + "Rare".
                            rewardId = "PowerGelPack" + rarity;
                            break;
                        case "Equipment":
                            // Picks a random catalog item tagged "equipment" of the rolled class.
                            // A pick that is not on the excluded list is accepted at once. An
                            // excluded pick is accepted only if the player already owns it;
                            // otherwise the loop picks again. The match list must not be empty,
                            // because indexing element 0 of an empty list throws.
                            List<ShopItemInfo> matchingEquipment = GetMatchingCatalogItems(new[] {"equipment"}, rarity);
                            do
                            {
                                rewardId = matchingEquipment[rnd.Next(0, matchingEquipment.Count)].itemID;
                                if (!ItemsNotInChestsStats.Instance.items.Contains(rewardId))
                                {
                                    break;
                                }
                            } while (SaveGameInventory.Instance.GetItem(rewardId) == null);
                            break;
                        case "Rune":
                            // Uses the same acceptance rule as equipment, applied to catalog items
                            // tagged "rune".
                            List<ShopItemInfo> matchingRunes = GetMatchingCatalogItems(new[] {"rune"}, rarity);
                            do
                            {
                                rewardId = matchingRunes[rnd.Next(0, matchingRunes.Count)].itemID;
                                if (!ItemsNotInChestsStats.Instance.items.Contains(rewardId))
                                {
                                    break;
                                }
                            } while (SaveGameInventory.Instance.GetItem(rewardId) == null);
                            break;
                        case "Gems":
                        case "Coins":
                            // For currency rewards, the amount string itself, which is a bundle
                            // id, goes straight into itemIDs.
                            itemIDs.Add(rarity);
                            break;
                        case "Pack":
                            // Picks again while the pick is both excluded and not owned, so it
                            // accepts any non-excluded pack or any excluded pack the player
                            // already has.
                            List<ShopItemInfo> matchingPacks = GetMatchingCatalogItems(new[] { "pack" }, rarity);
                            do
                            {
                                rewardId = matchingPacks[rnd.Next(0, matchingPacks.Count)].itemID;
                            }
                            while (ItemsNotInChestsStats.Instance.items.Contains(rewardId) && SaveGameInventory.Instance.GetItem(rewardId) == null);
                            break;
                    }
                }
                
                // upgradeItems gets one blank entry per slot, at index i. It is overwritten with
                // the original id when a duplicate is converted below.
                upgradeItems.Add("");
                if (rewardChestInfo[i].item != "PowerBlob" && rewardChestInfo[i].item != "Gems" && rewardChestInfo[i].item != "Coins")
                {
                    
                    bool isSame = false;
                    for (int j = 0; j < SaveGameInventory.Instance.itemsList.Count; j++)
                    {
                        // An owned item with skill-effect data is counted up to 3. With a stored
                        // count of 0 or 1, the count becomes 1 or 2 and the item is kept. At 2 the
                        // count becomes 3 and the reward turns into a gem pack, and from then on
                        // every duplicate converts.
                        if (SaveGameInventory.Instance.itemsList[j].ItemId == rewardId)
                        {
                            if (SkillEffects.Instance.allData.ContainsKey(rewardId))
                            {
                                int previousNum = SavePlayerObtainEquipeCount.Instance.GetData(rewardId);
                                if (previousNum < 3)
                                {
                                    Yodo1SdkManager.Instance.SwrveAnalyticsData("SkillEffect.UpgradeEffectFromEquipment", null);
                                    SavePlayerObtainEquipeCount.Instance.SetData(rewardId, ++previousNum);
                                }
                                Debug.LogError("id " + rewardId + " count " + previousNum + " get count " + SavePlayerObtainEquipeCount.Instance.GetData(rewardId));
                                upgradeItems[i] = rewardId;
                                if (previousNum > 2)
                                {

                                    rewardId = "GemPack" + rarity;
                                }
                                isSame = true;
                                break;
                            }
                            else
                            {
                                // An owned duplicate with no skill-effect data becomes a gem pack
                                // of the same rarity at once, and upgradeItems keeps the original
                                // id.
                                upgradeItems[i] = rewardId;
                                rewardId = "GemPack" + rarity;
                                isSame = true;
                                break;
                            }
                        }
                    }
                    //检查是否重复
                    if (!isSame && rewardChestInfo[i].item == "Equipment" || rewardChestInfo[i].item == "Rune")
                    {
                        // Compares this slot's id against ids already collected earlier in this
                        // opening and converts a repeat into a gem pack.
                        for (int j = 0; j < i; j++)
                        {
                            if (itemIDs[j] == rewardId)
                            {
                                upgradeItems[i] = rewardId;
                                rewardId = "GemPack" + rarity;
                                break;
                            }
                        }
                    }
                }

                itemIDs.Add(rewardId);
            }
        }


        // With no ids at all the failure callback runs, and the chest is neither granted nor
        // spent.
        if (itemIDs == null || itemIDs.Count == 0)
        {
            a_onFailedUse();
            return;
        }

        //give the player their spoils
        List<string> rewardIDs = new List<string>();

        // Each id is tried both as a catalog item and as a bundle. An id found in both is granted
        // twice, and an id found in neither is only logged. For that reason rewardIDs can differ
        // in length from itemIDs.
        for (int i = 0; i < itemIDs.Count; i++)
        {
            ShopItemInfo item = ShopItems.Instance.GetShopItemInfo(itemIDs[i]);
            if (item == null)
            {
                Debug.Log("reward id for shop item is null, try shopBundle next");
            }
            else
            {
                ItemInfo shopItem = this.AddItem(item);
                // Owned runes, recognised by the "RUNE" id prefix, are also registered with the
                // rune manager.
                if (shopItem.ItemId.StartsWith("RUNE")) RuneManager.AddOwnedRune(shopItem);
                rewardIDs.Add(shopItem.ItemId);

            }

            if (!ShopBundles.Instance.bunldesDic.ContainsKey(itemIDs[i]))
            {
                Debug.Log("reward id for shop bundle is null");
            }
            else
            {
                ShopBundleInfo bundle = ShopBundles.Instance.bunldesDic[itemIDs[i]];
                // The bundle's content type must be an exact CurrencyTypes name, or Enum.Parse
                // throws. The flag is left false, so coin bundles count toward the coin task.
                this.AddCurrency((CurrencyTypes)Enum.Parse(typeof(CurrencyTypes), bundle.bundleContentType), bundle.bundleContentAmount);
                rewardIDs.Add(bundle.itemID);
            }
        }

        // The chest is spent only after all grants succeed; Free chests are never deducted.
        switch (a_chestType)
        {
            case ChestTypes.Common:
                SaveGameInventory.Instance.AddCurrency(CurrencyTypes.CommonChests, -1);
                break;
            case ChestTypes.Epic:
                SaveGameInventory.Instance.AddCurrency(CurrencyTypes.EpicChests, -1);
                break;
            case ChestTypes.Legendary:
                SaveGameInventory.Instance.AddCurrency(CurrencyTypes.LegendaryChests, -1);
                break;
            case ChestTypes.Rare:
                SaveGameInventory.Instance.AddCurrency(CurrencyTypes.RareChests, -1);
                break;
            case ChestTypes.Free:
                break;
        }



        // Passes the granted ids, the per-slot upgrade list, an empty string and whether the chest
        // was free.
        a_onSuccessfulUse(rewardIDs, upgradeItems, "", isFreeChest);
    }


    /// <summary>
    /// Class matching ignores case. Items whose ids start with the four listed prefixes are
    /// excluded. Every given tag must be present, so an empty tags array accepts every item of that
    /// class.
    /// </summary>
    private List<ShopItemInfo> GetMatchingCatalogItems(string[] tags, string itemClass)
    {
        string itemClassLower = itemClass.ToLower();
        List<ShopItemInfo> matchedItems = new List<ShopItemInfo>();

        var itemsInfoList = ShopItems.Instance.itemsInfoList;
        foreach (ShopItemInfo item in itemsInfoList)
        {
            if
            (
                item.itemClass != null &&
                item.itemClass.ToLower() == itemClassLower &&
                !item.itemID.StartsWith("PODIUM") &&
                !item.itemID.StartsWith("FACE") &&
                !item.itemID.StartsWith("HAT") &&
                !item.itemID.StartsWith("TAIL")
            )
            {
                bool containsTags = true;
                for (int i = 0; containsTags && i < tags.Length; ++i)
                {
                    containsTags &= item.tags.Contains(tags[i]);
                }
                if (containsTags)
                {
                    matchedItems.Add(item);
                }
            }
        }
        return matchedItems;
    }

    /// <summary>
    /// Counts owned copies whose ItemId contains the substring, with case-sensitive ordinal
    /// matching; "RUNE" counts every copy whose id includes it.
    /// </summary>
    public int GetTotalMatchingInventoryItems(string a_itemIdSubstring)
    {
        int count = 0;
        for (int i = 0; i < itemsList.Count; i++)
        {
            if (itemsList[i].ItemId.Contains(a_itemIdSubstring))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Currency is credited only when an instance with that id was removed, and the failure
    /// callback leaves balances untouched. Coin sales count toward the coin task, because
    /// AddCurrency is called with its default flag.
    /// </summary>
    public void SellInventoryItem(CurrencyTypes a_currency, int a_returnedCurrencyAmount, string a_itemInstanceId, Action a_onSuccessfulSell = null, Action a_onFailedSell = null)
    {
        if (DeleteItem(a_itemInstanceId))
        {
            AddCurrency(a_currency, a_returnedCurrencyAmount);
            if (a_onSuccessfulSell != null) a_onSuccessfulSell();
        }
        else
        {
            if (a_onFailedSell != null) a_onFailedSell();
        }
    }

}

#region data types

/// <summary>
/// Only DisplayName, ItemClass, ItemId and ItemInstanceId are filled by AddItem in this file; the
/// other fields keep their default values there.
/// </summary>
[Serializable]
public class ItemInfo
{
    /// <summary>
    /// Unique annotation describing purpose of the item (e.g. what it is intended to be used for)
    /// </summary>
    public string Annotation;

    /// <summary>
    /// Unique ItemId values for all items which will be added to the player inventory when the item
    /// is consumed. If the list has more than one item, a ResultItemId must be specified to identify
    /// which item will be returned. Bundles cannot contain other bundles.
    /// </summary>
    public List<string> BundleContents;

    /// <summary>
    /// Unique ItemInstanceId value for the original bundle (this bundle was added to the player
    /// inventory as the result of a previous purchase, but the items in the bundle were not granted; if
    /// the bundle contents have a defined RandomTable configuration, the items will be added to the
    /// player inventory when the catalog version of the bundle is executed)
    /// </summary>
    public string BundleParent;

    /// <summary>
    /// Catalog version for the inventory item, when this instance was created.
    /// </summary>
    public string CatalogVersion;

    /// <summary>
    /// A set of custom key-value pairs on the catalog item definition. Currently, these keys are
    /// either not available in any CloudScript result or are in an unstructured JSON object.
    /// </summary>
    public Dictionary<string, string> CustomData;

    /// <summary>
    /// Text description of the item, as it will be displayed to players.
    /// </summary>
    public string DisplayName;

    /// <summary>
    /// Timestamp for when this instance will expire.
    /// </summary>
    public DateTime? Expiration;

    /// <summary>
    /// Class to which the item belongs.
    /// </summary>
    public string ItemClass;

    /// <summary>
    /// Unique identifier for this item as it exists in the catalog.
    /// </summary>
    public string ItemId;

    /// <summary>
    /// Unique item identifier for this specific instance of the item.
    /// </summary>
    public string ItemInstanceId;

    /// <summary>
    /// Timestamp for when this instance was purchased.
    /// </summary>
    public DateTime? PurchaseDate; /// <summary>
                                   /// Amount of remaining uses for this item instance. This value is only present if the item
                                   /// definition's "UsageCount" field is nonzero. When this value reaches zero, the item will
                                   /// no longer appear in the inventory list.
                                   /// </summary>
    public int? RemainingUses;

    /// <summary>
    /// If item purchase, the VC currency type purchase.
    /// </summary>
    public string UnitCurrency;

    /// <summary>
    /// If item purchase, the VC cost to purchase the item.
    /// </summary>
    public uint UnitPrice;

    /// <summary>
    /// If this is non-null, then this is the number of uses that would be added back to
    /// the item's remainingUsesCount if CommitStatisticChanges is true.
    ///
    /// This is non-null in the response if CommitStatisticChanges is false (the statistic updates had not yet been applied)
    /// If CommitStatisticChanges is true, it means that the inventory was updated already and therefore
    /// remainingUsesCount would not have been updated already.
    /// </summary>
    public int? UsesIncrementedBy;
}

//==========================SaveGamePlayerData==========================
public class SaveGamePlayerData : SaveGameBase<SaveGamePlayerData>
{
    /// <summary>
    /// A string-to-string map whose JSON is the whole save string for this object.
    /// </summary>
    public SerializableDictionary<string, string> m_playerData;

    public SaveGamePlayerData()
    {
        m_playerData = new SerializableDictionary<string, string>();
    }

    public override string ToString()
    {
        return UnityEngine.JsonUtility.ToJson(m_playerData);
    }

    public override void FromString(string _data)
    {
        m_playerData = UnityEngine.JsonUtility.FromJson<SerializableDictionary<string, string>>(_data);
    }

    public override string EncodeKey
    {
        get
        {
            return "SaveGamePlayerData";
        }
    }

    /// <summary>
    /// SetData overwrites any existing key and does not save by itself.
    /// </summary>
    public bool HasData(string a_key)
    {
        return m_playerData.ContainsKey(a_key);
    }

    public void SetData(string a_key, string a_value)
    {
        m_playerData[a_key] = a_value;
    }

    /// <summary>
    /// Returns null for a missing key, unlike SaveGamePlayerStats.GetString, which returns an empty
    /// string.
    /// </summary>
    public string GetData(string a_key)
    {
        if (HasData(a_key))
        {
            return m_playerData[a_key];
        }
        return null;
    }
}

public class PlayerDataKeys
{
    /// <summary>
    /// Key names for SaveGamePlayerData. They are static but not readonly, so assigning to them
    /// changes the keys used everywhere.
    /// </summary>
    public static string achievements = "Achievements"; //成就达成数组  下标表示成就id， value表示 -1表示没开启，0表示1阶段，1表示2阶段 2表示3阶段 3表示4阶段
    public static string achievementProgress = "AchievementProgress"; //成就进度数组 下标表示成就id， value表示进度值
    public static string medals = "Medals"; //存储已经领取的勋章Id数组
    public static string productPurchase = "ProductPurchase"; //真实货币消费时本地为了获得商品
    public static string BackupOrderID = "BackupOrderID"; //当真实货币消费时，本地写入订单id备份

    /// <summary>
    /// The four keys below carry no format note here.
    /// </summary>
    public static string DailyAnalyticsData = "DailyAnalyticsData";
    public static string RegistrationTime = "RegistrationTime";
    public static string activityTaskState = "activityTaskState";
    public static string activityTaskProgress = "activityTaskProgress";

}

#endregion


//==========================SaveGamePlayerStats==========================
public class SaveGamePlayerStats : SaveGameBase<SaveGamePlayerStats>
{

    /// <summary>
    /// Every stat is stored as a string, and numbers are parsed again on each read.
    /// </summary>
    public SerializableDictionary<PlayerProfileStats, string> m_stats;

    public SaveGamePlayerStats()
    {
        m_stats = new SerializableDictionary<PlayerProfileStats, string>();
    }

    public override string ToString()
    {
        return UnityEngine.JsonUtility.ToJson(m_stats);
    }

    public override void FromString(string _data)
    {
        m_stats = UnityEngine.JsonUtility.FromJson<SerializableDictionary<PlayerProfileStats, string>>(_data);
    }

    public override string EncodeKey
    {
        get
        {
            return "SaveGamePlayerStats";
        }
    }

    /// <summary>
    /// Adds the key when it is missing and overwrites it otherwise.
    /// </summary>
    public void SetValue(PlayerProfileStats a_key, string a_value)
    {
        if (HasStat(a_key))
        {
            m_stats[a_key] = a_value;
            return;
        }

        m_stats.Add(a_key, a_value);

    }

    /// <summary>
    /// Adds to the parsed current value, so "7" plus 3 stores "10". A stored value that cannot be
    /// parsed as an int, such as "abc" or a number outside int range, is replaced by the added
    /// amount alone, here "3".
    /// </summary>
    public void AddInt(PlayerProfileStats a_key, int a_value)
    {
        if (HasStat(a_key))
        {
            try
            {
                int total = int.Parse(m_stats[a_key]);
                total += a_value;
                m_stats[a_key] = total.ToString();
                return;
            }
            catch
            {
                m_stats[a_key] = a_value.ToString();
                return;
            }
        }
        m_stats.Add(a_key, a_value.ToString());
    }

    public bool HasStat(PlayerProfileStats a_key)
    {
        return m_stats.ContainsKey(a_key);
    }

    public string GetString(PlayerProfileStats a_key)
    {
        if (HasStat(a_key))
        {
            return m_stats[a_key];
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the default when the key is missing or cannot be parsed; "12" gives 12, and "1.5"
    /// gives a_defaultValue.
    /// </summary>
    public int GetInt(PlayerProfileStats a_key, int a_defaultValue)
    {
        if (HasStat(a_key))
        {

            try
            {
                int result = int.Parse(m_stats[a_key]);
                return result;
            }
            catch
            {
                return a_defaultValue;
            }
        }
        return a_defaultValue;
    }
}
//==========================SaveGamePlayerStats==========================

//==========================Anim Skill==========================
public class AbilityDirectionIndicator : MonoBehaviour
{
    /// <summary>
    /// The angle area and the inner circle are shown one at a time; Hide turns both off.
    /// </summary>
    [SerializeField]
    private AngleArea angleAreaJumpAttack;

    [SerializeField]
    private GameObject innerCircle;

    public void ShowAngleArea(float _angle, float _radius)
    {
        angleAreaJumpAttack.gameObject.SetActive(true);
        innerCircle.SetActive(false);
        angleAreaJumpAttack.SetAngleArea(_angle, _radius);
    }

    public void Hide()
    {
        angleAreaJumpAttack.gameObject.SetActive(false);
        innerCircle.SetActive(false);
    }

    /// <summary>
    /// Scales this whole indicator transform; the scale remains after Hide and is not reset by
    /// ShowAngleArea.
    /// </summary>
    public void ShowInnerCircle(Vector3 v3)
    {
        angleAreaJumpAttack.gameObject.SetActive(false);
        innerCircle.SetActive(true);
        this.transform.localScale = v3;
    }
}
public class AngleArea : MonoBehaviour
{
    [SerializeField]
    private Material m_material;

    /// <summary>
    /// Only the radius is applied, as a uniform scale, so a radius of 3 gives a scale of (3, 3, 3).
    /// </summary>
    public void SetAngleArea(float _angle, float _radius)
    {
        transform.localScale = Vector3.one * _radius;
    }
}
public class Fireball : MonoBehaviour
{
    [SerializeField]
    private GameObject m_castPFX;
    [SerializeField]
    private GameObject m_destroyPFX;

    /// <summary>
    /// Stays at 1 until the owner's controller is resolved; stats read before then use level 1.
    /// </summary>
    private int level = 1;
    private bool m_isDead;
    private int m_ownerID;
    private Controller m_controller;

    /// <summary>
    /// A shared registry of live fireballs, created on first Awake, with each fireball added in
    /// Awake and removed in OnDestroy.
    /// </summary>
    public static List<Fireball> instances;

    private void Awake()
    {
        if (instances == null)
        {
            instances = new List<Fireball>();
        }
        instances.Add(this);
        // During the bot-fireball tutorial step the fireball gets a trigger sphere, and Start also
        // skips its timed destruction, so it remains until something else destroys it, for example
        // through destoryFire.
        if (SaveGameManager.showTutorial && TutorialManager.instance.step is TutorialStep_BotWithFireball)
        {
            var c = gameObject.AddComponent<SphereCollider>();
            c.isTrigger = true;
            c.radius = 1.5f;
            c.center = new Vector3(0, 0.46f, 0);
            Debug.LogError(" add collider");
        }
    }

    /// <summary>
    /// When the owner's controller is not available yet, it is polled every frame. Update returns
    /// early until the controller is found, so the fireball holds still meanwhile.
    /// </summary>
    public void InitWithOwnerID(int a_id)
    {

        m_ownerID = a_id;
        m_controller = Controller.GetControllerFromIndex(m_ownerID);
        if (m_controller)
        {
            level = m_controller.abilityLevel;
        }
        else
        {
            StartCoroutine(DelayedSetController(m_ownerID));
        }
    }

    /// <summary>
    /// Checks once per frame and never gives up; the coroutine ends when the controller appears or
    /// when this component is destroyed.
    /// </summary>
    IEnumerator DelayedSetController(int a_playerId)
    {
        while (m_controller == null)
        {
            yield return null;
            m_controller = Controller.GetControllerFromIndex(m_ownerID);
        }
        level = m_controller.abilityLevel;
    }

    private void OnDestroy()
    {
        instances.Remove(this);
    }

    /// <summary>
    /// The lifetime is read here from the current level. If the controller is resolved only after
    /// Start, the lifetime uses level 1 even though later damage uses the owner's level.
    /// </summary>
    private void Start()
    {
        // The fire sound plays only if the owner's controller is already resolved by the first frame.
        if (m_controller != null && !m_controller.isBot)
        {
            AudioController.Play("Player_Ability_Fireball_Fire");
        }
        else if (m_controller != null)
        {
            AudioController.Play("NPC_Ability_Fireball_Fire", transform.position);
        }
        m_isDead = false;

        if (!(SaveGameManager.showTutorial && TutorialManager.instance.step is TutorialStep_BotWithFireball))
        {
            Destroy(this.gameObject, FireballAbilityStats.Instance.GetLifeTime(level));
        }

    }

    /// <summary>
    /// Fires on every deactivation, including a hit and destruction while still active, so the
    /// impact effect and camera shake also play when the lifetime expires.
    /// </summary>
    private void OnDisable()
    {
        SpawnDestroyPFX();
        CameraShake.instance.StartCameraShakeAtPosition(StaticStrings.CameraShakes.fireball, transform.position);
    }

    private void Update()
    {
        if (TutorialManager.instance.touchTutorialFire)
        {
            return;
        }
        if (m_isDead || m_controller == null)
        {
            return;
        }

        // The distance covered this frame; at a speed of 20 and a frame time of 0.02 it is 0.4
        // units, and each cast below covers exactly that span so the fireball cannot skip past a
        // target.
        float distance = FireballAbilityStats.Instance.GetSpeed(level) * Time.deltaTime;

        // Check to see if fireball is hitting Player.
        RaycastHit[] hits = Physics.SphereCastAll(transform.position, FireballAbilityStats.Instance.GetRadius(level), transform.forward, distance, 2304, QueryTriggerInteraction.Collide);
        for (int i = 0; i < hits.Length; ++i)
        {
            // The first valid player hit ends the fireball: the owner is never hit, and teammates
            // are never hit when teams are on.
            Player player = hits[i].collider.GetComponent<Player>();
            if (player != null)
            {
                // Check PlayerID to be sure the fire isn't hitting self.
                if (player.controller.PlayerId != m_ownerID)
                {
                    // Check team to be sure it isn't hitting teammates.
                    if (!GameModeManager.instance.teamsEnabled || player.controller.team != m_controller.team)
                    {
                        m_isDead = true;
                        if (!m_controller.isBot)
                        {
                            AudioController.Play("Player_Ability_Fireball_Impact", transform.position);
                        }
                        else
                        {
                            AudioController.Play("NPC_Ability_Fireball_Impact", transform.position);
                        }
                        // The level's base damage is raised by 1% per modifier point, so a base of
                        // 100 with a modifier of 25 gives 125.
                        float damage = FireballAbilityStats.Instance.GetDamage(level) * (1 + .01f * m_controller.GetAbilityMetaLevelModifier(Warrior.Ability.EAbilityType.Fireball));
                        player.TakeDamage(damage, m_controller, Player.DamageTypes.Fireball, Vector3.zero, 0);
                        // Deactivating at once hides the fireball and runs OnDisable effects, and
                        // m_isDead blocks further hits until the delayed destroy.
                        gameObject.SetActive(false);

                        if (!m_controller.isBot	&&
						    !GameModeManager.instance.inTutorial)
                        {
                            AchievementManager.OnPlayerHitWithAbility(Warrior.Ability.EAbilityType.Fireball);
                        }

                        Destroy(gameObject, 5f);
                        return;
                    }
                }
            }
        }

        hits = Physics.SphereCastAll(transform.position, FireballAbilityStats.Instance.GetRadius(level), transform.forward, distance, 8192, QueryTriggerInteraction.Collide);

        for (int i = 0; i < hits.Length; ++i)
        {
            // The crate is looked up on the collider's parent, so every collider on this mask must
            // have a parent transform. Crates are hit without any owner or team check.
            StatPipCrate player = hits[i].collider.transform.parent.GetComponent<StatPipCrate>();
            if (player != null)
            {
                m_isDead = true;
                if (!m_controller.isBot)
                {
                    AudioController.Play("Player_Ability_Fireball_Impact", transform.position);
                }
                else
                {
                    AudioController.Play("NPC_Ability_Fireball_Impact", transform.position);
                }
                float damage = FireballAbilityStats.Instance.GetDamage(level) * (1 + .01f * m_controller.GetAbilityMetaLevelModifier(Warrior.Ability.EAbilityType.Fireball));
                player.TakeDamage(damage, m_controller, Player.DamageTypes.Fireball);
                gameObject.SetActive(false);

                Destroy(gameObject, 5f);
                return;
            }
        }

        // Check to see if fireball is hitting enviornment.
        if (Physics.Raycast(transform.position, transform.forward, distance, 262656, QueryTriggerInteraction.Ignore))
        {
            gameObject.SetActive(false);
            Destroy(gameObject, 5f);
        }

        // Move the fireball.
        transform.position = transform.position + transform.forward * distance;
    }

    /// <summary>
    /// A missing destroy prefab is allowed and simply skips the effect.
    /// </summary>
    private void SpawnDestroyPFX()
    {
        if (m_destroyPFX == null)
        {
            return;
        }
        Instantiate(m_destroyPFX, transform.position, transform.rotation);
    }

    /// <summary>
    /// Schedules destruction 0.5 seconds later; as a destruction that happens while the object is
    /// active, it also runs OnDisable effects.
    /// </summary>
    public void destoryFire()
    {
        Destroy(gameObject, 0.5f);
    }
}
//==========================Anim Skill==========================
