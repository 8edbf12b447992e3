/*
 * Looks up dash ability tuning by level from the DashAbilityStats sheet. Every call reads the
 * Config built by Load, so Load must come first.
 */
using UnityEngine;

public class DashAbilityStats : dalratra.Singleton<DashAbilityStats>
{
    private enum Column
    {
        Level,
        Cooldown,
        DashSpeedMultiplier,
        DashTime,
        MAX
    }
    Config m_config;

    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "DashAbilityStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    /// <summary>
    /// Initialize all the values from the config spreadhseet
    /// </summary>
    private void InitValues()
    {

    }

    public float GetCooldown(int a_level)
    {
        // The level is used as the row index with no offset: level 1 reads row 1 and level 0 reads
        // row 0. Levels outside the sheet are passed to Config unchecked.
        return m_config.GetFloat(a_level, Column.Cooldown, 0);
    }

    public float GetDashSpeedMultiplier(int a_level)
    {
        return m_config.GetFloat(a_level, Column.DashSpeedMultiplier, 0);
    }

    public float GetDashTime(int a_level)
    {
        return m_config.GetFloat(a_level, Column.DashTime, 0);
    }
}
