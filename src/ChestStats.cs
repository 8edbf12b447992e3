/*
 * Builds the list of per-item chest probabilities from the ChestStats sheet. Load creates and
 * loads a Config for the sheet. InitValues then walks the data rows, reading an item name, its
 * rarity and fifteen probability cells into one ChestInfo per row. The public chestInfos list is
 * rebuilt from scratch on every Load. Each ChestInfo answers lookups by chest type, returning one
 * of three probability slots for that type through GetProbability1, GetProbability2 or
 * GetProbability3.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

/// <summary>
/// Reads from a config spreadsheet to get the stats of the different chests in the store
/// </summary>
public class ChestStats : Singleton<ChestStats>
{
    /// <summary>
    /// Each member is passed to the Config getters to pick the column a value comes from. After
    /// Item and ItemRarity, the members follow the same order as the ChestInfo constructor
    /// parameters.
    /// </summary>
    private enum Column
    {
        Item,
        ItemRarity,
        CommonChestProbability1,
        CommonChestProbability2,
        CommonChestProbability3,
        RareChestProbability1,
        RareChestProbability2,
        RareChestProbability3,
        EpicChestProbability1,
        EpicChestProbability2,
        EpicChestProbability3,
        LegendaryChestProbability1,
        LegendaryChestProbability2,
        LegendaryChestProbability3,
        OuHuangChestProbability1,
        OuHuangChestProbability2,
        OuHuangChestProbability3,
        MAX
    }
    /// <summary>
    /// Only Load assigns this. InitValues reads it, so InitValues depends on Load having created
    /// and loaded it first.
    /// </summary>
    Config m_config;
    /// <summary>
    /// This is null until the first Load. Each Load assigns a new list, so any reference kept from
    /// an earlier load still sees the old entries.
    /// </summary>
    public List<ChestInfo> chestInfos;
    /// <summary>
    /// Load the config spreadhseet either from google or cache
    /// </summary>
    public void Load(bool a_forceUpdateFromGoogle)
    {
        // Every call builds a fresh Config object, and InitValues then reads from that new object
        // rather than the previous one.
        m_config = new Config("YOUR_SPREADSHEET_ID", "ChestStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }
    /// <summary>
    /// Initialize all the values from the config spreadhseet
    /// </summary>
    private void InitValues()
    {
        int rowCount = m_config.RowCount;
        chestInfos = new List<ChestInfo>();
        // Starting at 1 skips row 0. With RowCount 5 the loop reads rows 1 to 4 and yields four
        // entries; a RowCount of 1 or less leaves the list empty.
        for (int i = 1; i < rowCount; i++)
        {
            string item = m_config.GetString(i, Column.Item);
            string itemRarity = m_config.GetString(i, Column.ItemRarity);
            float commonChestProbability1 = m_config.GetFloat(i, Column.CommonChestProbability1, 0);
            float commonChestProbability2 = m_config.GetFloat(i, Column.CommonChestProbability2, 0);
            float commonChestProbability3 = m_config.GetFloat(i, Column.CommonChestProbability3, 0);
            float rareChestProbability1 = m_config.GetFloat(i, Column.RareChestProbability1, 0);
            float rareChestProbability2 = m_config.GetFloat(i, Column.RareChestProbability2, 0);
            float rareChestProbability3 = m_config.GetFloat(i, Column.RareChestProbability3, 0);
            float epicChestProbability1 = m_config.GetFloat(i, Column.EpicChestProbability1, 0);
            float epicChestProbability2 = m_config.GetFloat(i, Column.EpicChestProbability2, 0);
            float epicChestProbability3 = m_config.GetFloat(i, Column.EpicChestProbability3, 0);
            float legendaryChestProbability1 = m_config.GetFloat(i, Column.LegendaryChestProbability1, 0);
            float legendaryChestProbability2 = m_config.GetFloat(i, Column.LegendaryChestProbability2, 0);
            float legendaryChestProbability3 = m_config.GetFloat(i, Column.LegendaryChestProbability3, 0);
            float ouHuangChestProbability1 = m_config.GetFloat(i, Column.OuHuangChestProbability1, 0);
            float ouHuangChestProbability2 = m_config.GetFloat(i, Column.OuHuangChestProbability2, 0);
            float ouHuangChestProbability3 = m_config.GetFloat(i, Column.OuHuangChestProbability3, 0);
            // Argument order must match the constructor's parameter order exactly. All fifteen
            // probabilities are floats, so a swap would still compile but put values in the wrong
            // slots.
            ChestInfo chestInfo = new ChestInfo(item, itemRarity, commonChestProbability1, commonChestProbability2, commonChestProbability3, rareChestProbability1, rareChestProbability2, rareChestProbability3, epicChestProbability1, epicChestProbability2, epicChestProbability3, legendaryChestProbability1, legendaryChestProbability2, legendaryChestProbability3, ouHuangChestProbability1, ouHuangChestProbability2, ouHuangChestProbability3);
            chestInfos.Add(chestInfo);
        }
    }
}

/// <summary>
/// Data structure for chest info
/// </summary>
public class ChestInfo
{
    /// <summary>
    /// Plain holder for one sheet row: the item, its rarity, and three probability values for each
    /// of five chest types. All fields are public and mutable.
    /// </summary>
    public string item;
    public string itemRarity;
    public float commonChestProbability1;
    public float commonChestProbability2;
    public float commonChestProbability3;
    public float rareChestProbability1;
    public float rareChestProbability2;
    public float rareChestProbability3;
    public float epicChestProbability1;
    public float epicChestProbability2;
    public float epicChestProbability3;
    public float legendaryChestProbability1;
    public float legendaryChestProbability2;
    public float legendaryChestProbability3;
    public float ouHuangChestProbability1;
    public float ouHuangChestProbability2;
    public float ouHuangChestProbability3;

    public ChestInfo(string item, string itemRarity, float commonChestProbability1, float commonChestProbability2, float commonChestProbability3, float rareChestProbability1, float rareChestProbability2, float rareChestProbability3, float epicChestProbability1, float epicChestProbability2, float epicChestProbability3, float legendaryChestProbability1, float legendaryChestProbability2, float legendaryChestProbability3, float ouHuangChestProbability1, float ouHuangChestProbability2, float ouHuangChestProbability3)
    {
        this.item = item;
        this.itemRarity = itemRarity;
        this.commonChestProbability1 = commonChestProbability1;
        this.commonChestProbability2 = commonChestProbability2;
        this.commonChestProbability3 = commonChestProbability3;
        this.rareChestProbability1 = rareChestProbability1;
        this.rareChestProbability2 = rareChestProbability2;
        this.rareChestProbability3 = rareChestProbability3;
        this.epicChestProbability1 = epicChestProbability1;
        this.epicChestProbability2 = epicChestProbability2;
        this.epicChestProbability3 = epicChestProbability3;
        this.legendaryChestProbability1 = legendaryChestProbability1;
        this.legendaryChestProbability2 = legendaryChestProbability2;
        this.legendaryChestProbability3 = legendaryChestProbability3;
        this.ouHuangChestProbability1 = ouHuangChestProbability1;
        this.ouHuangChestProbability2 = ouHuangChestProbability2;
        this.ouHuangChestProbability3 = ouHuangChestProbability3;
    }

    /// <summary>
    /// Maps the chest type to that type's first probability slot. ChestTypes.Free reads the ouHuang
    /// fields, and any value not listed returns 0.
    /// </summary>
    public float GetProbability1(ChestTypes a_chestType)
    {
        switch(a_chestType)
        {
            case ChestTypes.Common:
                return commonChestProbability1;
            case ChestTypes.Epic:
                return epicChestProbability1;
            case ChestTypes.Legendary:
                return legendaryChestProbability1;
            case ChestTypes.Rare:
                return rareChestProbability1;
            case ChestTypes.Free:
                return ouHuangChestProbability1;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Same mapping as GetProbability1, but for the second slot. A change to the type mapping has
    /// to be made in all three getters to keep them consistent.
    /// </summary>
    public float GetProbability2(ChestTypes a_chestType)
    {
        switch(a_chestType)
        {
            case ChestTypes.Common:
                return commonChestProbability2;
            case ChestTypes.Epic:
                return epicChestProbability2;
            case ChestTypes.Legendary:
                return legendaryChestProbability2;
            case ChestTypes.Rare:
                return rareChestProbability2;
            case ChestTypes.Free:
                return ouHuangChestProbability2;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Third-slot counterpart. For example, ChestTypes.Rare returns rareChestProbability3, and an
    /// unlisted type returns 0.
    /// </summary>
    public float GetProbability3(ChestTypes a_chestType)
    {
        switch(a_chestType)
        {
            case ChestTypes.Common:
                return commonChestProbability3;
            case ChestTypes.Epic:
                return epicChestProbability3;
            case ChestTypes.Legendary:
                return legendaryChestProbability3;
            case ChestTypes.Rare:
                return rareChestProbability3;
            case ChestTypes.Free:
                return ouHuangChestProbability3;
            default:
                return 0;
        }
    }
}
