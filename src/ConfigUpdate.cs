/*
 * Downloads one sheet from a Google Apps Script endpoint. It writes the response text to a file
 * named after the sheet under persistentDataPath, where ConfigManager looks for it on a later load
 * without force.
 */
using System;
using dalratra;
using UnityEngine;


public class ConfigUpdate
{
    private static string m_googleScriptURL = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";
    private static int m_version = 1;

    public static void UpdateFileFromGoogle(Config a_config)
    {
        // The query carries the action, a request version, the spreadsheet id and the sheet name;
        // the loop below blocks the calling thread until the request finishes.
        WWW www = new WWW(string.Format("{0}?action=GetSpreadSheet&version={1}&spreadsheetId={2}&sheetName={3}",
            m_googleScriptURL, m_version, a_config.spreadsheetId, a_config.sheetName));
        while (!www.isDone)
        {
            // wait
        }
        if (String.IsNullOrEmpty(www.error))
        {
            var filePath = "";

            filePath = Application.persistentDataPath + "/" + a_config.sheetName;

            // The file is written only when the request reports no error; on error any earlier
            // copy stays in place.
            System.IO.File.WriteAllText(filePath, www.text);
            Debug.Log("Write config to path: " + filePath);
        }
        else
        {
            Debug.LogError("UpdateFromGoogle Error: " + www.error);
        }
    }

    public static void Test()
    {
        UpdateFileFromGoogle(new Config("YOUR_TEST_SPREADSHEET_ID", "Default"));
    }
}
