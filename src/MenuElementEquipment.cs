/*
 * Shows one equipment entry in a selection menu. Populate resolves the shop item (list index 0 is
 * always a free default built locally), then sets rarity, price, and the star and special icons.
 * RefreshState decides whether the item is unlocked, bought with currency, or locked until found
 * in a chest, then moves unlocked entries ahead of locked siblings. SetPurchased records a
 * purchase in the saved inventory and reselects the entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Warrior;
using dalratra;

public sealed class MenuElementEquipment : MenuElement
{
    [Header("Equipment specific")]
    [SerializeField]
    Text costText;
    [SerializeField]
    Text hiddenText;
    [SerializeField]
    NotiIconWithCatalogItem notiIcon;
    [SerializeField]
    GameObject hiddenHierarchy;
    [SerializeField]
    GameObject visibleHierarchy;
    [SerializeField]
    Image m_starIcon;
    [SerializeField]
    Image m_specialIcon;

    /// <summary>
    /// Unlocked means owned or the default entry. LockedCurrency means it can be bought.
    /// LockedChest means it has no price and is not owned.
    /// </summary>
    public enum States
    {
        Unlocked,
        LockedCurrency,
        LockedChest,
    }

    public States state { get; private set; }
    ItemRarities rarity;
    public ItemRarities Rarity { get { return rarity; } }

    public override bool IsUnlocked()
    {
        return state == States.Unlocked;
    }

    public override bool CanBePurchased()
    {
        return state == States.LockedCurrency;
    }

    public bool IsLockedChest()
    {
        return state == States.LockedChest;
    }

    internal override void SetSelected(bool a_selected)
    {
        base.SetSelected(a_selected);

        costText.color = a_selected ? textColorSelected : GetDefaultFgColor();

        if (m_starIcon != null)
        {
            m_starIcon.color = a_selected ? textColorSelected : GetDefaultFgColor();
        }
        if (m_specialIcon != null)
        {
            m_specialIcon.color = a_selected ? textColorSelected : GetDefaultFgColor();
        }
    }

    public override Color GetDefaultFgColor()
    {
        return Global.GetRarityColour(rarity);
    }

    public void Populate(SelectionMenu a_parentMenu, NotiIconWithChildren a_parentNotiIcon, int a_listIndex, SelectionMenuEquipment.EquipmentTypes a_equipmentType, UnlockableBase a_unlockInfo)
    {
        // Index 0 never asks the shop or the notification icon.
        if (a_listIndex == 0)
        {
            // First list item always default
            shopItemInfo = new ShopItemInfo();
            shopItemInfo.itemID = a_unlockInfo.id;
            // Text after the first underscore, so "SWORD_BASIC" gives "BASIC". With no underscore,
            // IndexOf returns -1, so the whole ID is kept.
            shopItemInfo.displayName = a_unlockInfo.id.Substring(a_unlockInfo.id.IndexOf('_') + 1);
            shopItemInfo.itemClass = "common";
            shopItemInfo.currency = "Gems";
            shopItemInfo.currencyAmount = 0;
        }
        else
        {
            // Not the first item
            var id = a_unlockInfo.id;
            shopItemInfo = ShopItems.Instance.GetShopItemInfo(id);
            notiIcon.Init(a_parentNotiIcon, id);
        }

        // On a missing shop entry the method returns before parentMenu and listIndex are set.
        if (shopItemInfo == null)
        {
            Debug.LogError("No playfab item for item: " + a_unlockInfo.id);
            return;
        }

        parentMenu = a_parentMenu;
        listIndex = a_listIndex;
        nameText.text = GUIUtils.GetTermTranslation(shopItemInfo.itemID + "_DISPLAYNAME");
        // Any item class other than the four listed, including "common", maps to Common.
        switch (shopItemInfo.itemClass.ToLower())
        {
            case "rare": rarity = ItemRarities.Rare; break;
            case "legendary": rarity = ItemRarities.Legendary; break;
            case "mythic": rarity = ItemRarities.Mythic; break;
            case "special": rarity = ItemRarities.Special; break;
            default: rarity = ItemRarities.Common; break;

        }
        if (shopItemInfo.currency != null && shopItemInfo.currency.Equals("Gems"))
        {
            gemCost = shopItemInfo.currencyAmount;
        }
        else if (shopItemInfo.currency != null && shopItemInfo.currency.Equals("Coins"))
        {
            coinCost = shopItemInfo.currencyAmount;
        }
        else
        {
            gemCost = 0;
            coinCost = 0;
        }
        // Shows whichever price was set, since only one currency applies per item.
        costText.text = Mathf.Max(gemCost, coinCost).ToString();

        // The star marks items that have an entry in the skill effects data.
        if (dalratra.Singleton<SkillEffects>.Instance.allData.ContainsKey(shopItemInfo.itemID))
        {
            m_starIcon.gameObject.SetActive(true);
        }
        else
        {
            m_starIcon.gameObject.SetActive(false);
        }

        if (rarity == ItemRarities.Special)
        {
            m_specialIcon.gameObject.SetActive(true);
        }
        else
        if (m_specialIcon.gameObject.activeSelf)
        {
            m_specialIcon.gameObject.SetActive(false);
        }
        
        RefreshState();
        SetEquippedAndSelected(false);
    }

    private void RefreshState()
    {

        // Podium items have no chest state. Any podium item that is not owned and is not the
        // default is LockedCurrency, whatever its price, and its cost text stays hidden.
        if (shopItemInfo.itemID.StartsWith("PODIUM"))
        {
            if (listIndex == 0 || SaveGameBase<SaveGameInventory>.Instance.GetItem(shopItemInfo.itemID) != null)
            {
                state = States.Unlocked;
            }
            else
            {
                state = States.LockedCurrency;
            }
            costText.gameObject.SetActive(false);
            hiddenHierarchy.SetActive(false);
            visibleHierarchy.SetActive(true);
            lockedIcon.gameObject.SetActive(state == States.LockedCurrency);
        }
        else
        {
            if (listIndex == 0 || SaveGameBase<SaveGameInventory>.Instance.GetItem(shopItemInfo.itemID) != null)
            {
                state = States.Unlocked;
            }
            else if (gemCost != 0 || coinCost != 0)
            {
                state = States.LockedCurrency;
            }
            else
            {
                state = States.LockedChest;
            }
            costText.gameObject.SetActive(state == States.LockedCurrency);
            lockedIcon.gameObject.SetActive(state == States.LockedChest || state == States.LockedCurrency);
            hiddenHierarchy.SetActive(false);
            visibleHierarchy.SetActive(true);
        }

        SortList();
    }

    /// <summary>
    /// Moves an unlocked entry to the position of the first locked sibling. For example, siblings
    /// [U, L, L, this] become [U, this, L, L]. Locked entries and non-equipment children are left
    /// where they are.
    /// </summary>
    private void SortList()
    {
        if (IsUnlocked())
        {
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                var element = transform.parent.GetChild(i).GetComponent<MenuElementEquipment>();
                if (element != null && !element.IsUnlocked())
                {
                    transform.SetSiblingIndex(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Once the item is added to the inventory, RefreshState sees it as owned and re-sorts it.
    /// OnSelected then makes the parent menu reselect it.
    /// </summary>
    internal void SetPurchased()
    {
        SaveGameBase<SaveGameInventory>.Instance.AddItem(shopItemInfo);
        RefreshState();
        OnSelected();
    }
}
