/*
 * Stores an integer count for each string key in a serializable dictionary, saved and loaded as
 * JSON through JsonUtility under a fixed EncodeKey name.
 */
using UnityEngine;

public class SavePlayerObtainEquipeCount : SaveGameBase<SavePlayerObtainEquipeCount>
{
    public dalratra.SerializableDictionary<string, int> m_playerObtainEquipeCount;

    public SavePlayerObtainEquipeCount()
    {
        m_playerObtainEquipeCount = new dalratra.SerializableDictionary<string, int>();
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(m_playerObtainEquipeCount);
    }

    public override void FromString(string _data)
    {
        // Replaces the dictionary outright, dropping any counts set before this call.
        m_playerObtainEquipeCount = JsonUtility.FromJson<dalratra.SerializableDictionary<string, int>>(_data);
    }

    public override string EncodeKey
    {
        get { return "SavePlayerObtainEquipeCount"; }
    }

    public bool HasData(string a_key)
    {
        return m_playerObtainEquipeCount.ContainsKey(a_key);
    }

    /// <summary>
    /// Overwrites the value for an existing key or adds a new entry, so a key is never stored
    /// twice.
    /// </summary>
    public void SetData(string a_key, int a_value)
    {
        if (HasData(a_key))
        {
            m_playerObtainEquipeCount[a_key] = a_value;
        }
        else
        {
            m_playerObtainEquipeCount.Add(a_key, a_value);
        }
    }

    public int GetData(string a_key)
    {
        if (HasData(a_key))
        {
            return m_playerObtainEquipeCount[a_key];
        }
        else
        {
            // Unknown keys report 0 without adding an entry.
            return 0;
        }
    }
}
