/*
 * Fills one row of the ability selection list from the static ability stats table and shows
 * whether it is locked or equipped. Populate turns the list index into an ability type, reads the
 * icon, name and unlock level from that entry, and then sets the row's scale by comparing the same
 * index with the ability menu's two equipped slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Warrior;

public class AbilityListItem : EquipListItem
{
    [SerializeField] protected Image mainIcon = null;
    [SerializeField] protected Image lockedIcon = null;
    [SerializeField] private Text nameText = null;
    [SerializeField] private GameObject lockedHierarchy = null;
    [SerializeField] private GameObject info = null;

    [SerializeField] private float equippedScale = 0;
    [SerializeField] private float unequippedScale = 0;

    private bool locked = false;

   Warrior.Ability.EAbilityType abilityTypeSortedByLevelUnlock
    {
          get {
            //先声明一个实例数组list;
           List<MetaAbilitiesStats.MetaAbilityStats> newStats = new List<MetaAbilitiesStats.MetaAbilityStats>();
            //排序实例数组
            newStats.Sort(delegate (MetaAbilitiesStats.MetaAbilityStats a,
                                    MetaAbilitiesStats.MetaAbilityStats b)
            { return a.unlockLevel.CompareTo(b.unlockLevel); });
            //获取当前滚动选中的技能
            return newStats[index].type;
        }
    }

    public override void Populate( int a_index, NotiIconWithChildren a_parentNotiIcon)
    {
        base.Populate(a_index, a_parentNotiIcon);

        // List index 0 maps to ability type 1, so every lookup here uses a_index + 1 as the key
        // into sortedStats.
        mainIcon.sprite = MetaAbilitiesStats.sortedStats[(Warrior.Ability.EAbilityType)(a_index + 1)].iconSprite;
        // Items whose id contains ABILITY_ get a translated name built from the upper-cased
        // display name. For example, a display name of Dash looks up ABILITY_DASH_DISPLAYNAME.
        // Other items show the raw display name.
        nameText.text = (MetaAbilitiesStats.sortedStats[(Warrior.Ability.EAbilityType)(a_index + 1)].playFabItem.itemID.Contains("ABILITY_")) ?
            GUIUtils.GetTermTranslation("ABILITY_" + MetaAbilitiesStats.sortedStats[(Warrior.Ability.EAbilityType)(a_index + 1)].playFabItem.displayName.ToUpper() + "_DISPLAYNAME") :
            MetaAbilitiesStats.sortedStats[(Warrior.Ability.EAbilityType)(a_index + 1)].playFabItem.displayName;

        // A missing level stat counts as 0, so any ability with an unlock level above 0 stays
        // locked until the stat exists.
        locked = PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0) < MetaAbilitiesStats.sortedStats[(Warrior.Ability.EAbilityType)(a_index + 1)].unlockLevel;

        if (locked)
        {
            lockedIcon.gameObject.SetActive(true);
            lockedIcon.sprite = MetaAbilitiesStats.sortedStats[(Warrior.Ability.EAbilityType)(a_index + 1)].iconSpriteLocked;
            info.SetActive(false);
            nameText.color = new Color(78f / 255f, 123f / 255f, 183f / 255f);
        }
        else
        {
            lockedIcon.gameObject.SetActive(false);
            info.SetActive(true);
            nameText.color = new Color(1, 1, 1);
        }

        // Equipped rows use equippedScale on all three axes, and every other row uses
        // unequippedScale.
        if (ShouldBeSelected())
        {
            this.transform.localScale = new Vector3(equippedScale, equippedScale, equippedScale);
        }
        else
        {
            this.transform.localScale = new Vector3(unequippedScale, unequippedScale, unequippedScale);
        }
    }

    public override void IconSelected()
    {
      
    }

    protected override bool ShouldBeSelected()
    {
        // The equipped slots are compared against the list index, not the ability type, so they
        // have to be stored in the same zero-based index space.
        return index == MenuManager.instance.abilityMenu.equippedAbility1 ||
               index == MenuManager.instance.abilityMenu.equippedAbility2;
    }

    public void DisplayInfo()
    {
        AbilitySelection.instance.EnableInfoHierarchy(index);
    }
}
