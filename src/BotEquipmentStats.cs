/*
 * Reads the BotEquipmentStats sheet into a map from bot level number to that level's comma-split
 * pack rarity list, looked up with GetDataForLevel after Load.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using dalratra;

public class BotEquipmentStats : Singleton<BotEquipmentStats>
{
	private enum Column
	{
		Level = 0,
		PackRarity,
		MAX,
	}

	private Dictionary<int, BotEquipmentData> allData = new Dictionary<int, BotEquipmentData>();

	private Config m_config;

	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "BotEquipmentStats");
		m_config.Load(a_forceUpdateFromGoogle);
		
		InitValues();
	}

	private void InitValues()
	{
		int rowCount = m_config.RowCount;
		for (int row = 1; row < rowCount; ++row)
		{
			string level = m_config.GetString(row, Column.Level);
			// The level text is stored unchanged but keyed by the number left after removing
			// "BotStats", so "BotStats3" becomes key 3; any other leftover text throws
			// FormatException, and a repeated level throws on Add.
			int intLvl = int.Parse (level.Replace ("BotStats", ""));
			string[] packRaritys = m_config.GetString(row, Column.PackRarity).Split (',');

			allData.Add(intLvl, new BotEquipmentData(level, packRaritys));
		}
	}

	public BotEquipmentData GetDataForLevel(int _level)
	{
		if (!allData.ContainsKey(_level))
		{
			Debug.LogError("not found data by key: " + _level);
			return null;
		}
		return allData[_level];
	}
}

public class BotEquipmentData
{
	public string level;
	public string[] packRaritys;
	
	public BotEquipmentData(string _level, string[] _packRaritys)
	{
		level = _level;
		packRaritys = _packRaritys;
	}
}
