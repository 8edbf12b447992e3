/*
 * Keeps a grow-only pool of list items instantiated from a prefab under a parent transform, then
 * populates the first requested count by index and refreshes their selection state; extra items
 * from an earlier, longer list are left untouched.
 */
using UnityEngine;
using I2.Loc;

public class PopupItemSelection : MonoBehaviour
{

    [Header("Hierarchy")]

    [SerializeField]
    Transform listHierarchy = null;


    [Header("Prefabs")]

    [SerializeField]
    GameObject listItemPrefab = null;

    protected EquipListItem[] listItems;



    public virtual void RefreshList(int a_listLength, NotiIconWithChildren a_parentNotiIcon) {
        // if needed create the list items
        if (listItems == null || listItems.Length < a_listLength) {
            // Only slots past the old length get new instances; for example, growing from 3 to 5
            // creates items 3 and 4.
            int existingCount = listItems == null ? 0 : listItems.Length;
            System.Array.Resize(ref listItems, a_listLength);
            for(int i=existingCount; i< a_listLength; i++) {
                EquipListItem equipListItemInstance = Instantiate(listItemPrefab, listHierarchy).GetComponent<EquipListItem>();
                if (equipListItemInstance == null) {
                    // The array has already been resized, so this slot and later ones stay null
                    // after the throw.
                    throw new UnityException("Could not find AbilityListItem component attached to '" + listItemPrefab.name + "'");
                }
                listItems[i] = equipListItemInstance;
            }
        }

        // populate the list items
        for(int i = 0; i < a_listLength; i++) {
            // Each item receives its index and the shared parent notification icon before its
            // selection is refreshed.
            listItems[i].Populate(i, a_parentNotiIcon);
            listItems[i].RefreshSelected();
        }
    }
	

}
