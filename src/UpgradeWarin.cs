using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills an upgrade warning badge with the number of abilities whose next upgrade the player can
/// buy now: unlocked, below the menu's top level, level requirement met and enough power gel.
/// </summary>
public class UpgradeWarin
{
    public static UpgradeWarin instance = new UpgradeWarin();

    public void showTxt(GameObject a_badge, Text a_label)
    {
        int playerLevel = PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0);
        int powerGel = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.PowerBlobs);
        int count = 0;
        foreach (MetaAbilitiesStats.MetaAbilityStats stats in MetaAbilitiesStats.sortedStats.Values)
        {
            if (playerLevel >= stats.unlockLevel && stats.level < MenuManager.instance.abilityMenu.maxAbilityLevel
                && playerLevel >= stats.levelRequirements[stats.level] && powerGel >= stats.costs[stats.level])
            {
                count++;
            }
        }
        a_badge.SetActive(count > 0);
        a_label.text = count.ToString();
    }
}
