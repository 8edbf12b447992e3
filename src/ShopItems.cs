/*
 * Loads the ShopItems sheet into ShopItemInfo records and answers ID lookups and tag searches over
 * them. Load builds m_config and calls InitValues, which replaces itemsInfoList and itemsInfoDic
 * with new collections holding the same instances. The list keeps sheet row order and the
 * dictionary is keyed by item ID. GetShopItemInfo reads the dictionary, while both
 * GetMatchingCatalogItems overloads scan the list, so their results keep sheet order. Both
 * collections are null until the first Load, so no query works before it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using dalratra;

public class ShopItems : Singleton<ShopItems>
{
	// Enums
	private enum Column
	{
		ItemID = 0,
		DisplayName,
		Itemclass,
		Consumable,
		Currency,
		CurrencyAmount,
		Description,
		Tags,
		CustomData,
		
		MAX
	};
	
	// Members
	private Config m_config;

	public List<ShopItemInfo> itemsInfoList { get; private set; }
	public Dictionary<string, ShopItemInfo> itemsInfoDic { get; private set; }

	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "ShopItems", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{
		itemsInfoList = new List<ShopItemInfo>();
		itemsInfoDic = new Dictionary<string, ShopItemInfo>();

		int itemCount = m_config.RowCount;

		// Row 0 is skipped.
		for( int n = 1; n < itemCount; ++n )
		{
			string itemID = m_config.GetString( n, Column.ItemID );
			string displayName = m_config.GetString( n, Column.DisplayName );
			string itemClass = m_config.GetString( n, Column.Itemclass );
			string consumable = m_config.GetString( n, Column.Consumable );
			
			string curruncy = m_config.GetString( n, Column.Currency );
			int curruncyAmount = m_config.GetInt( n, Column.CurrencyAmount, 0 );
			
			string description = m_config.GetString( n, Column.Description );
			string tags = m_config.GetString( n, Column.Tags );
			if(tags != null) tags.ToLower();
			string customData = m_config.GetString( n, Column.CustomData );
			
			ShopItemInfo info = new ShopItemInfo( itemID, displayName, itemClass, consumable, curruncy, curruncyAmount, description, tags, customData );
			itemsInfoList.Add( info );

			// A repeated item ID in the sheet makes Dictionary.Add throw.
			itemsInfoDic.Add(itemID, info);
		}
	}

	/// <summary>
	/// Returns null for an unknown ID instead of throwing; a null ID still throws from ContainsKey.
	/// </summary>
	public ShopItemInfo GetShopItemInfo(string a_itemId)
	{
		if( itemsInfoDic.ContainsKey( a_itemId ))
			return itemsInfoDic[ a_itemId ];

		return null;
	}

	/// <summary>
	/// An item matches only if its tags string contains every requested tag as a case-sensitive
	/// substring. For example, tags "fire,rare" match {"fire"} and {"re"} but not {"Fire"}. The
	/// inner loop stops at the first missing tag, and an empty array matches every item.
	/// </summary>
	public List<ShopItemInfo> GetMatchingCatalogItems( string[] a_tags )
	{
		List<ShopItemInfo> retval = new List<ShopItemInfo>();

		for( int n = 0; n < itemsInfoList.Count; ++n )
		{
			ShopItemInfo info = itemsInfoList[ n ];

			bool isMatch = true;
			for( int t = 0; isMatch && t < a_tags.Length; ++t )
			{
				isMatch &= info.tags.Contains( a_tags[ t ] );
			}

			if( isMatch )
				retval.Add( info );
		}

		return retval;
	}
	
	public List<ShopItemInfo> GetMatchingCatalogItems( string[] a_tags, string a_itemClass )
	{
		// Only the class comparison ignores case, by lowering both sides; tag matching stays
		// case-sensitive as in the other overload.
		a_itemClass = a_itemClass.ToLower();

		List<ShopItemInfo> retval = new List<ShopItemInfo>();

		for( int n = 0; n < itemsInfoList.Count; ++n )
		{
			ShopItemInfo info = itemsInfoList[ n ];

			if( info.itemClass.ToLower().Equals( a_itemClass ))
			{
				bool isMatch = true;
				for( int t = 0; isMatch && t < a_tags.Length; ++t )
				{
					isMatch &= info.tags.Contains( a_tags[ t ] );
				}
				
				if( isMatch )
					retval.Add( info );
			}
		}
		
		return retval;
	}
}

public class ShopItemInfo
{
	public string itemID;
	public string displayName;
	public string itemClass;
	public string consumable;
	public string currency;
	public int currencyAmount;
	public string description;
	public string tags;
	public string customData;

	public ShopItemInfo()
	{
	}

	public ShopItemInfo( string itemID, string displayName, string itemClass, string consumable, string currency, int currencyAmount, string description, string tags, string customData)
	{
		this.itemID = itemID;
		this.displayName = displayName;
		this.itemClass = itemClass;
		this.consumable = consumable;
		this.currency = currency;
		this.currencyAmount = currencyAmount;
		this.description = description;
		this.tags = tags;
		this.customData = customData;
	}
}
