/*
 * Loads medal definitions from a config table, skipping row 0, into an array in table order and a
 * dictionary keyed by medal ID. Each row's medal type is parsed from its name, and its icon sprite
 * is loaded from Resources at load time, so later lookups do no asset loading.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

public class MedalTypesStats : Singleton<MedalTypesStats>
{
    public MedalTypesStat[] stats;
    public Dictionary<string, MedalTypesStat> statsById;

    private enum Column
    {
        MedalId = 0,
        MedalType,
        Value1,
        Value2,
        XPReward,
        ImageResourcesPath,

        MAX
    }
    
    private Config m_config;
    
    #region main stuffs
    public void Load(bool a_forceUpdateFromGoogle)
    {
    	m_config = new Config("GOOGLE_SHEET_KEY_ECONOMY" ,"MedalTypesStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    private void InitValues()
    {
		List<MedalTypesStat> tempStats = new List<MedalTypesStat>();
		statsById = new Dictionary<string, MedalTypesStat>();

    	int max = m_config.RowCount;

    	for(int index = 1; index < max; ++index)
    	{
            string medalId = m_config.GetString  (index, Column.MedalId );
            // Parsed case-insensitively by enum name. A value that names no MedalTypes member
            // makes Enum.Parse throw, which ends the load.
            MedalTypes medalType = (MedalTypes)System.Enum.Parse(typeof(MedalTypes), m_config.GetString(index, Column.MedalType), true);
            float value1 = m_config.GetFloat    (index, Column.Value1            , 0 );
            float value2 = m_config.GetFloat    (index, Column.Value2            , 0 );
            int xPReward = m_config.GetInt     (index, Column.XPReward           , 0 );
            string imageResourcesPath = m_config.GetString  (index, Column.ImageResourcesPath );

            // Resources.Load returns null when nothing exists at the path, and that null is stored
            // as the icon.
            Sprite icon = Resources.Load<Sprite>(imageResourcesPath);

            MedalTypesStat stats = new MedalTypesStat(medalId, medalType, value1, value2, xPReward, imageResourcesPath, icon);

			tempStats.Add(stats);
			// A duplicate medal ID makes Add throw. The stats array is assigned only after the
			// loop has finished.
			statsById.Add(stats.MedalId, stats);

    	}

		this.stats = tempStats.ToArray();
    }
    #endregion
    public class MedalTypesStat
    {
        public string MedalId;
        public MedalTypes MedalType;
        public float Value1;
        public float Value2;
        public int XPReward;
        /// <summary>
        /// Has no access modifier, so it is private. It is kept alongside the loaded Icon but not
        /// exposed.
        /// </summary>
        string ImageResourcesPath;

        public Sprite Icon;

        public MedalTypesStat(string medalId, MedalTypes medalType, float value1, float value2, int xPReward, string imageResourcesPath, Sprite icon)
        {
            MedalId = medalId;
            MedalType = medalType;
            Value1 = value1;
            Value2 = value2;
            XPReward = xPReward;
            ImageResourcesPath = imageResourcesPath;
            Icon = icon;
        }
    }
}
