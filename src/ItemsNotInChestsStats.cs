/*
 * Reads the item ID column of a config table into a public list of strings, one entry per row from
 * row 0 up to RowCount, and rebuilds the list on every Load.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

public class ItemsNotInChestsStats : Singleton<ItemsNotInChestsStats>
{
    public List<string> items;

    private enum Column
    {
        ItemID = 0,

        MAX
    }

    private Config m_config;
    
    #region main stuffs
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config( "GOOGLE_SHEET_KEY_ECONOMY", "ItemsNotInChestsStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    private void InitValues()
    {
      	int min = m_config.RowCount;
  		// A new list is created each time, so references held from an earlier load keep the old
  		// items.
  		items = new List<string>();
        for( int index = 0; index < min; ++ index)
        {
            items.Add(m_config.GetString(index, ItemsNotInChestsStats.Column.ItemID));
        }
    }
    #endregion

}
