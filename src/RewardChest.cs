/*
 * Loads chest rows from the RewardChest sheet, skipping row 0, and hands out chest currency types
 * in a repeating cycle. NextMysteriousgift and NextTaskgift each keep their own position in the
 * player profile. Each returns the chest named in that row and then advances its position,
 * wrapping to 0 after the last row.
 */
using System.Collections.Generic;
using System;
using dalratra;
using UnityEngine;

public class RewardChest : Singleton<RewardChest>
{

	List<RewardChestData> AllData = new List<RewardChestData>();


	private Config m_config;

	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_REWARD_SPREADSHEET_ID", "RewardChest");
		m_config.Load(a_forceUpdateFromGoogle);

		InitValues();
	}

	void InitValues()
	{

		int rowCount = m_config.RowCount;
		int _Index = 0;
		string _MysteriousgiftChest = string.Empty;
		string _TaskChest = string.Empty;
		for (int row = 1; row < rowCount; row++)
		{

			_Index = m_config.GetInt(row, Column.Index);
			_MysteriousgiftChest = m_config.GetString(row, Column.MysteriousgiftChest);
			_TaskChest = m_config.GetString(row, Column.TaskChest);

			AllData.Add(new RewardChestData(_Index, _MysteriousgiftChest, _TaskChest));
		}
	}


	public CurrencyTypes NextMysteriousgift()
	{
		CurrencyTypes _typeResult = CurrencyTypes.RareChests;
		int i = PlayerProfile.GetStatInt(PlayerProfileStats.MysteriousGiftIndex, 0);
		for (int j = 0; j < AllData.Count; j++)
		{
			if (j == i)
			{
				// With 3 rows, a stored index of 2 gives 3 - 2 == 1, so it wraps to 0. An index
				// past the last row matches no j and leaves RareChests with the stored index
				// unchanged.
				i = (AllData.Count - i) == 1 ? 0 : i + 1;
				PlayerProfile.SetStat(PlayerProfileStats.MysteriousGiftIndex, i);
				_typeResult = (CurrencyTypes)System.Enum.Parse(typeof(CurrencyTypes), AllData[j].MysteriousgiftChest);
				return _typeResult;
			}
		}
		return _typeResult;
	}

	public CurrencyTypes NextTaskgift()
	{
		CurrencyTypes _typeResult = CurrencyTypes.EpicChests;
		int i = PlayerProfile.GetStatInt(PlayerProfileStats.TaskChestIndex, 0);
		for (int j = 0; j < AllData.Count; j++)
		{
			if (j == i)
			{
				i = (AllData.Count - i) == 1 ? 0 : i + 1;
				PlayerProfile.SetStat(PlayerProfileStats.TaskChestIndex, i);
				_typeResult = (CurrencyTypes)System.Enum.Parse(typeof(CurrencyTypes), AllData[j].TaskChest);
				return _typeResult;
			}
		}
		return _typeResult;
	}

	enum Column
	{
		Index,
		MysteriousgiftChest,
		TaskChest,
		MAX
	}
}
