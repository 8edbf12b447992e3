/*
 * Reads chest names and integer weights from the ChestDrop sheet, then picks a chest at random
 * with probability proportional to its weight and parses the chosen name into CurrencyTypes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using dalratra;

public class ChestDrop : Singleton<ChestDrop>
{
	private enum Column
	{
		Name = 0,
		Weight,
		
		MAX,
	}
	
	private List<ChestDropData> AllData = new List<ChestDropData>();

	private Config m_config;
	private int WeightSum;

	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "ChestDrop");
		m_config.Load(a_forceUpdateFromGoogle);
		
		InitValues();
	}

	private void InitValues()
	{
		int rowCount = m_config.RowCount;
		for (int row = 1; row < rowCount; ++row)
		{
			string name = m_config.GetString(row, Column.Name);
			int weight = m_config.GetInt(row, Column.Weight);

			WeightSum += weight;
			AllData.Add(new ChestDropData(name, weight));
		}
	}

	public CurrencyTypes RandomChestForWeight()
	{
		CurrencyTypes _chest = CurrencyTypes.RareChests;

		// The upper bound of the int Range is exclusive, so roll runs from 1 to WeightSum
		// inclusive.
		int roll = UnityEngine.Random.Range(1, WeightSum + 1);

		for (int i = 0; i < AllData.Count; i++)
		{
			// Each entry claims a band of the roll. With weights 70 and 30, rolls 1 to 70 go to
			// the first entry; rolls 71 to 100 reach the second entry reduced by 70.
			if (roll <= AllData[i].Weight)
			{
				// The sheet name must match a CurrencyTypes member exactly, including case, or
				// Enum.Parse throws.
				_chest = (CurrencyTypes) Enum.Parse(typeof(CurrencyTypes), AllData[i].Name);
				return _chest;
			}
			else
				roll -= AllData[i].Weight;
		}
		return _chest;
	}
}

public class ChestDropData
{
	public string Name;
	public int Weight;

	public ChestDropData(string _name, int _weight)
	{
		Name = _name;
		Weight = _weight;
	}
}
