using UnityEngine;

/// <summary>
/// Reads the current season number from a single cell.
/// </summary>
public class SeasonStats : dalratra.Singleton<SeasonStats> {

    //the variable we'll use
    enum Column
    {
        // The keys start at A1 and increment on each row
        MAX = 0,
    }

    // the private variable referencing the configuration class
    private Config m_config;

    /// <summary>
    /// load the configuration from the Google Sheets
    /// </summary>
    /// <param name="a_forceUpdateFromGoogle">If this is set to true there'll always be a google download.</param>
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config(
            "YOUR_STATS_SHEET_ID", //the Google Sheets specific ID
            "SeasonStats",                                    //the tab name of the Google sheets document
            null);
        m_config.Load(a_forceUpdateFromGoogle);

        InitValues();
    }

    /// <summary>
    /// stores all the Google Sheets values in local variables
    /// </summary>
    private void InitValues()
    {
    }

    public int GetSeason()
    {
        // The season is the integer in the first cell of the tab, defaulting to 0 when unreadable.
        return m_config.GetInt(0, 0, 0);
    }
}
