/*
 * Base for entries in a SelectionMenu. It stores the list index and parent menu that subclasses
 * fill in, and tells the menu when the entry is clicked. It tints the name and icons for
 * selection, and reads the equipped and selected state back from whether their UI objects are
 * active.
 */
using dalratra;
using UnityEngine;
using UnityEngine.UI;

public abstract class MenuElement : MonoBehaviour
{
    [Header("Hierarchy")]
    [SerializeField]
    protected GameObject selectedImage;
    [SerializeField]
    protected Text nameText;
    [SerializeField]
    protected Image equippedIcon;
    [SerializeField]
    protected Image lockedIcon;


    [Header("Text Label")]
    [SerializeField]
    protected Color textColorSelected = Color.white;

    protected int listIndex;
    protected SelectionMenu parentMenu;

    public ShopItemInfo shopItemInfo { get; protected set; }
    public int gemCost { get; protected set; }
    public int coinCost { get; protected set; }

    /// <summary>
    /// Equipped and selected are not stored separately; they are read from the UI objects' active
    /// state.
    /// </summary>
    protected bool equipped { get { return equippedIcon.gameObject.activeSelf; } }
    protected bool selected { get { return selectedImage.gameObject.activeSelf; } }
    public string displayName { get { return nameText.text; } }

    public abstract bool IsUnlocked();

    public virtual bool CanBePurchased() { return false; }

    /// <summary>
    /// Needs parentMenu and listIndex to have been set by a subclass's populate step.
    /// </summary>
    public void OnSelected()
    {
        parentMenu.ItemSelected(listIndex, false);
    }

    internal virtual void SetSelected(bool a_selected)
    {
        selectedImage.SetActive(a_selected);
        // Unselected entries use the subclass colour, such as a rarity colour.
        var colour = a_selected ? textColorSelected : GetDefaultFgColor();
        nameText.color = colour;
        // The equipped and locked icons are optional and are tinted only when assigned.
        if (equippedIcon != null)
        {
            equippedIcon.color = colour;
        }
        if (lockedIcon != null)
        {
            lockedIcon.color = colour;
        }
    }

    internal void SetEquipped(bool a_equipped)
    {
        if (equippedIcon != null)
        {
            equippedIcon.gameObject.SetActive(a_equipped);
        }
    }

    /// <summary>
    /// Passing false clears both states, as done after populating.
    /// </summary>
    internal void SetEquippedAndSelected(bool a_equippedAndSelected)
    {
        SetSelected(a_equippedAndSelected);
        SetEquipped(a_equippedAndSelected);
    }

    public abstract Color GetDefaultFgColor();
}
