/*
 * Loads pack definitions from a config table into static arrays: one holding every pack, and one
 * each for packs tagged as chest, shop or trial. Load is an instance method of the singleton but
 * fills these static properties, so every reader sees the latest load. The ID and rarity lookups
 * scan the full array linearly and need Load to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

public class PackItemStats : Singleton<PackItemStats>
{
    /// <summary>
    /// Only InitValues assigns these properties, each as a new array at the end of a load.
    /// </summary>
    public static PackStat[] packItemStats { get; private set; }
    public static PackStat[] packStatsChest { get; private set; }
    public static PackStat[] packStatsShop { get; private set; }
    public static PackStat[] packStatsTrial { get; private set; }
    
    public class PackStat
    {
        public string packID;
        public string packName;
        public string packDescription;
        public string hat;
        public string face;
        public string tail;
        public string rarity;
        public string weapon;
        public string color;
        public string[] packTypes;
        public string suggesWeapon;

        public PackStat(string packID, string packName, string packDescription, string hat, string face, string tail, string rarity, string weapon, string color, string[] packTypes, string suggesWeapon)
        {
            this.packID = packID;
            this.packName = packName;
            this.packDescription = packDescription;
            this.hat = hat;
            this.face = face;
            this.tail = tail;
            this.rarity = rarity;
            this.weapon = weapon;
            this.color = color;
            this.packTypes = packTypes;
            this.suggesWeapon = suggesWeapon;
        }
    }

    private enum Column
    {
        PackID = 0,
        PackName,
        PackDescription,
        Hat,
        Face,
        Tail,
        Rarity,
        Weapon,
        Color,
        PackType,
        SuggesWeapon,

        MAX
    }

    /// <summary>
    /// The member names are compared as strings against the pack type entries, so renaming a member
    /// changes which table text matches.
    /// </summary>
    private enum PACKTYPE
    {
        SHOP,
        CHEST,
        TRIAL
    }

    private Config m_config;
    
    #region main stuffs
    public void Load(bool a_forceUpdateFromGoogle)
    {
    	m_config = new Config( "GOOGLE_SHEET_KEY_ECONOMY" ,"PackItemStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    private void InitValues()
    {
    	int min = m_config.RowCount;
		List<PackStat> tempPackItemStats = new List<PackStat>();

		List<PackStat> tempPackStatsChest = new List<PackStat>();
        List<PackStat> tempPackStatsShop = new List<PackStat>();
        List<PackStat> tempPackStatsTrial = new List<PackStat>();

        for( int index = 1; index < min; ++ index)
        {
            string packID = m_config.GetString (index, Column.PackID);
            string packName = m_config.GetString (index, Column.PackName);
            string packDescription = m_config.GetString (index, Column.PackDescription);
            string hat = m_config.GetString (index, Column.Hat);
            string face = m_config.GetString (index, Column.Face);
            string tail = m_config.GetString (index, Column.Tail);
            string rarity = m_config.GetString (index, Column.Rarity);
            string weapon = m_config.GetString (index, Column.Weapon);
            string color = m_config.GetString (index, Column.Color);
            // PackType holds a comma-separated list, and Split keeps surrounding spaces. "SHOP,
            // CHEST" yields "SHOP" and " CHEST", and the second entry then matches nothing below.
            string[] packTypes = m_config.GetString(index, Column.PackType).Split(new char[] { ',' });
            string suggestWeapon = m_config.GetString(index, Column.SuggesWeapon);

            PackStat tempPackStats = new PackStat(packID, packName, packDescription, hat, face, tail, rarity, weapon, color, packTypes, suggestWeapon);

            // Matching is exact and case-sensitive. A pack goes into each type array it lists,
            // once per listed type. Unrecognised types are ignored, but the pack still goes into
            // packItemStats.
            for (int i = 0; i < packTypes.Length; ++i)
            {
                if (packTypes[i] == PACKTYPE.CHEST.ToString())
                {
                    tempPackStatsChest.Add(tempPackStats);
                }
                else if (packTypes[i] == PACKTYPE.SHOP.ToString())
                {
                    tempPackStatsShop.Add(tempPackStats);
                }
                else if (packTypes[i] == PACKTYPE.TRIAL.ToString())
                {
                    tempPackStatsTrial.Add(tempPackStats);
                }
            }
            
            tempPackItemStats.Add(tempPackStats);
        }

		// The arrays are assigned only after the loop, so the previous load's arrays stay visible
		// until the new ones are complete.
		packStatsChest = tempPackStatsChest.ToArray();
		packStatsShop = tempPackStatsShop.ToArray();
		packStatsTrial = tempPackStatsTrial.ToArray();
		packItemStats = tempPackItemStats.ToArray();
    }
    #endregion

    /// <summary>
    /// Returns the first pack whose ID matches exactly, or null when none does.
    /// </summary>
    public PackStat GetStatByID(string a_packid)
    {
        for (int i = 0; i < packItemStats.Length; ++i)
        {
            if (packItemStats[i].packID.Equals(a_packid) )
            {
                return packItemStats[i];
            }
        }
        

        return null;
    }


    /// <summary>
    /// Returns 0 when no pack matches, which is also the index of the first pack, so the result
    /// alone does not show whether the ID was found.
    /// </summary>
    public int GetIndexByID(string a_packid)
    {
        for (int i = 0; i < packItemStats.Length; ++i)
        {
            if (packItemStats[i].packID.Equals(a_packid))
            {
                return i;
            }
        }


        return 0;
    }

    /// <summary>
    /// Returns the packs whose rarity matches any of the given rarities.
    /// </summary>
    public List<PackStat> GetStatsByRarity(string[] a_rarity)
    {
        List<PackStat> stats = new List<PackStat>();
        for (int i = 0; i < packItemStats.Length; ++i)
        {
            for (int j = 0; j < a_rarity.Length; ++j)
            {
                if (packItemStats[i].rarity == a_rarity[j])
                {
                    stats.Add(packItemStats[i]);
                    // The break stops at the first matching rarity, so a pack is added at most
                    // once even if a rarity appears twice in a_rarity. An empty a_rarity gives an
                    // empty list.
                    break;
                }
            }
        }

        return stats;
    }

}
