/*
 * Badge for one catalogue item: shown while its id is pending, and a press removes the id and
 * hides it.
 */
using UnityEngine;

public class NotiIconWithCatalogItem : NotiIcon
{
    string catalogItemId;

    public override bool ShouldBeVisible()
    {
        return !string.IsNullOrEmpty(catalogItemId) && catalogueItemsNotYetSelected.Contains(catalogItemId);
    }

    public void Init( NotiIconWithChildren a_parentNotificationIcon, string a_itemId )
    {
        // Set before base Init, since Init refreshes the badge and ShouldBeVisible reads this id.
        catalogItemId = a_itemId;
        base.Init (a_parentNotificationIcon);
    }

    public override void ButtonPressed ()
    {
        catalogueItemsNotYetSelected.Remove(catalogItemId);
        RefreshState();
    }
}
