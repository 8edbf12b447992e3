/*
 * Loads rank icons from a config table and picks the icon for a player's rating. InitValues turns
 * each row after row 0 into a LevelIcon. Rows with a non-negative elo go into a list sorted by
 * elo, and a row with a negative elo becomes the unranked icon. GetLevelIconStatsForElo returns
 * the unranked icon for provisional players and otherwise the highest icon whose elo threshold the
 * rating has reached.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

public class LevelIconStats : Singleton<LevelIconStats>
{
    public class LevelIcon
    {
        public int elo;
        public string romanLevel;
        public string arabiclevel;        
        public GameObject icon;
        public Color textColour;
        public string rankName;
        public int? rewardTier;

        public LevelIcon(int elo, string romanLevel, string arabiclevel, GameObject icon, Color textColour, string rankName, int? rewardTier)
        {
            this.elo = elo;
            this.romanLevel = romanLevel;
            this.arabiclevel = arabiclevel;
            this.icon = icon;
            this.textColour = textColour;
            this.rankName = rankName;
            this.rewardTier = rewardTier;
        }
    }

    public List<LevelIcon> levelIcons = new List<LevelIcon>();

    private enum Column
    {
        Elo = 0,
        RomanLevel,
        ArabicLevel,
        Path,
        RewardTier,
        TextColour,
        RankName,

        MAX
    }
    
    private Config m_config;
    public LevelIcon unrankedLevelIcon;
    
    #region main stuffs
    public void Load(bool a_forceUpdateFromGoogle)
    {
    	m_config = new Config( "GOOGLE_SHEET_KEY_ECONOMY" ,"LevelIconStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    private void InitValues()
    {
    	int max = m_config.RowCount;
    	// The list is reused across loads, so it is cleared rather than replaced.
    	// unrankedLevelIcon is overwritten only when a row has a negative elo.
    	levelIcons.Clear();

    	for(int index = 1; index < max; ++index)
    	{
            int elo = m_config.GetInt(index, Column.Elo, 0);
            string romanLevel = m_config.GetString(index, Column.RomanLevel );
			string arabicLevel = m_config.GetString(index, Column.ArabicLevel);
            GameObject prefab = Resources.Load<GameObject>( m_config.GetString(index, Column.Path) );
            Color textColour;
            string colourString = m_config.GetString(index, Column.TextColour);
            // Adds a leading '#' when it is missing, so FF8800 becomes #FF8800 before ColorUtility
            // parses it.
            if (!colourString.StartsWith("#"))
            {
                colourString = colourString.Insert(0, "#");
            }
            ColorUtility.TryParseHtmlString(colourString, out textColour);
            string sheetRankName = m_config.GetString(index, Column.RankName);
            int rewardTier = m_config.GetInt(index, Column.RewardTier, 0);
            LevelIcon levelIcon = new LevelIcon(elo, romanLevel, arabicLevel, prefab, textColour, sheetRankName, rewardTier);
            // A negative elo marks the unranked icon. If several rows are negative, the last one
            // read wins.
            if (levelIcon.elo >= 0)
            {
                levelIcons.Add(levelIcon);
            }
            else
            {
                unrankedLevelIcon = levelIcon;
            }			
    	}
        
         // The threshold search in GetLevelIconStatsForElo depends on this ascending order, so the
         // row order in the table does not matter.
         levelIcons.Sort(( x , y) => x.elo.CompareTo(y.elo));
    }
    #endregion

    public LevelIcon GetLevelIconStatsForElo(int a_elo, int a_matchesPlayed)
    {
        int outInt;
        return GetLevelIconStatsForElo(a_elo, a_matchesPlayed, out outInt);
    }

    public LevelIcon GetLevelIconStatsForElo(int a_elo, int a_matchesPlayed, out int a_index)
    {
        // Players below the provisional game count get the unranked icon and index -1. So does
        // every player when no ranked icons were loaded.
        if (a_matchesPlayed < DefaultVariables.Instance.GetInt(StaticStrings.VariablesKeys.noOfProvisionalGames) || levelIcons.Count == 0)
        {
            a_index = -1;
            return unrankedLevelIcon;
        }

        // Finds the first icon whose elo exceeds the rating and returns the one before it. With
        // thresholds 0, 1000 and 2000: a rating of 1500 stops at i = 2 and returns index 1. A
        // rating of exactly 1000 also returns index 1. A negative rating returns index 0, and 2500
        // finds nothing and falls through to the last icon.
        for (int i = 0; i < levelIcons.Count; ++i)
        {            
            if (levelIcons[i].elo > a_elo)
            {                
                if (i > 0)
                {
                    a_index = i-1;

                    return levelIcons[a_index];
                }
                else
                {
                    a_index = 0;

                    return levelIcons[0];
                }
                
            }
        }

        a_index = levelIcons.Count - 1;
        return levelIcons[levelIcons.Count - 1];
    }
}
