/*
 * Persists daily-reward progress through PlayfabPrefs and loads the daily reward list from the
 * DailyReward sheet. The static properties read and write named prefs directly, so they work
 * without Load and without an instance. Load builds a Config, and InitValues turns each data row
 * into a DailyRewardData entry in rewardInfos.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

public class DailyReward : Singleton<DailyReward>
{
    private enum Column
    {
        key,
        daliykey,
        reward,
        num,        
        des,  
        MAX
    }
    Config m_config;
    public List<DailyRewardData> rewardInfos;
    /// <summary>
    /// Each static property reads and writes a PlayfabPrefs entry under its own fixed key string.
    /// Changing a key string means the property no longer reads values saved under the old key.
    /// </summary>
    public static int ReceiveDay
    {
        get
        {
            return PlayfabPrefs.GetInt("ReceiveDay", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("ReceiveDay", value);
        }
    }
    public static int FirstDay
    {
        get
        {
            return PlayfabPrefs.GetInt("FirstDay", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("FirstDay", value);
        }
    }
    public static string currentTime
    {
        get
        {
            return PlayfabPrefs.GetString("currentTime", "");
        }
        set
        {
            PlayfabPrefs.SetString("currentTime", value);
        }
    }
    public static int currentDay
    {
        get
        {
            return PlayfabPrefs.GetInt("currentDay", -1);
        }

        set
        {            
            PlayfabPrefs.SetInt("currentDay", value);
        }
    }
    /// <summary>
    /// Stored as an int. Any nonzero value reads as true; the setter writes 1 for true and 0 for
    /// false.
    /// </summary>
    public static bool isOldPlayer
    {
        get
        {
            if(PlayfabPrefs.GetInt("isOldPlayer", 0) != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            PlayfabPrefs.SetInt("isOldPlayer", value == true ? 1 : 0);
        }
    }
    /// <summary>
    /// The stored int is inverted: 0 reads as true and anything else as false. The setter therefore
    /// writes 1 for false and 0 for true, so a value written and read back comes out unchanged.
    /// </summary>
    public static bool isFirstload
    {
        get
        {
            if (PlayfabPrefs.GetInt("isFirstload", 0) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            PlayfabPrefs.SetInt("isFirstload", value == false ? 1 : 0);
        }
    }
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "DailyReward");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }
    /// <summary>
    /// Initialize all the values from the config spreadhseet
    /// </summary>
    private void InitValues()
    {
        int rowCount = m_config.RowCount;
        rewardInfos = new List<DailyReward.DailyRewardData>();
        // Row 0 is skipped. With RowCount 8 the loop reads rows 1 to 7 and produces seven entries
        // in a freshly created list.
        for (int i = 1; i < rowCount; i++)
        {
            int key = m_config.GetInt(i, Column.key, 0);
            // The column member is spelled daliykey, while the field it fills is DailyKey.
            string dailykey = m_config.GetString(i, Column.daliykey);
            string reward = m_config.GetString(i, Column.reward);
            int num = m_config.GetInt(i, Column.num, 0);
            string des = m_config.GetString(i, Column.des);

            DailyRewardData data = new DailyRewardData(key, dailykey, reward, num, des);
            rewardInfos.Add(data);
        }
    }
    /// <summary>
    /// One reward row. key and num are read as ints, and the other three values as strings.
    /// </summary>
    public class DailyRewardData
    {
        public int key;
        public string DailyKey;
        public string reward;
        public int num;
        public string des;
        public DailyRewardData(int key, string dailykey, string reward, int num, string des)
        {
            this.key = key;
            this.DailyKey = dailykey;
            this.reward = reward;
            this.num = num;
            this.des = des;
        }
    }
}
