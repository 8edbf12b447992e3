/*
 * Fills a Config's grid from a JSON file. LoadConfig records the config, picks a path, reads the
 * file synchronously through WWW and parses the text into csvData. The file is read as a JSON
 * array of rows, each an array of cell values. A forced load first fetches the sheet from Google.
 * UpdateAllConfigFiles fetches again every config loaded so far.
 */
using UnityEngine;
using DBSimpleJSON;

using System;

using System.Collections.Generic;

namespace dalratra
{
    public class ConfigManager : Singleton<ConfigManager>
    {
        List<Config> configs;

        public void LoadConfig(ref Config a_config, bool a_forceUpdateFromGoogle)
        {
            if (configs == null)
            {
                configs = new List<Config>();
            }
            // The list keeps a copy made before loading, so its entries keep a null csvData;
            // UpdateAllConfigFiles needs only their ids and names.
            configs.Add(a_config);

            WWW www = new WWW(GetConfigFile(ref a_config, a_forceUpdateFromGoogle));
            // The loop blocks until the read finishes, and ReadData then parses whatever text came
            // back.
            while (!www.isDone)
            {
                // wait...
            }
            ReadData(www.text, ref a_config);
        }

        string GetConfigFile(ref Config a_config, bool a_forceUpdateFromGoogle)
        {
            string filePath = "";

            // Even when forced, this load reads the StreamingAssets copy; the newly downloaded
            // file goes to persistentDataPath and is read only by a later load without force.
            if (a_forceUpdateFromGoogle)
            {
                // Load config from streaming assets
                filePath = Application.streamingAssetsPath + "/" + a_config.sheetName;
                ConfigUpdate.UpdateFileFromGoogle(a_config);
            }
            else
            {
                if (System.IO.File.Exists(Application.persistentDataPath + "/" + a_config.sheetName))
                {
                    filePath = "file://" + Application.persistentDataPath + "/" + a_config.sheetName;
                }
                else
                {
                    // Load config from streaming assets
                    filePath = Application.streamingAssetsPath + "/" + a_config.sheetName;
                }
            }
            return filePath;
        }

        public static void ReadData(string a_text, ref Config a_config)
        {
            JSONNode values = JSON.Parse(a_text);

            for (int i = 0; i < values.Count; i++)
            {
                JSONArray row = (JSONArray)values[i].AsArray;

                // The grid is sized from the row count and the first row's length. A later row
                // longer than the first throws IndexOutOfRangeException, and a shorter one leaves
                // its last cells null. Example: rows of 3, 3 and 2 cells give a 3x3 grid with cell
                // [2,2] null.
                if (a_config.csvData == null)
                {
                    a_config.csvData = new string[values.Count, row.Count];
                }

                for (int j = 0; j < row.Count; j++)
                {
                    a_config.csvData[i, j] = row[j].Value;
                }
            }
        }

        public void UpdateAllConfigFiles()
        {
            // The list is created by the first LoadConfig, so calling this before any load throws
            // NullReferenceException.
            for (int i = 0; i < configs.Count; i++)
            {
                ConfigUpdate.UpdateFileFromGoogle(configs[i]);
            }
        }

    }
}
