/*
 * Serves fireball ability tuning per item rarity from the FireballAbilityLevel sheet. InitValues
 * stores nothing, so every getter reads the Config created by Load and fails with a null m_config
 * if Load has not run.
 */
using UnityEngine;

public class FireballAbilityLevel : dalratra.Singleton<FireballAbilityLevel>
{
    private enum Column
    {
        ItemRarities,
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
        m_config = new Config("YOUR_SPREADSHEET_ID", "FireballAbilityLevel");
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
        // The row is the rarity's int value plus one, so a rarity whose value is 2 reads row 3.
        // The other four getters use the same offset and differ only in column.
        return m_config.GetFloat((int)itemRarities + 1, Column.Cooldown, 0);
    }

    public float GetLifeTime(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.Lifetime, 0);
    }

    public float GetSpeed(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.Speed, 0);
    }
    public float GetDamage(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.Damage, 0);
    }
    public float GetRadius(ItemRarities itemRarities)
    {
        return m_config.GetFloat((int)itemRarities + 1, Column.Radius, 0);
    }
}
