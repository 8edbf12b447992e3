/*
 * Reads the single ItemID column of the TutorialChestRewards sheet into items, a new list on each
 * Load, kept in row order.
 */
using UnityEngine;
using System.Collections.Generic;
using dalratra;

public class TutorialChestRewards : Singleton<TutorialChestRewards>
{
	// Enums
	private enum Column
	{
		ItemID = 0,
	
		MAX
	};
	
	// Members
	private Config m_config;
	public List<string> items;

	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "TutorialChestRewards", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{
		int itemCount = m_config.RowCount;
		
		items = new List<string> ();
		// Starts at row 0, so the first row is kept as an item too.
		for( int n = 0; n < itemCount; ++n )
		{
			items.Add(m_config.GetString( n, Column.ItemID ));
		}
	}	
}
