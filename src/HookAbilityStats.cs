/*
 * Serves hook ability tuning per level from the HookAbilityStats sheet. Each getter passes the
 * level straight to Config as the row. Load must therefore have run, and the sheet's row order
 * must match the level numbers.
 */
using UnityEngine;

public class HookAbilityStats : dalratra.Singleton<HookAbilityStats>
{
    private enum Column
    {
        Level,
        Cooldown,
        Duration,
        CatchRadius,
        StopReturningRadius,
        ThrowDistance,
        OnHitDamage,
        OnReturnSlowAmount,
        OnReturnSlowDuration,
        MAX
    }
    Config m_config;

    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "HookAbilityStats");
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
        // No offset is applied, so level 2 reads row 2, unlike HookAbilityLevel, which adds one to
        // the rarity's value. All eight getters share this row mapping and differ only in column.
        return m_config.GetFloat(a_level, Column.Cooldown, 0);
    }

    public float GetDuration(int a_level)
    {
        return m_config.GetFloat(a_level, Column.Duration, 0);
    }

    public float GetCatchRadius(int a_level)
    {
        return m_config.GetFloat(a_level, Column.CatchRadius, 0);
    }
    public float GetStopReturningRadius(int a_level)
    {
        return m_config.GetFloat(a_level, Column.StopReturningRadius, 0);
    }
    public float GetThrowDistance(int a_level)
    {
        return m_config.GetFloat(a_level, Column.ThrowDistance, 0);
    }
    public float GetOnHitDamage(int a_level)
    {
        return m_config.GetFloat(a_level, Column.OnHitDamage, 0);
    }
    public float GetOnReturnSlowAmount(int a_level)
    {
        return m_config.GetFloat(a_level, Column.OnReturnSlowAmount, 0);
    }
    public float GetOnReturnSlowDuration(int a_level)
    {
        return m_config.GetFloat(a_level, Column.OnReturnSlowDuration, 0);
    }
}
