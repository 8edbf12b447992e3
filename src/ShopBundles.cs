/*
 * Reads the ShopBundles sheet through a Config and turns each row after the first into a
 * ShopBundleInfo, stored in bunldesDic under its item ID. Load builds and loads m_config, then
 * InitValues walks the rows. It uses the Column enum values as cell indexes, so the enum order has
 * to match the sheet's column order.
 */
using UnityEngine;
using System.Collections.Generic;
using dalratra;

public class ShopBundles : Singleton<ShopBundles>
{
	// Enums
	private enum Column
	{
		ItemID = 0,
		DisplayName,
		ItemClass,
		Consumable,
		Currency,
		CurrencyAmount,
		Description,
		Tags,
		BundleContentType,
		BundleContentAmount,
		
		MAX
	};
	
	// Members
	private Config m_config;
	
	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "ShopBundles", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{
		int bundleCount = m_config.RowCount;

		// Row 0 is skipped, so a sheet with one row or none adds nothing.
		for( int n = 1; n < bundleCount; ++n )
		{
			string itemID = m_config.GetString( n, Column.ItemID );
			string displayName = m_config.GetString( n, Column.DisplayName );
			string itemClass = m_config.GetString( n, Column.ItemClass );
			string consumeable = m_config.GetString( n, Column.Consumable );
			
			string curruncy = m_config.GetString( n, Column.Currency );
			int curruncyAmount = m_config.GetInt( n, Column.CurrencyAmount, 0 );
			
			string description = m_config.GetString( n, Column.Description );
			string tags = m_config.GetString( n, Column.Tags );
			string bundleContentType = m_config.GetString( n, Column.BundleContentType );
			int bundleContentAmount = m_config.GetInt( n, Column.BundleContentAmount, 0 );
			
			ShopBundleInfo bundleInfo = new ShopBundleInfo( itemID, displayName, itemClass, consumeable, curruncy, curruncyAmount, description, tags, 
			                                               bundleContentType, bundleContentAmount);
			// The dictionary is created once with the instance and never cleared, so a second Load
			// adds the same IDs again and Dictionary.Add throws on them; a repeated or null ID
			// within the sheet throws the same way.
			bunldesDic.Add(itemID, bundleInfo);
		}
	}
	public Dictionary<string, ShopBundleInfo> bunldesDic = new Dictionary<string, ShopBundleInfo>();
}

/// <summary>
/// Holds one bundle row, copied unchanged from the sheet; only the two amount columns are
/// converted, to ints.
/// </summary>
public class ShopBundleInfo
{
	public string itemID;
	public string displayName;
	public string itemClass;
	public string consumable;
	public string currency;
	public int currencyAmount;
	public string description;
	public string tags;
	public string bundleContentType;
	public int bundleContentAmount;
	
	public ShopBundleInfo( string itemID, string displayName, string itemClass, string consumable, string currency, int currencyAmount, string description, string tags,
	                      string bundleContentType, int bundleContentAmount)
	{
		this.itemID = itemID;
		this.displayName = displayName;
		this.itemClass = itemClass;
		this.consumable = consumable;
		this.currency = currency;
		this.currencyAmount = currencyAmount;
		this.description = description;
		this.tags = tags;
		this.bundleContentType = bundleContentType;
		this.bundleContentAmount = bundleContentAmount;
	}
}
