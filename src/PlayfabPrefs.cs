using UnityEngine;
using dalratra;

/// <summary>
/// The game's prefs, kept in the save's player data as JSON under "PrefsInt" and "PrefsString". Every
/// set is written to the player data, pushed or not, as a local pref is kept; the file is written at
/// the next save. A missing key reads as the default.
/// </summary>
public static class PlayfabPrefs
{
    private const string intsKey = "PrefsInt";
    private const string stringsKey = "PrefsString";

    private static SerializableDictionary<string, int> s_ints = new SerializableDictionary<string, int>();
    private static SerializableDictionary<string, string> s_strings = new SerializableDictionary<string, string>();

    /// <summary>
    /// The player data the prefs were read from. Loading or resetting the save replaces it, and the
    /// prefs are then read again from the new one.
    /// </summary>
    private static SerializableDictionary<string, string> s_source;

    public static int GetInt(string a_key, int a_defaultValue = 0)
    {
        Sync();
        return s_ints.ContainsKey(a_key) ? s_ints[a_key] : a_defaultValue;
    }

    public static string GetString(string a_key, string a_defaultValue = "")
    {
        Sync();
        return s_strings.ContainsKey(a_key) ? s_strings[a_key] : a_defaultValue;
    }

    public static void SetInt(string a_key, int a_value, bool push = false)
    {
        Sync();
        s_ints[a_key] = a_value;
        SaveToPlayfab();
    }

    public static void SetString(string a_key, string a_value, bool push = false)
    {
        Sync();
        s_strings[a_key] = a_value;
        SaveToPlayfab();
    }

    public static void SaveToPlayfab()
    {
        Sync();
        SaveGamePlayerData.Instance.SetData(intsKey, JsonUtility.ToJson(s_ints));
        SaveGamePlayerData.Instance.SetData(stringsKey, JsonUtility.ToJson(s_strings));
    }

    /// <summary>
    /// Replaces all prefs with the saved JSON; a null or empty text leaves that kind empty.
    /// </summary>
    public static void SetStatesFromPlayfab(string a_ints, string a_strings)
    {
        s_source = SaveGamePlayerData.Instance.m_playerData;
        s_ints = string.IsNullOrEmpty(a_ints) ? new SerializableDictionary<string, int>() : JsonUtility.FromJson<SerializableDictionary<string, int>>(a_ints);
        s_strings = string.IsNullOrEmpty(a_strings) ? new SerializableDictionary<string, string>() : JsonUtility.FromJson<SerializableDictionary<string, string>>(a_strings);
    }

    private static void Sync()
    {
        SaveGamePlayerData playerData = SaveGamePlayerData.Instance;
        if (playerData.m_playerData != s_source)
        {
            SetStatesFromPlayfab(playerData.GetData(intsKey), playerData.GetData(stringsKey));
        }
    }
}
