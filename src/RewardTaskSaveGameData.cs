/*
 * Keeps reward-task state in static members. The properties persist through PlayfabPrefs under
 * fixed keys: the current level and timestamps as strings, bonus percentages and daily reward
 * counts as ints, and one-off perks as bools stored as 1 or 0. The plain static fields
 * (special-power flag, selected abilities, special-equipment ids) live only in memory and are not
 * written by this class. The DicSaveKey constants only name entries and hold no data.
 */
using UnityEngine;

public class RewardTaskSaveGameData
{
    /// <summary>
    /// In memory only; starts false whenever the class is loaded.
    /// </summary>
    public static bool IsStartSpecialPower = false;

   
    #region Level PlayerPrefsKey
 
        private const string RewardTaskCurrentLevelKey = "RewardTaskCurrentLevel";

        public static string RewardTaskCurrentLevel
        {
            // Reads as an empty string when nothing has been saved.
            get { return PlayfabPrefs.GetString(RewardTaskCurrentLevelKey,""); }
            set { PlayfabPrefs.SetString(RewardTaskCurrentLevelKey, value); }
        }
    #endregion

    #region RefreshTime PlayerPrefsKey
        private const string RewardTaskRefreshTimeStampKey = "RewardTaskRefreshTimeStamp";
        public static string RewardTaskRefreshTimeStamp
        {
            // Stored as a string rather than a number; empty means no refresh has been recorded.
            get { return PlayfabPrefs.GetString(RewardTaskRefreshTimeStampKey, ""); }
            set { PlayfabPrefs.SetString(RewardTaskRefreshTimeStampKey, value); }
        }
    #endregion

    #region ChestContent PlayerPrefsKey
        private const string HealthBonusFromRewardTaskKey = "HealthBonusFromRewardTask";
        public static int HealthBonusFromRewardTask
        {
            // No default is passed here, unlike the string getters, so a missing key returns
            // whatever PlayfabPrefs.GetInt gives by default.
            get { return PlayfabPrefs.GetInt(HealthBonusFromRewardTaskKey); }
            set { PlayfabPrefs.SetInt(HealthBonusFromRewardTaskKey, value); }
        }

        private const string DamageBonusFromRewardTaskKey = "DamageBonusFromRewardTask";
        public static int DamageBonusFromRewardTask
        {
            get { return PlayfabPrefs.GetInt(DamageBonusFromRewardTaskKey); }
            set { PlayfabPrefs.SetInt(DamageBonusFromRewardTaskKey, value); }
        }

        private const string SpeedBonusFromRewardTaskKey = "SpeedBonusFromRewardTask";
        public static int SpeedBonusFromRewardTask
        {
            get { return PlayfabPrefs.GetInt(SpeedBonusFromRewardTaskKey); }
            set { PlayfabPrefs.SetInt(SpeedBonusFromRewardTaskKey, value); }
        }

        private const string DoubleSteriousChestAndSettleGoldKey = "RewardTask_DoubleSteriousChestAndSettleGold";
        public static bool DoubleSteriousChestAndSettleGold
        {
            // Stored as an int; only a stored 1 reads as true, and any other value reads as false.
            get { return PlayfabPrefs.GetInt(DoubleSteriousChestAndSettleGoldKey) == 1; }
            set { PlayfabPrefs.SetInt(DoubleSteriousChestAndSettleGoldKey, value ? 1 : 0); }
        }

        private const string AngelsPowerKey = "RewardTask_AngelsPower";
        public static bool AngelsPower
        {
            get { return PlayfabPrefs.GetInt(AngelsPowerKey) == 1; }
            set { PlayfabPrefs.SetInt(AngelsPowerKey, value ? 1 : 0); }
        }

        private const string DevilsPowerKey = "RewardTask_DevilsPower";
        public static bool DevilsPower
        {
            get { return PlayfabPrefs.GetInt(DevilsPowerKey) == 1; }
            set { PlayfabPrefs.SetInt(DevilsPowerKey, value ? 1 : 0); }
        }
        
        private const string SettleChestUpgradeKey = "RewardTask_SettleChestUpgrade";
        public static bool SettleChestUpgrade
        {
            get { return PlayfabPrefs.GetInt(SettleChestUpgradeKey) == 1; }
            set { PlayfabPrefs.SetInt(SettleChestUpgradeKey, value ? 1 : 0); }
        }
        
        private const string DailyLegendChestKey = "RewardTask_DailyLegendChest";
        public static bool DailyLegendChest
        {
            get { return PlayfabPrefs.GetInt(DailyLegendChestKey) == 1; }
            set { PlayfabPrefs.SetInt(DailyLegendChestKey, value ? 1 : 0); }
        }
    #endregion
    
    #region Ability Information
 	    /// <summary>
 	    /// Not persisted; both selections start at 0 each time the class is loaded.
 	    /// </summary>
 	    public static int SelectAbility1 = 0;

        public static int SelectAbility2 = 0;
    #endregion

    #region Special Daily Information
        private const string RewardTaskDailyRewardTimeStampKey = "RewardTaskDailyRewardTimeStamp";
        public static string RewardTaskDailyRewardTimeStamp
        {
            // Same string pattern as the refresh timestamp, kept under a separate key.
            get { return PlayfabPrefs.GetString(RewardTaskDailyRewardTimeStampKey, ""); }
            set { PlayfabPrefs.SetString(RewardTaskDailyRewardTimeStampKey, value); }
        }
    #endregion

    #region Special Daily Reward Count Information

        private const string RewardTaskAngelsPowerCountKey = "RewardTaskAngelsPowerCount";
        public static int RewardTaskAngelsPowerCount
        {
            // Daily counts are stored as plain ints; nothing in this class resets them.
            get { return PlayfabPrefs.GetInt(RewardTaskAngelsPowerCountKey); }
            set { PlayfabPrefs.SetInt(RewardTaskAngelsPowerCountKey, value); }
        }

        private const string RewardTaskDevilsPowerCountKey = "RewardTaskDevilsPowerCount";
        public static int RewardTaskDevilsPowerCount
        {
            get { return PlayfabPrefs.GetInt(RewardTaskDevilsPowerCountKey); }
            set { PlayfabPrefs.SetInt(RewardTaskDevilsPowerCountKey, value); }
        }

        private const string RewardTaskCompleteImmediatelyCountKey = "RewardTaskCompleteImmediatelyCount";
        public static int RewardTaskCompleteImmediatelyCount
        {
            get { return PlayfabPrefs.GetInt(RewardTaskCompleteImmediatelyCountKey); }
            set { PlayfabPrefs.SetInt(RewardTaskCompleteImmediatelyCountKey, value); }
        }
    #endregion

    #region SpecialPower map Information
        /// <summary>
        /// These constants only name entries in a saved task dictionary; this class reads and
        /// writes none of them.
        /// </summary>
        public const string DicSaveKey_CurrentTaskType = "CurrentTaskType";

        public const string DicSaveKey_CurrentTaskLevel = "CurrentTaskLevel";

        public const string DicSaveKey_FinishTaskArray = "FinishTaskArray";

        public const string DicSaveKey_IncompleteTaskArray = "IncompleteTaskArray";

        public const string DicSaveKey_QuantityCompleted = "QuantityCompleted";
    #endregion

    #region Special Equip Map
        /// <summary>
        /// Session-only equipment ids, empty until something assigns them; they are never saved
        /// here.
        /// </summary>
        public static string SpecialPowerPack = "";
        public static string SpecialPowerColour = "";
        public static string SpecialPowerWeapon = "";
        public static string SpecialPowerFace = "";
        public static string SpecialPowerHat = "";
        public static string SpecialPowerTail = "";
    #endregion
}
