/*
 * Persists registered save objects into one file and exposes static settings kept in a prefs
 * store. Save asks each registered object for its string and encrypts it through the object's
 * ISaveGame.Encode. It stores the result in a Hashtable keyed by the object's type name, then
 * writes the whole table to savegame.data with BinaryFormatter. Load reads the table back and
 * hands each matching entry, decrypted, to the object's FromString. Objects must be registered
 * before Save or Load to take part, and the component saves when the application pauses.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using dalratra;

public class SaveGameManager : SingletonMonoBehaviourInit<SaveGameManager>
{
    /// <summary>数据</summary>
    static System.Collections.Hashtable m_data;

    /// <summary>存储对象</summary>
    private static List<ISaveGame> m_saveGameList = new List<ISaveGame>();

    /// <summary>时间锁</summary>
    private static readonly object SequenceLock = new object();

    /// <summary>
    /// Each construction replaces the shared static table with an empty one; before any instance
    /// exists m_data is null.
    /// </summary>
    public SaveGameManager()
    {
        m_data = new Hashtable();
    }

    /// <summary>
    /// 注册
    /// </summary>
    public static void Register(ISaveGame a_saveGame)
    {
        // Duplicates are not filtered: an object registered twice is saved and loaded twice under
        // the same key.
        m_saveGameList.Add(a_saveGame);
    }

    /// <summary>
    /// 保存
    /// </summary>
    public static void Save()
    {
        // The lock keeps two Save calls from filling the table and writing the file at the same
        // time.
        lock (SequenceLock)
        {
            foreach (ISaveGame _saveGame in m_saveGameList)
            {
                //保存
                string SaveData = _saveGame.ToString();
                //加密
                _saveGame.Encode(ref SaveData);
                // Entries are keyed by the runtime type's full name, so two registered objects of
                // one type share a key and the later one wins.
                m_data[_saveGame.GetType().ToString()] = SaveData;
            }
            //自动保存到存储路径下的文件
            SaveToFile(m_data);
        }
    }

    /// <summary>
    /// 加载
    /// </summary>
    public static void Load()
    {
        // 加载对象数据
        LoadSaveGameFile(ref m_data);
        // Only objects whose type name appears in the file get FromString; the others keep their
        // current state.
        foreach (ISaveGame _saveGame in m_saveGameList)
        {
            //从保存中取出对应数据
            string _typeString = _saveGame.GetType().ToString();
            if (m_data.ContainsKey(_typeString))
            {
                string _data = (string)m_data[_typeString];
                //解密
                _saveGame.Decode(ref _data);
                // Decode has to run first, because FromString expects the plain text that ToString
                // produced.
                _saveGame.FromString(_data);
            }
        }
    }

    /// <summary>
    /// 删除已存储的数据
    /// </summary>
    public static void DeleteSaveGame()
    {
        // File.Delete does not throw when the file does not exist, so this works with no save
        // present.
        File.Delete(SaveGameFilePath);
        // The saved objects go back to their empty state, so the Save that follows writes it.
        foreach (ISaveGame _saveGame in m_saveGameList)
        {
            // Each object loads the ToString text of a newly created instance of its own type;
            // that type needs a public parameterless constructor, or CreateInstance throws.
            _saveGame.FromString(((ISaveGame)Activator.CreateInstance(_saveGame.GetType())).ToString());
        }
    }

    /// <summary>
    /// 存储为文件的路径
    /// </summary>
    private static string SaveGameFilePath
    {
        get
        {
            return Application.persistentDataPath + "/savegame.data";
        }
    }

    /// <summary>
    /// FileMode.Create truncates an existing file, so each save replaces the whole file with the
    /// current table.
    /// </summary>
    private static void SaveToFile(System.Collections.Hashtable _data)
    {
        //创建并打开/savegame.data文件
        FileStream _filestream = new FileStream(SaveGameFilePath, FileMode.Create);

        //将数据转成二进制文件并保存到savegame.data
        BinaryFormatter _binary = new BinaryFormatter();
        _binary.Serialize(_filestream, _data);//将_data序列化为二进制后保存到_filestream

        //关闭指向已打开的savegame.data文件指针指向
        _filestream.Close();
    }

    private static void LoadSaveGameFile(ref System.Collections.Hashtable _data)
    {
        // A null table stays null here and is replaced only when a non-empty file exists.
        if (_data != null)
            _data.Clear();
        //检查是否存在此文件
        if (File.Exists(SaveGameFilePath))
        {
            //打开文件,准备读取数据
            FileStream filestream = new FileStream(SaveGameFilePath, FileMode.Open);
            // An empty file is skipped, which leaves the table cleared.
            if (filestream.Length != 0)
            {
                // 读取数据
                BinaryFormatter binary = new BinaryFormatter();
                // The binder maps the Hashtable type name to Hashtable and throws
                // SerializationException for any other class type the stream names, so such a file
                // fails to load.
                binary.Binder = new SaveGameBinder();
                _data = (Hashtable)binary.Deserialize(filestream);//将从_filestream取出的数据进行反序列化到_data
            }

            //关闭文件
            filestream.Close();
        }
    }

    /// <summary>
    /// 只允许存档中出现Hashtable类型
    /// </summary>
    private sealed class SaveGameBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The assembly name is ignored; only the full type name is compared.
            if (typeName == typeof(Hashtable).FullName)
            {
                return typeof(Hashtable);
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Saves only when the application goes into pause, not when it resumes.
        if (pauseStatus)
        {
            Save();
        }
    }

    public static int isRefresh
    {
        get
        {
            return PlayfabPrefs.GetInt("isRefresh", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("isRefresh", value, true);
        }
    }

    public static int PlayGameTime
    {
        get
        {
            return PlayfabPrefs.GetInt("PlayGameTime", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("PlayGameTime", value, true);
        }
    }

    public static bool isPurchaseSubscription
    {
        get
        {
            if (String.IsNullOrEmpty(SubscriptionExpiresTime) || SubscriptionExpiresTime.Equals("0"))
            {
                Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>() { { "Prop_SubscriptionsActive", "0" } });
                return false;
            }
            else
            {
                var CurrentTime = (Global.LoginTime - Global.StartTime).TotalMilliseconds;

                Debug.Log("isPurchaseSubscription: " + SubscriptionExpiresTime + "   =" + CurrentTime);
                bool Boughtornot = Convert.ToDouble(SubscriptionExpiresTime) >= CurrentTime;
                Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>() { { "Prop_SubscriptionsActive", Boughtornot ? "1" : "0" } });
                return Boughtornot;
            }
        }
    }

    public static string SubscriptionExpiresTime
    {
        get
        {
            return PlayfabPrefs.GetString("SubscriptionExpiresTime", "");
        }
        set
        {
            PlayfabPrefs.SetString("SubscriptionExpiresTime", value, true);
        }
    }

    public static string getSubscriptionChestTime
    {
        get
        {
            return PlayfabPrefs.GetString("getSubscriptionChestTime", "");
        }
        set
        {
            PlayfabPrefs.SetString("getSubscriptionChestTime", value, true);
        }
    }

    public static int BuffVideo
    {
        get
        {
            // Subscribers always get 8 and others get the online manager's BuffVideo; every read
            // goes through isPurchaseSubscription and so also sends its analytics property.
            if (isPurchaseSubscription)
            {
                return 8;
            }
            else
            {
                return Yodo1OnlineManager.BuffVideo;
            }

        }
    }

    public static int PlayerCurrentElo
    {
        get
        {
            return PlayfabPrefs.GetInt("PlayerCurrentElo", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("PlayerCurrentElo", value, true);
        }

    }

    public static string ShowSubscribeTimeInGameEnd
    {
        get
        {
            return PlayfabPrefs.GetString("isShowSubscribeINGameEnd", "");
        }
        set
        {
            PlayfabPrefs.SetString("isShowSubscribeINGameEnd", value, true);
        }
    }

    public static bool SwrveBoughtSubscription
    {
        get
        {
            // Any nonzero stored value reads true; the setter stores 1 or 0.
            if (PlayfabPrefs.GetInt("SwrveBoughtSubscription", 0) != 0)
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
            PlayfabPrefs.SetInt("SwrveBoughtSubscription", value == true ? 1 : 0, true);
        }
    }

    public static bool SwrveCancelledSubscription
    {
        get
        {
            if (PlayfabPrefs.GetInt("SwrveCancelledSubscription", 0) != 0)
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
            PlayfabPrefs.SetInt("SwrveCancelledSubscription", value == true ? 1 : 0, true);
        }
    }

    public static string SwrveSubscriptionEndTime
    {
        get
        {
            return PlayfabPrefs.GetString("SwrveSubscriptionEndTime", "");
        }
        set
        {
            PlayfabPrefs.SetString("SwrveSubscriptionEndTime", value, true);
        }
    }

    public static int SwrveSubscriptionRenewalCount
    {
        get
        {
            // Defaults to -1 when nothing is stored, unlike the other counters here, which default
            // to 0.
            return PlayfabPrefs.GetInt("SwrveSubscriptionRenewalCount", -1);
        }
        set
        {
            PlayfabPrefs.SetInt("SwrveSubscriptionRenewalCount", value, true);
        }
    }

    public static bool PlayIosReview
    {
        get
        {
            // The stored flag is inverted: 0 or no value reads true, and setting false stores 1.
            if (PlayfabPrefs.GetInt("PlayIosReview", 0) != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            PlayfabPrefs.SetInt("PlayIosReview", value == false ? 1 : 0, true);
        }
    }

    static bool m_showTutorial;
    public static bool showTutorial
    {
        get
        {
            // Reading can write. While the finish flag is 0, a positive PlayGameTime stores 1 and
            // returns false; otherwise 0 is written again and true is returned. Example: flag 0
            // and PlayGameTime 3 store 1 and return false. Once the flag is 1, this reads false
            // until true is set.
            m_showTutorial = PlayfabPrefs.GetInt("isFinishTutorial", 0) == 0;
            if (m_showTutorial)
            {
                if (PlayGameTime > 0)
                {
                    m_showTutorial = false;
                    PlayfabPrefs.SetInt("isFinishTutorial", 1, true);
                }
                else
                {
                    m_showTutorial = true;
                    PlayfabPrefs.SetInt("isFinishTutorial", 0, true);
                }
            }
            return m_showTutorial;
        }
        set
        {
            m_showTutorial = value;
            PlayfabPrefs.SetInt("isFinishTutorial", m_showTutorial == false ? 1 : 0, true);
        }
    }

    public static bool isShowedTrySkillTips
    {
        get
        {
            // Inverted flag like PlayIosReview: no value reads true, and setting false stores 1.
            if (PlayfabPrefs.GetInt("isShowedTrySkillTips", 0) != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            PlayfabPrefs.SetInt("isShowedTrySkillTips", value == false ? 1 : 0, true);
        }
    }

    public static int openRareChestCount
    {
        get
        {
            // Every read logs the stored value before returning it.
            Debug.Log("openRareChestCount" + PlayfabPrefs.GetInt("openRareChestCount", 0));

            return PlayfabPrefs.GetInt("openRareChestCount", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("openRareChestCount", value, true);
        }
    }

    public static bool firstOpenOuhuangChest
    {
        get
        {
            // Inverted flag: no value reads true, and setting false stores 1.
            if (PlayfabPrefs.GetInt("firstOpenOuhuangChest", 0) != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            PlayfabPrefs.SetInt("firstOpenOuhuangChest", value == false ? 1 : 0, true);
        }
    }

    public static bool TutorialFinish
    {
        get
        {
            // Unlike the inverted flags above, this one stores true as 1 and reads any nonzero
            // value as true.
            if (PlayfabPrefs.GetInt("TutorialFinish", 0) != 0)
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
            PlayfabPrefs.SetInt("TutorialFinish", value == true ? 1 : 0, true);
        }
    }

    public static int ChangeEquipmentAbilityPopCount
    {
        get
        {
            return PlayfabPrefs.GetInt("ChangeEquipmentAbilityPopCount", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("ChangeEquipmentAbilityPopCount", value, true);
        }
    }

    public static int DamageBonus
    {
        get
        {
            return PlayfabPrefs.GetInt("DamageBonus", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("DamageBonus", value, true);
        }
    }

    public static int HealthBonus
    {
        get
        {
            return PlayfabPrefs.GetInt("HealthBonus", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("HealthBonus", value, true);
        }
    }

    public static int SpeedBonus
    {
        get
        {
            return PlayfabPrefs.GetInt("SpeedBonus", 0);
        }
        set
        {
            PlayfabPrefs.SetInt("SpeedBonus", value, true);
        }
    }

    public static string PlayerFeatType
    {
        get
        {
            // The value is stored under the key PlayerFeatLevel, not under the property's name,
            // and defaults to "Basic".
            return PlayfabPrefs.GetString("PlayerFeatLevel", "Basic");
        }
        set
        {
            PlayfabPrefs.SetString("PlayerFeatLevel", value, true);
        }
    }
}
