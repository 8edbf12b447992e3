/*
 * Groups child badges under a category badge that shows while its own category id is pending or
 * any child is visible. Children join through AddChild and report changes through
 * ChildIconRemoved, which drops the category from the pending list once no child is visible.
 * onRefrensh separately toggles a warning object for the loadout entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotiIconWithChildren : NotiIcon
{
    [SerializeField] ParentIcons iconId;
    protected List<NotiIcon> childIcons = new List<NotiIcon>();
    [SerializeField] Text totalText;
    [SerializeField] GameObject warnningTotal;
    public static Action<NotiIconWithChildren> InitDelegate;
    void OnEnable()
    {
        // Subscribed while enabled; OnDisable removes only this subscriber.
        InitDelegate += Init;
        onRefrensh();
    }
    public void onRefrensh()
    {
        if (!warnningTotal)
            return;
        // For MainMenu_Loadout the warning shows while any catalogue item is pending; before
        // loading it is left unchanged, and every other id hides it.
        if (iconId == ParentIcons.MainMenu_Loadout && (catalogueItemsNotYetSelected == null || catalogueItemsNotYetSelected.Count > 0))
        {
            if (catalogueItemsNotYetSelected == null)
                return;
            warnningTotal.SetActive(true);
        }
        else
        {
            warnningTotal.SetActive(false);
        }
    }
    void OnDisable()
    {
        InitDelegate -= Init;
    }
    public override bool ShouldBeVisible()
    {
        if(parentItemsNotYetSelected.Contains(iconId))
        {
            return true;
        }

        return ShouldAnyChildSpawnersBeVisible();
    }

    bool ShouldAnyChildSpawnersBeVisible()
    {
        for(int i = 0; i < childIcons.Count; ++i)
        {
            if(childIcons[i].ShouldBeVisible())
            {
                return true;
            }
        }
        return false;
    }

    public override void ButtonPressed ()
    {
        RefreshState();
    }

    public void AddChild( NotiIcon a_childIcon )
    {
        childIcons.Add(a_childIcon);
        RefreshState();
    }

    public void ChildIconRemoved()
    {
        if(!ShouldAnyChildSpawnersBeVisible())
        {
            // Clearing the category here stops it from keeping the badge up after its last child
            // has been seen.
            parentItemsNotYetSelected.Remove(iconId);
            RefreshState();
            onRefrensh();
        }
    }
}
