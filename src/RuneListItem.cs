/*
 * Shows one rune inventory slot. The index fills the slot from the owned runes, with spawned 3D
 * rune art, equipped marker, rarity tint and notification icon. An index past the end of owned
 * runes shows a disabled, dimmed empty slot. Clicking passes the index to the rune selection,
 * which also decides which slot appears selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuneListItem : EquipListItem
{
    [SerializeField]
    Button selectButton;
    public GameObject equippedHierarchy;
    [SerializeField]
    GameObject filledHierarchy;
    [SerializeField]
    GameObject emptyHeirarchy;
    [SerializeField]
    CanvasGroup canvasGroup;
    [SerializeField]
    Animator animator;
    [SerializeField]
    MaskableGraphic[] rarityColours;
    public Transform rune3DUIParent;

    [SerializeField]
    float filledAlpha;
    [SerializeField]
    float emptyAlpha;


    public override void Populate(int a_index, NotiIconWithChildren a_parentNotiIcon)
    {
        // The base call runs first, so the selection highlight is set before the slot content is
        // filled.
        base.Populate(a_index, a_parentNotiIcon);

        if (a_index < RuneManager.ownedRunes.Count)
        {
            var rune = RuneManager.ownedRunes[a_index].rune;

            // Old rune art is removed so repeated calls don't stack copies.
            Helpers.RemoveAllChildren(rune3DUIParent);
            var obj = Instantiate(Global.settings.runePrefab, rune3DUIParent);
            // The spawned art is shifted one unit along negative world z.
            obj.transform.position -= Vector3.forward;
            obj.GetComponent<RuneArt>().UpdateArt(rune.rarity, rune.colourType, rune.runeListIndex);

            selectButton.enabled = true;
            equippedHierarchy.SetActive(RuneManager.IsOwnedRuneAtIndexEquipped(a_index));
            filledHierarchy.SetActive(true);
            emptyHeirarchy.SetActive(false);
            canvasGroup.alpha = filledAlpha;
            animator.enabled = true;

            for (int i = 0; i < rarityColours.Length; i++)
            {
                // Every listed graphic gets the same colour for the rune's rarity.
                rarityColours[i].color = RuneSelection.instance.GetRarityColour(rune.rarity);
            }

            notiIcon.Init(a_parentNotiIcon, rune.itemId);
        }
        else
        {
            Helpers.RemoveAllChildren(rune3DUIParent);

            selectButton.enabled = false;
            equippedHierarchy.SetActive(false);
            filledHierarchy.SetActive(false);
            emptyHeirarchy.SetActive(true);
            canvasGroup.alpha = emptyAlpha;
            animator.enabled = false;
        }
    }

    public override void IconSelected()
    {
        RuneSelection.instance.RuneSelected(index);

        AudioController.Play("UI_SelectItem");
    }

    protected override bool ShouldBeSelected()
    {
        return index == RuneSelection.instance.selectedRuneIndex;
    }

    public override void RefreshSelected()
    {
        base.RefreshSelected();

        rune3DUIParent.gameObject.SetActive(true);

        //Equiped Item
        if (index < RuneManager.ownedRunes.Count)
        {
            equippedHierarchy.SetActive(RuneManager.IsOwnedRuneAtIndexEquipped(index));
        }
    }
}
