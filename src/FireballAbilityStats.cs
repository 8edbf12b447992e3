/*
 * Serves fireball ability tuning per level from the FireballAbilityStats sheet. Every call reads
 * the Config built by Load rather than a cached value.
 */
using UnityEngine;

public class FireballAbilityStats : dalratra.Singleton<FireballAbilityStats>
{

    private enum Column
    {
        Level,
        Cooldown,
        Lifetime,
        Speed,
        Damage,
        Radius,
        MAX
    }
    Config m_config;

    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "FireballAbilityStats");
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
        // The level is the row index directly, with no offset, so level 3 reads row 3; the
        // per-rarity class adds one instead. All five getters share this mapping.
        return m_config.GetFloat(a_level, Column.Cooldown, 0);
    }

    public float GetLifeTime(int a_level)
    {
        return m_config.GetFloat(a_level, Column.Lifetime, 0);
    }

    public float GetSpeed(int a_level)
    {
        return m_config.GetFloat(a_level, Column.Speed, 0);
    }
    public float GetDamage(int a_level)
    {
        return m_config.GetFloat(a_level, Column.Damage, 0);
    }
    public float GetRadius(int a_level)
    {
        return m_config.GetFloat(a_level, Column.Radius, 0);
    }
}
