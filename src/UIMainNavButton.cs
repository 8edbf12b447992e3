/*
 * Bottom-bar navigation button plus an equipment-change check. SetCurrentPanel prepares the
 * equipment screen when moving to Equipment, Upgrades or MainMenu. It then scrolls to the target
 * panel, highlights its button, and may start the 5v5 tutorial. OnEnable snapshots the chosen pack
 * and weapon IDs. showEquipmentChangeAbilityUI compares the current choices with that snapshot.
 * When the pack or weapon brings a newly usable skill, it opens the ability-change panel with the
 * weapon skill, the pack skill, or both.
 */
using UnityEngine;
using dalratra;

/// <summary>
/// This class handles state switches of the main GUI panels. Used in a button on the bottom of screen
/// </summary>
public class UIMainNavButton : MonoBehaviour
{
    public UnityEngine.UI.Button button;
    public PanelID targetPanelID;
    public GameObject[] objectsToDisableForFTUE;

    private string prePackID;
    private string preWeaponID;

    /// <summary>
    /// Sets the current panel to the one this button targets
    /// </summary>
    public void SetCurrentPanel()
    {
        // The equipment-specific steps run only when the scroller has an Equipment panel.
        Panel scrollPanel = ScreenScroller.Instance.GetScrollPanel(PanelID.Equipment);
		if (scrollPanel != null)
		{
            if (targetPanelID == PanelID.Equipment || targetPanelID == PanelID.Upgrades)
			{
				PanelManager.Instance.EnableScreen(targetPanelID);
                // The flag is cleared on entering the equipment screens. Returning to MainMenu
                // rebuilds the player blob from the saved choices only if the flag was set true in
                // between.
                SelectionMenuEquipment.recreatePlayer = false;
                SelectionMenuEquipment.Instance.ReturnCurrentEquipmentType();
            }
            else if (targetPanelID == PanelID.MainMenu)
            {
                // Hides the play-mode tutorial prompt on the equipment panel when going back to
                // the main menu.
                scrollPanel.GetComponent<SelectionMenuEquipment>().selectPlayModeFTUE.SetActive(false);
				if (SelectionMenuEquipment.recreatePlayer && PlayerController.localInstance)
                {
                    Equipment newEquipment = Equipment.MakeFromPlayerPrefs();
                    PlayerController.localInstance.RefreshBlob(newEquipment);
                }
            }
        }

        ScreenScroller.Instance.SetCurrentPanel(targetPanelID);
        UIMainNav.Instance.SetButtonHighlighted(targetPanelID);

        if (targetPanelID == PanelID.MainMenu && PlayerProfile.GetIsInTutorialState(PlayerProfile.TutorialStates.HasEquippedItem))
        {
            // The coroutine runs on Menu's object, so it continues even if this button is
            // disabled.
            Menu.instance.StartCoroutine(Menu.instance.DelayedShow5v5FTUE());
        }
    }

    private void OnEnable()
    {
        // The snapshot is taken on enable and holds an empty string when nothing is stored.
        prePackID = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice, "");
        preWeaponID = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.weaponChoice, "");
    }

    public void showEquipmentChangeAbilityUI() {

        string packID = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice, "");
        string weaponID = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.weaponChoice, "");

        // With unchanged equipment the counter grows, and only the first such call (count 1) may
        // show the popup. From count 2 onward it returns early. Any change resets the counter to 0
        // and continues.
        if (packID == prePackID && weaponID == preWeaponID) {
            SaveGameManager.ChangeEquipmentAbilityPopCount++;
            if (SaveGameManager.ChangeEquipmentAbilityPopCount> 1) {
                return;
            }
        }
        else {
            SaveGameManager.ChangeEquipmentAbilityPopCount = 0;
        }

        // The abilities from GetCurrentAbility(1) and (2) are fetched so an item skill already
        // equipped there is not offered again.
        byte hp_skill = (byte)SelectionMenuAbility.GetCurrentAbility(1);
        byte sp_skill = (byte)SelectionMenuAbility.GetCurrentAbility(2);
        var t_effectWeaponSkillType = Warrior.Ability.EAbilityType.NONE;
        var t_effectPackSkillType = Warrior.Ability.EAbilityType.NONE;
        int t_unlockLevel = 0;
        int t_currentLevel= PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0);
        // allData keys are item IDs. The branches below cover weapon-only, pack-only, and both
        // having an entry.
        if (SkillEffects.Instance.allData.ContainsKey(packID) || SkillEffects.Instance.allData.ContainsKey(weaponID))
        {
            if (!SkillEffects.Instance.allData.ContainsKey(packID) && SkillEffects.Instance.allData.ContainsKey(weaponID)) // pack 没有技能 ， weapon有技能
            {
                t_effectWeaponSkillType = SkillEffects.Instance.GetSkillForItemID(weaponID);

                t_unlockLevel = AbilityUnlockLevelsStats.Instance.statsById[t_effectWeaponSkillType].Level;
                // A skill is offered when it is not NONE, it matches neither current ability, the
                // item has been obtained at least once, and the player level is at or above the
                // unlock level. For example, level 8 with an unlock level of 10 shows nothing.
                if (t_effectWeaponSkillType != Warrior.Ability.EAbilityType.NONE && (byte)t_effectWeaponSkillType != hp_skill && (byte)t_effectWeaponSkillType != sp_skill && SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(weaponID) >= 1 && t_currentLevel >=t_unlockLevel)
                {
                    Debug.LogError("(byte)t_effectWeaponSkillType"+ (byte)t_effectWeaponSkillType);
                    PanelManager.Instance.EnableScreen(PanelID.EquipmentChangeAbilityUI);
                    EquipmentChangeAbilityUI.instance.InitData(t_effectWeaponSkillType, Warrior.Ability.EAbilityType.NONE);
                }
            }
            else if (SkillEffects.Instance.allData.ContainsKey(packID) && !SkillEffects.Instance.allData.ContainsKey(weaponID))// pack有技能 ， weapon没技能
            {
                t_effectPackSkillType = SkillEffects.Instance.GetSkillForItemID(packID);

                t_unlockLevel = AbilityUnlockLevelsStats.Instance.statsById[t_effectPackSkillType].Level;
                if (t_effectPackSkillType != Warrior.Ability.EAbilityType.NONE && (byte)t_effectPackSkillType != hp_skill && (byte)t_effectPackSkillType != sp_skill && SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(packID) >= 1 && t_currentLevel >= t_unlockLevel)
                {
                    Debug.LogError("(byte)t_effectPackSkillType" + (byte)t_effectPackSkillType);
                    PanelManager.Instance.EnableScreen(PanelID.EquipmentChangeAbilityUI);
                    EquipmentChangeAbilityUI.instance.InitData(Warrior.Ability.EAbilityType.NONE, t_effectPackSkillType);
                }
            }
            else if (SkillEffects.Instance.allData.ContainsKey(packID) && SkillEffects.Instance.allData.ContainsKey(weaponID)) // pack 有技能 ， weapon 有技能
            {
                bool showWeaponAlert = false; bool showPackAlert = false;
                t_effectWeaponSkillType = SkillEffects.Instance.GetSkillForItemID(weaponID);
                t_effectPackSkillType  = SkillEffects.Instance.GetSkillForItemID(packID); 
               
                // Here each item is judged separately, and the panel opens once with whichever
                // skills qualified, passing NONE for the other.
                if (t_effectWeaponSkillType != Warrior.Ability.EAbilityType.NONE && (byte)t_effectWeaponSkillType != hp_skill && (byte)t_effectWeaponSkillType != sp_skill)
                {
                    int t_getItemCount = SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(weaponID);
                     t_unlockLevel = AbilityUnlockLevelsStats.Instance.statsById[t_effectWeaponSkillType].Level;
                    if (t_getItemCount >= 1 && t_currentLevel >= t_unlockLevel)
                    {
                        Debug.LogError("(byte)t_effectWeaponSkillType" + (byte)t_effectWeaponSkillType);
                        showWeaponAlert = true;
                    }
                }

                if (t_effectPackSkillType != Warrior.Ability.EAbilityType.NONE && (byte)t_effectPackSkillType != hp_skill && (byte)t_effectPackSkillType != sp_skill)
                {
                    int t_getItemCount = SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(packID);
                     t_unlockLevel = AbilityUnlockLevelsStats.Instance.statsById[t_effectPackSkillType].Level;
                    if (t_getItemCount >= 1 && t_currentLevel >= t_unlockLevel)
                    {
                        Debug.LogError("(byte)t_effectPackSkillType" + (byte)t_effectPackSkillType);
                        showPackAlert = true;
                    }
                }
                    // If neither skill qualifies, no branch matches and no panel opens.
                    if (showWeaponAlert & showPackAlert)
                        {
                            PanelManager.Instance.EnableScreen(PanelID.EquipmentChangeAbilityUI);
                            EquipmentChangeAbilityUI.instance.InitData(t_effectWeaponSkillType, t_effectPackSkillType);
                        }
                        else if (showWeaponAlert && !showPackAlert)
                        {
                        PanelManager.Instance.EnableScreen(PanelID.EquipmentChangeAbilityUI);
                        EquipmentChangeAbilityUI.instance.InitData(t_effectWeaponSkillType, Warrior.Ability.EAbilityType.NONE);
                    }
                        else if (!showWeaponAlert & showPackAlert)
                        {
                            PanelManager.Instance.EnableScreen(PanelID.EquipmentChangeAbilityUI);
                            EquipmentChangeAbilityUI.instance.InitData(Warrior.Ability.EAbilityType.NONE, t_effectPackSkillType);
                        }
               }
        }
    }
}
