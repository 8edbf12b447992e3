/*
 * Tracks which catalogue items and parent categories the player has not yet viewed, and shows a
 * spawned badge on each UI element while its entry is pending. Two static lists hold the pending
 * ids shared by every icon; DeserializeItemsNotYetSelected must run first, because OnEnable skips
 * refreshing until the catalogue list exists and the setters and ShouldBeVisible overrides read
 * the lists directly. Subclasses decide visibility and what a press clears, and RefreshState then
 * spawns or destroys the badge and, when it changed, asks the parent icon to recheck its own.
 * SerializeItemsNotYetSelected writes both lists back as colon-joined strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public abstract class NotiIcon : MonoBehaviour
{
    public enum ParentIcons
    {
        None,
        Equipment_Color,
        Equipment_Weapons,
        Equipment_Hats,
        Equipment_Faces,
        Equipment_Tails,
        MainMenu_Upgrades,
        MainMenu_Loadout,
        Upgrades_Abilities,
        Upgrades_Skills,
        Upgrades_Runes,
        Equipment_Pack
    }

    /// <summary>
    /// Set by Init; any badge change on this icon makes the parent recompute whether it still has a
    /// visible child.
    /// </summary>
    internal NotiIconWithChildren parentNotificationIcon;

    protected GameObject spawnedIcon;
    /// <summary>
    /// Stays null until DeserializeItemsNotYetSelected runs, so null means the saved state is not
    /// loaded yet.
    /// </summary>
    protected static List<string> catalogueItemsNotYetSelected = null;
    protected static List<ParentIcons> parentItemsNotYetSelected;

    public abstract bool ShouldBeVisible();
    public abstract void ButtonPressed();

    void OnEnable()
    {
        if(catalogueItemsNotYetSelected == null)
        {
            return;
        }
        RefreshState();
    }

    public void RefreshState()
    {
        // Records whether the badge was created or destroyed in this call; if nothing changed the
        // parent is not notified.
        bool refreshedChild = false;
        if(ShouldBeVisible())
        {
            if(spawnedIcon == null)
            {
                spawnedIcon = Instantiate( Global.settings.uiNotificationPrefab, transform );
                refreshedChild = true;
            }
        }
        else if(spawnedIcon != null)
        {
            Destroy(spawnedIcon);
            spawnedIcon = null;
            refreshedChild = true;
        }
        // The parent is told on both spawn and removal; ChildIconRemoved only clears the parent's
        // pending entry when no child is still visible.
        if(refreshedChild && parentNotificationIcon != null)
        {
            parentNotificationIcon.ChildIconRemoved();
            parentNotificationIcon.onRefrensh ();
        }
    }

    public void Init(NotiIconWithChildren a_parentNotificationIcon)
    {
        parentNotificationIcon = a_parentNotificationIcon;
        if(parentNotificationIcon != null)
        {
            parentNotificationIcon.AddChild(this);
        }
        // Registering with the parent first lets the parent's refresh in AddChild count this child
        // before this badge is computed.
        RefreshState();
    }

    public static void DeserializeItemsNotYetSelected()
    {
        catalogueItemsNotYetSelected = new List<string>();
        string itemListStr = PlayfabPrefs.GetString("CatalogueItemsNotYetSelected", "");
        if(!string.IsNullOrEmpty(itemListStr))
        {
            // Entries are separated by ':'; for example "a:b" yields the ids a and b.
            string[] splits = itemListStr.Split(new []{ ':'});
            for(int i = 0; i < splits.Length; ++i)
            {
                catalogueItemsNotYetSelected.Add(splits[i]);
            }
        }
        parentItemsNotYetSelected = new List<ParentIcons>();
        itemListStr = PlayfabPrefs.GetString("ParentItemsNotYetSelected", "");
        if(!string.IsNullOrEmpty(itemListStr))
        {
            string[] splits = itemListStr.Split(new []{ ':'});
            for(int i = 0; i < splits.Length; ++i)
            {
                parentItemsNotYetSelected.Add(Helpers.ParseEnum<ParentIcons>(splits[i]));
            }
        }
    }

    public static void SerializeItemsNotYetSelected()
    {
        // Returning here keeps lists that were never loaded from being written over the saved
        // strings.
        if(catalogueItemsNotYetSelected == null)
        {
            return;
        }
        StringBuilder builder = new StringBuilder();
        for(int i = 0; i < catalogueItemsNotYetSelected.Count; ++i)
        {
            if(i > 0)
            {
                builder.Append(":");
            }
            builder.Append(catalogueItemsNotYetSelected[i]);
        }
        PlayfabPrefs.SetString("CatalogueItemsNotYetSelected", builder.ToString(), true);
        // Resets the builder so the parent string does not start with the catalogue ids.
        builder.Length = 0;
        for(int i = 0; i < parentItemsNotYetSelected.Count; ++i)
        {
            if(i > 0)
            {
                builder.Append(":");
            }
            builder.Append(parentItemsNotYetSelected[i]);
        }
        PlayfabPrefs.SetString("ParentItemsNotYetSelected", builder.ToString(), true);
    }

    public static void SetCatalogueItemNotSelected(string a_itemId)
    {
        // Duplicates are skipped, so each id is held once and a single Remove in ButtonPressed
        // clears it.
        if(!catalogueItemsNotYetSelected.Contains(a_itemId))
        {
            catalogueItemsNotYetSelected.Add(a_itemId);
        }
    }

    public static void SetParentItemNotSelected(ParentIcons a_iconId)
    {
        if(!parentItemsNotYetSelected.Contains(a_iconId))
        {
            parentItemsNotYetSelected.Add(a_iconId);
        }
    }
}
