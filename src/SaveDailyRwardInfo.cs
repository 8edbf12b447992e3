/*
 * Keeps a map of integer keys to integer values that is turned to and from a JSON string with
 * JsonUtility, under a fixed EncodeKey name.
 */
using UnityEngine;

public class SaveDailyRwardInfo : SaveGameBase<SaveDailyRwardInfo>
{
    public dalratra.SerializableDictionary<int, int> m_SaveDailyRwardInfo;

    public SaveDailyRwardInfo()
    {
        m_SaveDailyRwardInfo = new dalratra.SerializableDictionary<int, int> ();
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(m_SaveDailyRwardInfo);
    }

    public override void FromString(string _data)
    {
        // Replaces the whole map, so any values set before loading are lost.
        m_SaveDailyRwardInfo = JsonUtility.FromJson<dalratra.SerializableDictionary<int, int>>(_data);
    }

    public override string EncodeKey
    {
        get { return "SaveDailyRwardInfo"; }
    }

    public bool HasData (int a_key)
    {
        return m_SaveDailyRwardInfo.ContainsKey (a_key);
    }

    public void SetData (int a_key, int a_value)
    {
        if (HasData (a_key)) {
            m_SaveDailyRwardInfo[a_key] = a_value;
        } else {
            m_SaveDailyRwardInfo.Add (a_key, a_value);
        }
    }

    /// <summary>
    /// Missing keys read as 0, so use HasData to tell an unset key from a stored 0.
    /// </summary>
    public int GetData (int a_key)
    {
        if (HasData (a_key)) {
            return m_SaveDailyRwardInfo [a_key];
        } else {
            return 0;
        }
    }
}
