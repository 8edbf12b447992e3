/*
 * Holds one spreadsheet sheet as a two-dimensional string grid and reads typed cells from it. A
 * Config is built from a spreadsheet id and a sheet name. Load then passes it by reference to
 * ConfigManager, which fills csvData. Every getter and count indexes csvData, so calling one
 * before Load throws on the null grid. Config is a struct, so a copy taken before Load keeps a
 * null grid.
 */
using System;
using System.Globalization;
using dalratra;

public struct Config
{
    public string spreadsheetId;
    public string sheetName;
    public string[,] csvData;
    public Action updateFinishCallback;

    public Config(string a_spreadsheetId, string a_sheetName, Action a_updateFinishCallback = null)
    {
        spreadsheetId = a_spreadsheetId;
        sheetName = a_sheetName;
        updateFinishCallback = a_updateFinishCallback;
        csvData = null;
    }

    public void Load(bool a_forceUpdateFromGoogle)
    {
        // Passing ref this lets the manager write csvData into this struct itself rather than into
        // a copy.
        ConfigManager.Instance.LoadConfig(ref this, a_forceUpdateFromGoogle);
    }

    public int GetInt(object row, object column, int defaultValue = 0)
    {
        int result;
        // Row and column arrive as object and are unboxed with (int), so they must be boxed ints;
        // a boxed long or short throws InvalidCastException. Unparsable, empty or null cells
        // return defaultValue, and parsing follows the current culture.
        if (!int.TryParse(csvData[(int) row, (int) column], out result))
        {
            return defaultValue;
        }
        return result;
    }

    public float GetFloat(object row, object column, float defaultValue = 0f)
    {
        float result;
        // Parsing ignores the device locale and allows thousands separators, so "1,234.5" gives
        // 1234.5; failure returns defaultValue.
        if (!float.TryParse(csvData[(int) row, (int) column], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
        {
            return defaultValue;
        }
        return result;
    }

    public string GetString(object row, object column)
    {
        return csvData[(int) row, (int) column];
    }

    public string[,] GetALLCsvData()
    {
        return this.csvData;
    }

    public int RowCount
    {
        get
        {
            // The count includes the header row, which the stat loaders skip by starting at row 1.
            return this.csvData.GetLength(0);
        }
    }

    public int ColumnCount
    {
        get
        {
            return this.csvData.GetLength(1);
        }
    }
}
