using UnityEngine;

public class VersionCheckInfo : MonoBehaviour
{
    public static string latestVersion { get; private set; }
    public static string updateURLiOS { get; private set; }
    public static string updateURLAndroid { get; private set; }

    /// <summary>
    /// Reads one key/value pair per line, with a tab separating the key from its value. Blank lines
    /// are skipped. An unknown key throws, which also stops the read partway, so keys set on
    /// earlier lines keep their new values.
    /// </summary>
    public static void ReadFromString(string a_data)
    {
        // A line ending with "\r\n" leaves "\r" on the end of each line's last token, so that
        // "\r" is trimmed from each line before its value is stored.
        string[] lines = a_data.Split('\n');

        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (!string.IsNullOrEmpty(line.Trim()))
            {
                // A line that has no tab gives only one token, so reading the value at index 1
                // then throws IndexOutOfRangeException.
                string[] tokens = line.Split('\t');

                switch (tokens[0])
                {
                    case "LatestVersion":
                        latestVersion = tokens[1];
                        break;

                    case "UpdateURLiOS":
                        updateURLiOS = tokens[1];
                        break;

                    case "UpdateURLAndroid":
                        updateURLAndroid = tokens[1];
                        break;

                    default:
                        // The row number reported here is counted from 0.
                        throw new UnityException("Unhandled key '" + tokens[0] + "' on row " + i + ".");
                }
            }
        }
    }
}
