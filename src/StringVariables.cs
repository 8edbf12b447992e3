using UnityEngine;
using System.Collections.Generic;
using dalratra;

public class StringVariables : Singleton<StringVariables>
{
	// Enums
	private enum Column
	{
		KEY = 0,
		VALUE,
		
		MAX
	};
	
	// Members
	private Config m_config;
	/// <summary>
	/// This dictionary is static, so it is shared by every instance; each Load fills it anew.
	/// </summary>
	private static Dictionary<string, string> variables = new Dictionary<string, string>();
	
	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "StringVariables", null );
		m_config.Load( a_forceUpdateFromGoogle );
		variables.Clear();
		InitValues();
	}
	
	private void InitValues()
	{
		int rowCount = m_config.RowCount;
		// This loop starts at row 0, unlike most sheets here. A duplicate key in any row throws.
		for( int n = 0; n < rowCount; ++n )
		{
			variables.Add (m_config.GetString (n, Column.KEY), m_config.GetString (n, Column.VALUE));
		}
	}

	/// <summary>
	/// Throws UnityException for an unknown name instead of returning null.
	/// </summary>
	public static string GetString( string _varName )
	{
		if( variables.ContainsKey(_varName)  == false )
		{
			throw new UnityException ("No variable found with name "+_varName);
		}

		return variables [_varName];
	}
}
