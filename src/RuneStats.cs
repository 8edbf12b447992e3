/*
 * Builds the rune catalogue. Load creates and loads a Config for the RuneStats tab, then
 * InitValues turns each row after row 0 into a Rune stored in allRunes by item id. Percent columns
 * become multipliers. Each rune's name, description and rarity come from the ShopItems singleton's
 * itemsInfoDic entry for the same item id, so that shop data must already be filled when this Load
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using dalratra;

public class RuneStats : Singleton<RuneStats> {

    enum Column
    {
        ItemId,
        RuneColour,
        DamagePercent,
        HealthPercent,
        MoveSpeedPercent,
        AttackSpeedPercent,
        MagnetPercent,
        SellPrice,
        MAX,
    };

    Config m_config;

    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config(
            "YOUR_STATS_SHEET_ID",
            "RuneStats",
            null);
        m_config.Load(a_forceUpdateFromGoogle);

        InitValues();
    }
	
    private void InitValues()
    {
        int count = m_config.RowCount;
        for (int i = 1; i < count; ++i )
        {
            string itemId = m_config.GetString(i, Column.ItemId);
            string colour = m_config.GetString(i, Column.RuneColour);

            float damMult = m_config.GetFloat(i, Column.DamagePercent, 0);
            // A percent p becomes the multiplier 1 + p/100: 25 gives 1.25, -10 gives 0.9, and a
            // cell read as 0 gives 1.0. The same conversion is applied to all five stat columns.
            damMult = 1f + (damMult * 0.01f);

            float hpMult = m_config.GetFloat(i, Column.HealthPercent, 0);
            hpMult = 1f + (hpMult * 0.01f);

            float moveMult = m_config.GetFloat(i, Column.MoveSpeedPercent, 0);
            moveMult = 1f + (moveMult * 0.01f);

            float atkSpeedMult = m_config.GetFloat(i, Column.AttackSpeedPercent, 0);
            atkSpeedMult = 1f + (atkSpeedMult * 0.01f);

            float magMult = m_config.GetFloat(i, Column.MagnetPercent, 0);
            magMult = 1f + (magMult * 0.01f);

            int sellPrice = m_config.GetInt(i, Column.SellPrice, 0);

            string itemName = dalratra.Singleton<ShopItems>.Instance.itemsInfoDic[itemId].displayName;
            string itemDescription = dalratra.Singleton<ShopItems>.Instance.itemsInfoDic[itemId].description;
            // The item's class string is parsed with ignoreCase set, so letter case does not
            // matter. A string that matches no ItemRarities member throws.
            ItemRarities rarity = (ItemRarities)System.Enum.Parse(typeof(ItemRarities), dalratra.Singleton<ShopItems>.Instance.itemsInfoDic[itemId].itemClass, true);
        

            // runeListIndex is i - 1, so the first data row (row 1) gets index 0. instanceId is
            // null for these catalogue entries.
            Rune newRune = new Rune(itemId, colour, damMult, hpMult, moveMult, atkSpeedMult, magMult, sellPrice, itemName, itemDescription, rarity, i - 1, null);
            // Dictionary.Add throws when two rows share an item id.
            allRunes.Add(itemId, newRune);
        }
    }

    public Dictionary<string, Rune> allRunes = new Dictionary<string, Rune>();
}

public class Rune
{
    public string itemId;
    public string colourType;
    public float damageMult;
    public float healthMult;
    public float moveSpeedMult;
    public float attackSpeedMult;
    public float magnetMult;
    public int sellPrice;

    public string name;
    public string description;
    public ItemRarities rarity;

    public int runeListIndex;
    public string instanceId;

    public Rune(string[] a_csvData, int a_runeListIndex)
    {
        runeListIndex = a_runeListIndex;
    }

    public Rune(string itemId, string colourType, float damageMult, float healthMult, float moveSpeedMult, float attackSpeedMult, float magnetMult, int sellPrice, string name, string description, ItemRarities rarity, int runeListIndex, string instanceId)
    {
        this.itemId = itemId;

        this.colourType = colourType;
        this.damageMult = damageMult;
        this.healthMult = healthMult;
        this.moveSpeedMult = moveSpeedMult;
        this.attackSpeedMult = attackSpeedMult;
        this.magnetMult = magnetMult;
        this.sellPrice = sellPrice;
        this.name = name;
        this.description = description;
        this.rarity = rarity;

        this.runeListIndex = runeListIndex;
        this.instanceId = instanceId;
    }
}
