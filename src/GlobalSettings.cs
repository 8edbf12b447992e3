/*
 * Holds game-wide configuration in one asset made in the editor: bot names, unlockable colours,
 * weapons, hats, faces, tails, podiums, runes and emotes, plus display names, icons, rank icons
 * and text and HUD colours. The class declares only fields and no methods, so any logic that reads
 * these values lives with the code that uses them. Values are set in the Unity inspector and saved
 * with the asset.
 */
using UnityEngine;
using System.Collections.Generic;
using Malee;

/// <summary>
/// Adds a Global Settings entry under the Scriptable Objects submenu of the asset creation menu, so
/// instances are made in the editor rather than with new.
/// </summary>
[CreateAssetMenu(fileName = "Global Settings", menuName = "Scriptable Objects/Global Settings", order = 0)]
public class GlobalSettings : ScriptableObject
{
    [Header("Bot Names")]
    public string[] botNames;

    [Header("Unlockables - Colours")]
    [Reorderable] public UnlockableColourList colours;

    [Header("Names")]
    public string commonChestName;
    public string rareChestName;
    public string epicChestName;
    public string legendaryChestName;
    public string coinsName;
    public string gemsName;
    public string runeSlotName;

    [Header("Icons")]
    public Sprite commonChestIcon;
    public Sprite rareChestIcon;
    public Sprite epicChestIcon;
    public Sprite legendaryChestIcon;
    public Sprite coinsIcon;
    public Sprite gemsIcon;
    public Sprite runeSlotIcon;

    [Header("Rank Icons")]
    public LevelIconWithIconType[] rankIcons;
    public LevelIconWithIconType[] unrankedIcons;

    [Header("Other Colours")]
    public Color myHealthBarColour;
    public Color allyHealthBarColour;
    public Color enemyHealthBarColour;
    public Color myNameColour;
    public Color allyNameColour;
    public Color enemyNameColour;
    public float disabledButtonAlpha;
    public int highestRandomNPCColour;

    [Header("Unlockables - 1H Weapons")]
    public GameObject weaponPrefabSingleHanded;
    public GameObject shieldPrefab;
    [Reorderable] public UnlockableWeaponList weaponsSingleHanded;

    [Header("Unlockables - Hats")]
    [Reorderable] public UnlockablePrefabList hats;
    public GameObject hatPrefab;

    [Header("Unlockables - Face")]
    [Reorderable] public UnlockablePrefabList faces;
    public GameObject facePrefab;

    [Header("Unlockables - Tails")]
    [Reorderable] public UnlockablePrefabList tails;
    public GameObject tailPrefab;

    [Header("Unlockables - Podium")]
    [Reorderable] public UnlockablePrefabList podiums;
    public GameObject emptyPodium;

    [Header("Unlockables - FeatsPodium")]
    [Reorderable] public UnlockablePrefabList featsPodiums;

    [Header("Runes")]
    [Reorderable] public RuneColourList runeColours;
    /// <summary>
    /// Unity does not serialize Dictionary fields, so this is not saved with the asset and holds
    /// nothing until code assigns it at runtime.
    /// </summary>
    public Dictionary<string, RuneColour> sortedRuneColours;
    public GameObject runePrefab;

    [Header("Emotes")]
    [Reorderable] public GameObjectList emotes;

    [Header("UI")]
    public GameObject uiNotificationPrefab;
    public GameObject noRanklevelIconPrefab;

    [Header("TauntPop")]
    public GameObject TauntPop;

    /// <summary>
    /// These initial values apply only when the asset is created; after that, the values saved in
    /// the asset replace them.
    /// </summary>
    public Color textColorCommon = Color.green;
    public Color textColorRare = Color.blue;
    public Color textColorLegendary = Colors.Orange;
    public Color textColorMythic = Color.yellow;
    public Color textColorSpecial = Color.red;
    public Color textColorGem = Color.yellow;
    public Color textColorCoin = Color.yellow;
    public Color textColorPowerGel = Color.green;
    public Color textColorAbility = Colors.Orange;
    public Color textColorSkill = Colors.Orange;
    public Color textColorCommonChest = Colors.Orange;
    public Color textColorRareChest = Colors.Orange;
    public Color textColorEpicChest = Colors.Orange;
    public Color textColorLegendaryChest = Colors.Orange;

    public float weaponHierarchyScale = 1.8f;

    [Header("Player HUD")]
    public Color playerReticleColorStronger = Color.red;
    /// <summary>
    /// With no alpha given, this is a dark green with alpha 1: red 0, green 0.6, blue 0.
    /// </summary>
    public Color playerReticleColorWeaker = new Color(0.0f, 0.6f, 0.0f);
}
