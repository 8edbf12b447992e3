/*
 * Loads kill-chain popup rows from a config table, skipping row 0. The rows are exposed twice: as
 * an array in table order and as a dictionary keyed by kill count. Both are rebuilt on each Load.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

public class KillChainPopupsStats : Singleton<KillChainPopupsStats>
{
    public KillChainPopupsStat[] stats;
    public Dictionary<int, KillChainPopupsStat> statsById;

    private enum Column
    {
        KillChainName = 0,
        Kills,
        DisplayStyle,

        MAX
    }

    private Config m_config;
    
    #region main stuffs
    public void Load(bool a_forceUpdateFromGoogle)
    {
    	m_config = new Config("GOOGLE_SHEET_KEY_ECONOMY" ,"KillChainPopupsStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    private void InitValues()
    {
		List<KillChainPopupsStat> tempStats = new List<KillChainPopupsStat>();
		statsById = new Dictionary<int, KillChainPopupsStat>();

    	int max = m_config.RowCount;

    	for(int index = 1; index < max; ++index)
    	{
            string killChainName = m_config.GetString  (index, Column.KillChainName );
            int kills = m_config.GetInt     (index, Column.Kills           , 0 );
            string displayStyle = m_config.GetString  (index, Column.DisplayStyle );

            KillChainPopupsStat stats = new KillChainPopupsStat(killChainName, kills, displayStyle);

			tempStats.Add(stats);
			// The key is the Kills value, so two rows with the same kill count make Add throw and
			// end the load. The stats array is assigned only after every row has been added, so a
			// failed load leaves it unchanged.
			statsById.Add(stats.Kills, stats);

    	}

		this.stats = tempStats.ToArray();
    }
    #endregion
    public class KillChainPopupsStat
    {
        public string KillChainName;
        public int Kills;
        public string DisplayStyle;

        public KillChainPopupsStat(string killChainName, int kills, string displayStyle)
        {
            KillChainName = killChainName;
            Kills = kills;
            DisplayStyle = displayStyle;
        }
    }
}
