/*
 * Panel offering to replace the player's two current abilities with up to two new ones. InitData
 * resets the view, loads icons for the current abilities and for each new ability that is not
 * NONE, and remembers which new ability to use for a single swap. ReplaceAllAbility swaps both
 * slots when both new abilities exist. Otherwise it switches to the second view, where
 * ReplaceSingleAbility writes the remembered ability into the slot the player picks.
 */
using UnityEngine;
using UnityEngine.UI;
using Warrior.Ability;
using dalratra;
/// <summary>
/// 新增PanelID EquipmentChangeAbilityUI
/// 替换旧技能图标2个
/// </summary>
public class EquipmentChangeAbilityUI : MonoBehaviour
{
    [SerializeField]
    GameObject firstUI;
    [SerializeField]
    GameObject secondUI;

    [Header("FirstUI")]
    [SerializeField]
    Image newAbility1;
    [SerializeField]
    Image newAbility2;

    [Header("SecondUI")]
    [SerializeField]
    Image oldAbility1;
    [SerializeField]
    Image oldAbility2;

    public static EquipmentChangeAbilityUI instance;

    EAbilityType currentAbility1;
    EAbilityType currentAbility2;
    EAbilityType t_effectWeaponSkillType;
    EAbilityType t_effectPackSkillType;
    int replaceAbility;

    private void Awake()
    {
        instance = this;
        
    }

    public void InitData(EAbilityType ability1, EAbilityType ability2)
    {
        InitializeBaseData();
        t_effectWeaponSkillType = ability1;
        t_effectPackSkillType = ability2;

        //初始化待替换的技能图标，如果是NONE则隐藏图标
        if (ability1 != EAbilityType.NONE)
        {
            newAbility1.gameObject.SetActive(true);
            newAbility1.sprite = ResourceLoader.Load<Sprite>("Ability_Icon_" + ability1);

            // At most one new ability is set when the single-swap view is reached, so
            // replaceAbility holds that one.
            replaceAbility = (byte)t_effectWeaponSkillType;
        }
        if (ability2 != EAbilityType.NONE)
        {
            newAbility2.gameObject.SetActive(true);
            newAbility2.sprite = ResourceLoader.Load<Sprite>("Ability_Icon_" + ability2);

            replaceAbility = (byte)t_effectPackSkillType;
        }
    }

    // 根据DataBase，获取原有的2个技能，设为图标，并且隐藏2个要替换的图标
    void InitializeBaseData()
    {
        // Both new-ability icons start hidden, so a NONE argument leaves its icon hidden.
        newAbility1.gameObject.SetActive(false);
        newAbility2.gameObject.SetActive(false);

        firstUI.SetActive(true);
        secondUI.SetActive(false);


        currentAbility1 = (EAbilityType)SelectionMenuAbility.GetCurrentAbility(1);
        currentAbility2 = (EAbilityType)SelectionMenuAbility.GetCurrentAbility(2);

        // Icons are loaded by name, as Ability_Icon_ followed by the enum name.
        oldAbility1.sprite = ResourceLoader.Load<Sprite>("Ability_Icon_" + currentAbility1);
        oldAbility2.sprite = ResourceLoader.Load<Sprite>("Ability_Icon_" + currentAbility2);

    }

    /// <summary>
    /// 1.替换旧技能，隐藏界面
    /// 2.如果两个新技能存在NONE,即2种替换的情况,则出现UI
    /// </summary>
    public void ReplaceAllAbility()
    {
        // With one new ability missing there is nothing to fill both slots, so the player picks
        // which old slot to replace in the second view.
        if (t_effectWeaponSkillType == EAbilityType.NONE || t_effectPackSkillType == EAbilityType.NONE)
        {
            firstUI.SetActive(false);
            secondUI.SetActive(true);
            
            return;
        }

        // Slots are written as the ability type value minus one.
        SelectionMenuAbility.SetCurrentAbility(1, (byte)t_effectWeaponSkillType - 1);
        SelectionMenuAbility.SetCurrentAbility(2, (byte)t_effectPackSkillType - 1);
        PanelManager.Instance.DisableScreen(PanelID.EquipmentChangeAbilityUI);
    }

    public void CancleClick()
    {
        PanelManager.Instance.DisableScreen(PanelID.EquipmentChangeAbilityUI);
    }

    /// <summary>
    /// 替换旧技能（左边或者右边）替换的旧技能存储在replaceAbility
    /// </summary>
    /// <param name="i">1是左边，其他是右边</param>
    public void ReplaceSingleAbility(int i)
    {
        // Slot 1 is the left icon, and any other value writes slot 2.
        Debug.LogError("replaceAbility " + replaceAbility);
        if (i == 1)
            SelectionMenuAbility.SetCurrentAbility(1, replaceAbility - 1);
        else
            SelectionMenuAbility.SetCurrentAbility(2, replaceAbility - 1);
        PanelManager.Instance.DisableScreen(PanelID.EquipmentChangeAbilityUI);
    }
}
