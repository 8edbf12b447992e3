/*
 * Base for selectable list entries. Populate stores the entry's index and parent notification
 * icon, then turns the selection highlight on or off according to the subclass's ShouldBeSelected.
 */
using UnityEngine;

public abstract class EquipListItem : MonoBehaviour
{
    [SerializeField]
    GameObject selectedHierarchy;
    public NotiIconWithCatalogItem notiIcon;
    protected int index;
    protected NotiIconWithChildren parentNotiIcon;

    public abstract void IconSelected();
    protected abstract bool ShouldBeSelected();

    public virtual void Populate(int a_index, NotiIconWithChildren a_parentNotiIcon)
    {
        index = a_index;
        parentNotiIcon = a_parentNotiIcon;

        RefreshSelected();
    }

    public virtual void RefreshSelected()
    {
        selectedHierarchy.SetActive(ShouldBeSelected());
    }
}
