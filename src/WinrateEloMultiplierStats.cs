/*
 * Loads winrate and multiplier pairs from the rows after the first, sorts them by multiplier, and
 * looks up a multiplier for a given winrate in the sorted array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using dalratra;

public class WinrateEloMultiplierStats : Singleton<WinrateEloMultiplierStats> {

	private Config m_config;
	public WinrateEloMultiplierStat[] stats;
	
	// Enums
	private enum Column
	{
		Winrate = 0,
		Multiplier,
		
		MAX
	};

	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "WinrateEloMultiplierStats", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{
		List<WinrateEloMultiplierStat> list = new List<WinrateEloMultiplierStat>();

		int rowCount = m_config.RowCount;
		for( int n = 1; n < rowCount; ++n )
		{
			float winrate = m_config.GetFloat( n, Column.Winrate, 0.0f);
			float multiplier = m_config.GetFloat( n, Column.Multiplier, 0.0f);

			WinrateEloMultiplierStat stat = new WinrateEloMultiplierStat(winrate, multiplier);
			list.Add(stat);
		}

		//Sort by multiplier in ascending order.
		list.Sort(delegate (WinrateEloMultiplierStat a, WinrateEloMultiplierStat b) {
			return a.Multiplier.CompareTo(b.Multiplier);
		});

		stats = list.ToArray();
	}

	public class WinrateEloMultiplierStat
	{
		public WinrateEloMultiplierStat(float winrate, float multiplier)
		{
			Winrate = winrate;
			Multiplier = multiplier;
		}

		public float Winrate;
		public float Multiplier;
		
	}

	/// <summary>
	/// Winrates below the first entry or above the last return that end's multiplier. Otherwise the
	/// scan stops at the first entry that is not strictly closer, so it finds the nearest only if
	/// winrates rise with multipliers. For example, with winrates 0.4, 0.5, 0.6, multipliers 0.8,
	/// 1, 1.2 and input 0.52, the diffs are 0.12, 0.02, 0.08, so it returns 1. On a tie the earlier
	/// entry is kept, and an empty array makes stats[0] throw.
	/// </summary>
	public float GetEloMultiplier(float a_winrate)
	{
		if (a_winrate < this.stats[0].Winrate)
		{
			return this.stats[0].Multiplier;
		}
		
		if (a_winrate > this.stats[this.stats.Length - 1].Winrate)
		{
			return this.stats[this.stats.Length - 1].Multiplier;
		}
		
		float m_lowestDiff = float.MaxValue;

		float retVal = 1;

		for (int i = 0; i < this.stats.Length; i++)
		{
			float diff = Mathf.Abs(this.stats[i].Winrate - a_winrate);

			if (!(diff < m_lowestDiff))
			{
				break;
			}

			m_lowestDiff = diff;

			retVal = this.stats[i].Multiplier;
		}

		return retVal;
	}
}
