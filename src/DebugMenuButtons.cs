/*
 * Debug menu actions that grant currencies, raise the player level and Elo, start test matches and
 * unlock equipment in the saved inventory. A level-up first adds the stat bonus difference between
 * the current and the next level to the save data, and only then writes the new level. Equipment
 * unlocking walks the settings list for one equipment type, skips two default items, adds each
 * item's shop entry to the inventory and finally rebuilds the equip menu list.
 */
using UnityEngine;
using dalratra;
using Newtonsoft.Json;
using System;


public class DebugMenuButtons : MonoBehaviour

{



    public enum EquipmentTypes
    {
        PACK,
        WEAPON,
        COLOR,
        HAT,
        FACE,
        TAIL,
        PODIUM,
    }

    /// <summary>
    /// Each currency button adds a_amount of one currency through SaveGameInventory, while AddChest
    /// always adds a single rare chest.
    /// </summary>
    public void AddGems(int a_amount)
    {
        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, a_amount);
    }



    public void AddCoins(int a_amount)
    {
        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Coins, a_amount);
    }



    public void AddPowerBlobs(int a_amount)
    {
        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.PowerBlobs, a_amount);
    }



    public void AddChest()
    {
        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.RareChests, 1);
    }



    /// <summary>
    /// addDamageAndhealth reads the level before it is raised, so it must run before SetStat.
    /// Swapping the two calls would apply the bonus step of the following level instead.
    /// </summary>
    public void AddLevel()
    {
        //增加HP，baseDamage
        addDamageAndhealth();
        // 更新player的level信息
       PlayerProfile.SetStat(PlayerProfileStats.Level, PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0) + 1);


    }

    //升级后应该把基础数值作用于玩家身上。每次升级都会增加属性，所以我们需要求出升级带来的属性差值
    private void addDamageAndhealth()
    {
        int CurrentRootLevel = PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0);
        Debug.LogError("当前等级"+ CurrentRootLevel);
        // As an example, at level 3 with damage bonuses of 10 for level 3 and 12 for level 4,
        // addDamage is 2 and DamageBonus grows by 2.
        int addDamage = OutOfGameXPStats.Instance.GetDamageBonusForLevel(CurrentRootLevel+1) - OutOfGameXPStats.Instance.GetDamageBonusForLevel(CurrentRootLevel);
        int addhealth = OutOfGameXPStats.Instance.GetHealthBonusForLevel(CurrentRootLevel+1) - OutOfGameXPStats.Instance.GetHealthBonusForLevel(CurrentRootLevel);
        // Only positive differences are added, so a level step with an equal or lower bonus leaves
        // the saved totals unchanged.
        if(addDamage>0)
        {
            Debug.LogError("add attackDemage "+ addDamage);
            SaveGameManager.DamageBonus += addDamage;

        }
        if (addhealth > 0)
        {
            Debug.LogError("add HealthBonus " + addhealth);
            SaveGameManager.HealthBonus += addhealth;


        }
    }



    public void AddElo()
    {
        // Icons are checked in list order, and the first one whose Elo is strictly above the
        // current value is written. If none is higher, Elo stays as it is.
        int Elo = PlayerProfile.GetElo(false);
        for (int i = 0; i < LevelIconStats.Instance.levelIcons.Count; i++)
        {
            //找一个leveliconstat的elo比现在玩家的elo更大的，比如Elo=11，找到的是Elo=20的
            if (LevelIconStats.Instance.levelIcons[i].elo > Elo)
            {
                PlayerProfile.SetStat(PlayerProfileStats.Elo, LevelIconStats.Instance.levelIcons[i].elo);
                return;
            }   
        }
    }



    public void PlayOffline()
    {
        PhotonNetworkManager.instance.StartSinglePlayerGame();
    }



    public void PlayBattleRoyale()
    {
        PanelManager.Instance.EnableScreen(PanelID.SearchingForGame);
        PanelManager.Instance.DisableScreen(PanelID.MainMenu);
        Menu.instance.PlayGame(GameModeManager.GameMode.BATTLE_ROYALE, false);
    }



    public void PlayBattleRoyaleNoBots()
    {
        PanelManager.Instance.EnableScreen(PanelID.SearchingForGame);
        PanelManager.Instance.DisableScreen(PanelID.MainMenu);
        // This uses the same flow as PlayBattleRoyale, with true passed as the third argument of
        // PlayGame.
        Menu.instance.PlayGame(GameModeManager.GameMode.BATTLE_ROYALE, false, true);
    }

    public void UnlockEquip()
    {
        UnLockAllEquip();
    }

    // 把所有的付费的特异性，和基座装备解锁了
    public static void UnLockAllEquip()
    {
        // Only weapons, colours and packs are unlocked here. Hats, faces, tails and podiums are
        // handled by EquipMentItem but are not requested.
        EquipMentItem(EquipmentTypes.WEAPON);
        EquipMentItem(EquipmentTypes.COLOR);
        EquipMentItem(EquipmentTypes.PACK);
    }

    /// <summary>
    /// 解锁装备，根据装备类型
    /// </summary>
    /// <param name="currentType"></param>
    private static void EquipMentItem(DebugMenuButtons.EquipmentTypes currentType)
    {
        int itemsListCount = 0;
        UnlockableBase item;

        // The first switch only finds the list length for the type, and the loop below switches
        // again to fetch each element. The default branch throws for any value outside the handled
        // types.
        switch (currentType)
        {
            case DebugMenuButtons.EquipmentTypes.COLOR:
                itemsListCount = Global.settings.colours.Length;
                break;
            case DebugMenuButtons.EquipmentTypes.WEAPON:
                itemsListCount = Global.settings.weaponsSingleHanded.Length;
                break;
            case DebugMenuButtons.EquipmentTypes.HAT:
                itemsListCount = Global.settings.hats.Length;
                break;
            case DebugMenuButtons.EquipmentTypes.FACE:
                itemsListCount = Global.settings.faces.Length;
                break;
            case DebugMenuButtons.EquipmentTypes.TAIL:
                itemsListCount = Global.settings.tails.Length;
                break;
            case DebugMenuButtons.EquipmentTypes.PODIUM:
                itemsListCount = Global.settings.podiums.Length;
                break;
            case DebugMenuButtons.EquipmentTypes.PACK:
                itemsListCount = PackItemStats.packItemStats.Length;
                break;
            default:
                throw new UnityException("Unhandled Equipment Type " + currentType);
        }

        for (int i = 0; i < itemsListCount; i++)
        {
            switch (currentType)
            {
                case DebugMenuButtons.EquipmentTypes.COLOR:
                    item = Global.settings.colours[i];
                    break;
                case DebugMenuButtons.EquipmentTypes.WEAPON:
                    item = Global.settings.weaponsSingleHanded[i];
                    break;
                case DebugMenuButtons.EquipmentTypes.HAT:
                    item = Global.settings.hats[i];
                    break;
                case DebugMenuButtons.EquipmentTypes.FACE:
                    item = Global.settings.faces[i];
                    break;
                case DebugMenuButtons.EquipmentTypes.TAIL:
                    item = Global.settings.tails[i];
                    break;
                case DebugMenuButtons.EquipmentTypes.PODIUM:
                    item = Global.settings.podiums[i];
                    break;
                case DebugMenuButtons.EquipmentTypes.PACK:
                    // Packs have no UnlockableBase in settings, so a temporary one carrying only
                    // the pack id is built for the shop lookup.
                    item = new UnlockableBase();
                    item.id = PackItemStats.packItemStats[i].packID;
                    break;
                default:
                    throw new UnityException("Unhandled Equipment Type " + currentType);
            }
            Debug.Log("itemId "+ item.id);
            //Wooden 武器和 Green颜色是默认的，应该算解锁的
            if (item.id == "WEAPON_Wooden" || item.id == "COLOR_Green")
                continue;

            // Each remaining id is resolved to its shop entry, which is then added to the
            // inventory.
            ShopItemInfo info = ShopItems.Instance.GetShopItemInfo(item.id);
            SaveGameInventory.Instance.AddItem(info);
        }
        // The equip menu list is rebuilt once, after all items of this type have been added, so it
        // reflects the new inventory.
        MenuManager.instance.equipMenu.PopulateItemsList();
    }



}
