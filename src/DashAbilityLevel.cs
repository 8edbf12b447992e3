/*
 * Looks up dash ability tuning by item rarity directly from the DashAbilityLevel sheet. Nothing is
 * cached: each getter reads the loaded Config, so Load must run first or the call hits a null
 * m_config.
 */
using UnityEngine;

public class DashAbilityLevel : dalratra.Singleton<DashAbilityLevel>
{
    private enum Column
    {
        ItemRarities,
        Cooldown,
        DashSpeedMultiplier,
        DashTime,
        MAX
    }
    Config m_config;

    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "DashAbilityLevel");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    /// <summary>
    /// Initialize all the values from the config spreadhseet
    /// </summary>
    private void InitValues()
    {

    }

    public float GetCooldown(ItemRarities itemRarities)
    {
        // The row is the rarity's underlying int plus one. A rarity with value 0 reads row 1, so
        // these getters never read row 0.
        return m_config.GetFloat((int)itemRarities + 1, Column.Cooldown, 0);
    }

    public float GetDashSpeedMultiplier(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.DashSpeedMultiplier, 0);
    }

    public float GetDashTime(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.DashTime, 0);
    }
}
