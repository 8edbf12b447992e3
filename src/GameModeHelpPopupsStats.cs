/*
 * Loads title and description pairs for game-mode help popups from the GameModeHelpPopupsStats
 * sheet into the public stats array.
 */
using System.Collections.Generic;
using dalratra;
using UnityEngine;

public class GameModeHelpPopupsStats : Singleton<GameModeHelpPopupsStats>
{
    private enum Column
    {
        TITLE,
        DESCRIPTION,
        MAX
    }
    Config m_config;
    public GameModeHelpPopupsStat[] stats;
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "GameModeHelpPopupsStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    void InitValues()
    {
        List<GameModeHelpPopupsStat> stat = new List<GameModeHelpPopupsStat>();
        int totalRows = m_config.RowCount;

        // Starting at row 1 skips row 0, so stats[0] holds sheet row 1. With RowCount 4 the array
        // has three entries.
        for(int i = 1; i < totalRows; i++)
        {
            string title = m_config.GetString(i,Column.TITLE);
            string description = m_config.GetString(i,Column.DESCRIPTION);

            GameModeHelpPopupsStat newStat = new GameModeHelpPopupsStat(title,description);
            stat.Add(newStat);
        }

        // A new array replaces the old one on each Load, so indices held by callers refer to the
        // latest sheet order.
        stats = stat.ToArray();
    }

    public class GameModeHelpPopupsStat
    {
        public string title;
        public string description;
        public GameModeHelpPopupsStat(string title, string description){
            this.title = title;
            this.description = description;
        }
    }
}
