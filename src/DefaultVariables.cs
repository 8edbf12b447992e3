/*
 * Loads named numeric settings from a two-column key/value sheet into a dictionary and serves them
 * by name as a float or an int.
 */
using dalratra;
using System.Collections.Generic;
using UnityEngine;

public class DefaultVariables : Singleton<DefaultVariables>
{
    private enum Column
    {
        KEY,
        VALUE,
        MAX
    }
    Config m_config;

    private Dictionary<string, float> variables = new Dictionary<string, float>();
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "DefaultVariables");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }
    /// <summary>
    /// Initialize all the values from the config spreadhseet
    /// </summary>
    private void InitValues()
    {
        int rowCount = m_config.RowCount;
        // Clearing first lets Load run again; without it, Dictionary.Add would throw on keys left
        // from the previous load. The loop starts at row 0, so the first row is stored too, and a
        // key repeated in the sheet throws ArgumentException.
        variables.Clear();
        for (int i = 0; i < rowCount; i++)
        {
            variables.Add(
                m_config.GetString(i, Column.KEY),
                m_config.GetFloat(i, Column.VALUE, 0));
        }
    }

    public float GetFloat(string _varName)
    {
        // An unknown name logs an error and returns 0 instead of throwing.
        if (variables.ContainsKey(_varName) == false)
        {
            Debug.LogError("No variable found with name " + _varName);
            return 0;
        }
        return variables[_varName];
    }

    public int GetInt(string _varName)
    {
        // The cast truncates toward zero: 2.9 gives 2 and -1.5 gives -1.
        return (int)GetFloat(_varName);
    }
}
