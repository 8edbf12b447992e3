/*
 * Drives an ability-selection menu with two equipped slots. The player picks which slot they are
 * editing, and picking an ability equips it to that slot at once, saves it through PlayfabPrefs
 * and passes both abilities to the local PlayerController. The shared selectedAbility and equipped
 * indexes are zero-based; the saved and EAbilityType values are one higher. The details panel
 * shows the selected ability's stars, upgrade cost or level requirement and its PlayFab catalog
 * descriptions. Upgrades go through the base class purchase flow and, on success, raise the local
 * ability level.
 */
using UnityEngine;
using UnityEngine.UI;
using Warrior.Ability;
using System.Collections.Generic;
using dalratra;

public class SelectionMenuAbility : SelectionMenu
{
    [Header("Ability 1/2")]
    public Image ability1Icon;
    public Text ability1Label;
    public Image ability2Icon;
    public Text ability2Label;
    public CanvasGroup ability1SelectedGroup;
    public CanvasGroup ability2SelectedGroup;

    [Header("Selected Ability UI")]
    public Text selectedAbilityNameText;
    public Text selectedAbilityDescriptionText;
    public Text selectedAbilityCurrentAdditionDescriptionText;
    public Text selectedAbilityNextAdditionDescriptionText;
    public Text selectedAbilityUpgradeCostText;
    public Text selectedAbilityUpgradeLevelRequirementText;
    public Button upgradeButton;

    public GameObject upgradeButtonHierarchy;
    public GameObject highEnoughLevelUpgradeButton;
    public GameObject notHighEnoughLevelUpgradeButton;

    /// <summary>
    /// Set only by UpdateDetailsPanel when the player meets the level requirement, and read by
    /// UpgradeAbility as the purchase price.
    /// </summary>
    private int selectedAbilityUpgradeCost;

    public Image selectedAbilityPreviewImage;
    public GameObject[] starIcons;
    public GameObject[] starPFX;
    /// <summary>
    /// When true, a successful purchase is not treated as an upgrade of the selected ability.
    /// </summary>
    internal bool isNextPurchaseNewAbility;
    private const string PlayerPrefsKey = "abilityChoice";
    /// <summary>
    /// Zero-based ability index, or -1 after a slot switch until the next selection.
    /// </summary>
    private int selectedAbility;
    /// <summary>
    /// Maps the zero-based index to the enum by adding one, so index 0 gives EAbilityType 1.
    /// </summary>
    private EAbilityType selectedAbilityType { get { return (EAbilityType)(selectedAbility + 1); } }
    public int equippedAbility1 { get; private set; }
    public int equippedAbility2 { get; private set; }
    /// <summary>
    /// Chooses which slot selections and trials write to: true for slot 1, false for slot 2.
    /// </summary>
    public bool settingFirstAbility { get; private set; }
    /// <summary>
    /// Highest ability level. At this level the upgrade controls are hidden and UpgradeAbility does
    /// nothing.
    /// </summary>
    public int maxAbilityLevel = 4;

    private static Sprite[] abilitySprites;

    /// <summary>
    /// Returns the one-based ability for a slot. The prefs store zero-based indexes and default to
    /// 0 for slot 1 and 1 for slot 2, so a fresh profile returns 1 and 2.
    /// </summary>
    public static int GetCurrentAbility(int a_abilityNo)
    {
        if (a_abilityNo != 1 && a_abilityNo != 2)
        {
            throw new UnityEngine.UnityException("Invalid ability '" + a_abilityNo + "' - expected 1 or 2");
        }
        // For example, a stored 2 under key "abilityChoice1" returns 3.
        return PlayfabPrefs.GetInt(PlayerPrefsKey + a_abilityNo, a_abilityNo - 1) + 1;
    }

    /// <summary>
    /// Expects a zero-based ability index. It saves the index for the given slot, then reads both
    /// slots back so the PlayerController always gets the full pair as one-based byte values.
    /// </summary>
    public static void SetCurrentAbility(int a_abilityNo, int a_ability)
    {
        if (a_abilityNo != 1 && a_abilityNo != 2)
        {
            throw new UnityEngine.UnityException("Invalid ability '" + a_abilityNo + "' - expected 1 or 2");
        }


        var test = "ability1 " +  a_ability;
        Debug.LogError(test);
        PlayfabPrefs.SetInt(PlayerPrefsKey + a_abilityNo, a_ability, push: true);
        byte one = (byte)GetCurrentAbility(1);
        byte two = (byte)GetCurrentAbility(2);
        var test1 = "ability2 " + one;
        Debug.LogError(test1);
        PlayerController.localInstance.SetAbilities(one, two);
    }

    private void Awake()
    {
        settingFirstAbility = true;
    }

    void Start()
    {
        // Subtracting one turns the saved one-based values back into the zero-based indexes used
        // by the menu.
        equippedAbility1 = GetCurrentAbility(1) - 1;
        equippedAbility2 = GetCurrentAbility(2) - 1;
        PopluateAbilityIcon(ability1Icon, ability1Label, equippedAbility1);
        PopluateAbilityIcon(ability2Icon, ability2Label, equippedAbility2);
        SetSettingFirstAbility(true);
    }

    /// <summary>
    /// Reloads the saved slots each time the menu is shown and returns editing to slot 1.
    /// </summary>
    void OnEnable()
    {
        equippedAbility1 = GetCurrentAbility(1) - 1;
        equippedAbility2 = GetCurrentAbility(2) - 1;
        PopluateAbilityIcon(ability1Icon, ability1Label, equippedAbility1);
        PopluateAbilityIcon(ability2Icon, ability2Label, equippedAbility2);
        SetSettingFirstAbility(true);
    }

    /// <summary>
    /// Takes a zero-based index and adds one to look up its stats. The label is a translation term
    /// built from the upper-cased display name.
    /// </summary>
    public static void PopluateAbilityIcon(Image a_icon, Text a_label, int a_ability)
    {
        MetaAbilitiesStats.MetaAbilityStats stats = MetaAbilitiesStats.sortedStats[(EAbilityType)(a_ability+1)];
        a_icon.sprite = stats.iconSprite;
        a_label.text = GUIUtils.GetTermTranslation("ABILITY_" + stats.playFabItem.displayName.ToUpper() + "_DISPLAYNAME");
    }

    public void SetSettingFirstAbility(bool a_settingFirstAbility)
    {
        if (a_settingFirstAbility)
        {
            ability1SelectedGroup.alpha = 1f;
            ability2SelectedGroup.alpha = 0f;
        }
        else
        {
            ability1SelectedGroup.alpha = 0f;
            ability2SelectedGroup.alpha = 1f;
        }
        settingFirstAbility = a_settingFirstAbility;
        // Clearing the selection first means the forced ItemSelected below redraws the details for
        // this slot's current ability. EquipAbility then returns early, because that ability is
        // already equipped.
        selectedAbility = -1;
        ItemSelected(a_settingFirstAbility ? equippedAbility1 : equippedAbility2, true);
    }

    public override void ItemSelected(int a_index, bool a_forceSelected = false)
    {
        // Clicking an ability already in either slot is ignored unless forced. This keeps the same
        // ability from being in both slots.
        if (a_index == equippedAbility1 || a_index == equippedAbility2)
        {
            if (!a_forceSelected)
            {
                return;
            }
        }

        selectedAbility = a_index;
        var stats = MetaAbilitiesStats.sortedStats[selectedAbilityType];
        // Catalog items whose ID contains "ABILITY_" get a translated name; any other item shows
        // its raw display name.
        selectedAbilityNameText.text = stats.playFabItem.itemID.Contains("ABILITY_") ? 
            GUIUtils.GetTermTranslation("ABILITY_" + stats.playFabItem.displayName.ToUpper() + "_DISPLAYNAME") :
            stats.playFabItem.displayName;

        UpdateDetailsPanel();

        selectedAbilityPreviewImage.sprite = stats.previewSprite;
        // Selecting is equipping: the choice goes straight into the active slot.
        EquipAbility();
    }

    public void EquipAbility()
    {
        if (equippedAbility1 == selectedAbility || equippedAbility2 == selectedAbility)
        {
            return;
        }
        // Writes the selection into whichever slot is being edited, saves it and refreshes that
        // slot's icon.
        if (settingFirstAbility)
        {
            UnityEngine.Debug.LogError("equipt ability " + equippedAbility1);
            equippedAbility1 = selectedAbility;
            SetCurrentAbility(1, equippedAbility1);
            PopluateAbilityIcon(ability1Icon, ability1Label, equippedAbility1);
            return;
        }
        equippedAbility2 = selectedAbility;
        SetCurrentAbility(2, equippedAbility2);
        PopluateAbilityIcon(ability2Icon, ability2Label, equippedAbility2);
    }

    /// <summary>
    /// Equips an ability to the player for the active slot without saving it or changing the slot
    /// icons. OnEnable or Start reloads the saved pair later.
    /// </summary>
    public void TrialAbility(int a_index)
    {
        if (equippedAbility1 == a_index || equippedAbility2 == a_index)
        {
            return;
        }
        selectedAbility = a_index;
        if (settingFirstAbility)
        {
                equippedAbility1 = selectedAbility;
        }
        else
        {
            equippedAbility2 = selectedAbility;
        }
        // The PlayerController takes one-based abilities, so index 0 is sent as 1.
        byte one = (byte)(equippedAbility1 + 1);
        byte two = (byte)(equippedAbility2 + 1);
        PlayerController.localInstance.SetAbilities(one, two);
    }

    public void UpgradeAbility()
    {
        if (MetaAbilitiesStats.sortedStats[selectedAbilityType].level < maxAbilityLevel)
        {
            string powerGelHexCode = ColorUtility.ToHtmlStringRGBA(Global.settings.textColorPowerGel);
            string abilityHexCode = ColorUtility.ToHtmlStringRGBA(Global.settings.textColorAbility);

            var stats = MetaAbilitiesStats.sortedStats[selectedAbilityType];

            AudioController.Play("UI_Select");
            // The item ID names the next level. For example, an ability at level 1 asks for
            // "ABILITY_" plus the type name plus "Upgrade2".
            TryPurchase("ABILITY_" + selectedAbilityType + "Upgrade" + (stats.level + 1),
                abilityHexCode,
                GUIUtils.GetTermTranslation(stats.playFabItem.itemID + "_DISPLAYNAME"),
                CurrencyTypes.PowerBlobs, selectedAbilityUpgradeCost,
                "PURCHASE ABILITY UPGRADE?",
                $"ARE YOU SURE YOU WANT TO PURCHASE AN UPGRADE FOR <color=#{abilityHexCode}>{ stats.playFabItem.displayName }</color> FOR <color=#{powerGelHexCode}>{selectedAbilityUpgradeCost} POWERGEL</color>?", null);
        }
    }

    protected override void PurchaseSucceeded(bool success, string a_errorMsg)
    {
        // The base class runs its own purchase handling before the local level is raised.
        base.PurchaseSucceeded(success, a_errorMsg);

        if (success && !isNextPurchaseNewAbility)
        {
            // Raises the local level, redraws the panel and logs the new level as the upgrade
            // amount.
            MetaAbilitiesStats.sortedStats[selectedAbilityType].Upgrade();
            UpdateDetailsPanel();
            AudioController.Play("UI_SelectAbility");
            PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.upgradeAbility, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.abilityType, selectedAbilityType.ToString()), new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.upgradeAmount, MetaAbilitiesStats.sortedStats[selectedAbilityType].level));
        }
    }

    private void UpdateDetailsPanel()
    {
        var stats = MetaAbilitiesStats.sortedStats[selectedAbilityType];

        for (int i = 0; i < starIcons.Length; i++)
        {
            // Lights the first `level` stars. Level 2 shows stars 0 and 1 and hides the rest.
            starIcons[i].SetActive(i < stats.level);
        }

        if (stats.level == maxAbilityLevel)
        {
            upgradeButtonHierarchy.gameObject.SetActive(false);
        }
        else
        {
            upgradeButtonHierarchy.gameObject.SetActive(true);
            // The requirement and cost arrays are indexed by the current level, meaning the next
            // upgrade. An ability at level 1 reads entry 1.
            int levelReq = stats.levelRequirements[stats.level];
            // If the player's level is too low, the upgrade button is disabled and the required
            // level is shown. The cost is not updated in this case.
            if (levelReq > PlayerProfile.GetStatInt(PlayerProfileStats.Level))
            {
                upgradeButton.interactable = false;
                highEnoughLevelUpgradeButton.SetActive(false);
                notHighEnoughLevelUpgradeButton.SetActive(true);
                selectedAbilityUpgradeLevelRequirementText.text = levelReq.ToString();
            }
            else
            {
                upgradeButton.interactable = true;
                notHighEnoughLevelUpgradeButton.SetActive(false);
                highEnoughLevelUpgradeButton.SetActive(true);
                selectedAbilityUpgradeCost = stats.costs[stats.level];
                selectedAbilityUpgradeCostText.text = selectedAbilityUpgradeCost.ToString();
            }
        }

        // Catalog items for the current and next level. Only the first line of each item's
        // customData is passed on, and a missing item is passed as null.
        ShopItemInfo nextItem = MetaAbilitiesStats.GetPlayfabCatalogItem(selectedAbilityType, stats.level + 1);
        ShopItemInfo currentItem = MetaAbilitiesStats.GetPlayfabCatalogItem(selectedAbilityType, stats.level);

        ParsePlayFabDescription(
            selectedAbilityDescriptionText,
            selectedAbilityNextAdditionDescriptionText,
            selectedAbilityCurrentAdditionDescriptionText,
            nextItem == null ? null : nextItem.customData.Split(new[]{'\n'})[0],
            currentItem == null ? null : currentItem.customData.Split(new[]{'\n'})[0],
            dalratra.Singleton<AbilityDescriptionTextStats>.Instance.abilityDescriptions[selectedAbilityType], stats.level, stats);
    }

    /// <summary>
    /// Turns every star particle object on or off together.
    /// </summary>
    public void SetStarPFXEnabled(bool a_enabled)
    {
        for (var i = 0; i < starPFX.Length; i++)
        {
            starPFX[i].SetActive(a_enabled);
        }
    }
}
