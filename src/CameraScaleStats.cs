/*
 * Maps level numbers to camera orthographic sizes read from the CameraScaleStats sheet, with
 * GetSize as the lookup after Load.
 */
using UnityEngine;
using System.Collections.Generic;
using dalratra;

public class CameraScaleStats : Singleton<CameraScaleStats>
{
	private enum Column
	{
		Level = 0,
		Size,
		
		MAX,
	}
	
	private Dictionary<int, CameraScaleData> allData = new Dictionary<int, CameraScaleData>();

	private Config m_config;

	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "CameraScaleStats");
		m_config.Load(a_forceUpdateFromGoogle);
		
		InitValues();
	}

	private void InitValues()
	{
		int rowCount = m_config.RowCount;
		for (int row = 1; row < rowCount; ++row)
		{
			int level = m_config.GetInt(row, Column.Level);
			float size = m_config.GetFloat(row, Column.Size);

			// Each level must be unique in the sheet; a repeat throws here.
			allData.Add(level, new CameraScaleData(level, size));
		}
	}

	public float GetSize(int _level)
	{
		if (!allData.ContainsKey(_level))
		{
			Debug.LogError("not find data!  Level: " + _level);
			// An unknown level logs an error and falls back to level 1's size, so level 1 must
			// exist in the sheet or this line throws KeyNotFoundException.
			return allData[1].orthographicSize;
		}
		return allData[_level].orthographicSize;
	}
}

public class CameraScaleData
{
	public int level;
	public float orthographicSize;
	
	public CameraScaleData(int _level, float _size)
	{
		level = _level;
		orthographicSize = _size;
	}
}
