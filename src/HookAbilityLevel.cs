/*
 * Serves hook ability tuning per item rarity from the HookAbilityLevel sheet. No values are
 * cached, so each getter reads the Config created by Load and depends on Load having run.
 */
using UnityEngine;

public class HookAbilityLevel : dalratra.Singleton<HookAbilityLevel>
{

    /// <summary>
    /// The column layout matches HookAbilityStats, except that the first column is named for the
    /// rarity rather than the level.
    /// </summary>
    private enum Column
    {
        ItemRarities,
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
        m_config = new Config("YOUR_SPREADSHEET_ID", "HookAbilityLevel");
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
        // Every getter reads row (int)itemRarities + 1, so a rarity with value 0 reads row 1. A
        // rarity value beyond the last data row is passed on to Config unchecked.
        return m_config.GetFloat((int)itemRarities + 1, Column.Cooldown, 0);
    }

    public float GetDuration(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.Duration, 0);
    }

    public float GetCatchRadius(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.CatchRadius, 0);
    }
    public float GetStopReturningRadius(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.StopReturningRadius, 0);
    }
    public float GetThrowDistance(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.ThrowDistance, 0);
    }
    public float GetOnHitDamage(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.OnHitDamage, 0);
    }
    public float GetOnReturnSlowAmount(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.OnReturnSlowAmount, 0);
    }
    public float GetOnReturnSlowDuration(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.OnReturnSlowDuration, 0);
    }
}
