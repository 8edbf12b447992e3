/*
 * Exposes three persisted PlayfabPrefs values for the gift feature as static properties and
 * computes the receive limit from online configuration.
 */
using UnityEngine;
using System.Text;
using dalratra;
using System.Security.Cryptography;

public class MysteriousGiftSaveGameData
{
    private const string MysteriousGiftTimeStampKey  = "MysteriousGiftTimeStamp";
    public static string MysteriousGiftTimeStamp
    {
        get
        {
            // An unset timestamp reads as an empty string.
            return PlayfabPrefs.GetString(MysteriousGiftTimeStampKey, "");
        }
        set
        {
            PlayfabPrefs.SetString(MysteriousGiftTimeStampKey, value, true);
        }
    }
    private const string MysteriousGiftReceiveCoundKey = "MysteriousGiftReceiveCound";

    public static int MysteriousGiftReceiveCound
    {
        get
        {
            // Reads -1 when no count has ever been stored.
            return PlayfabPrefs.GetInt(MysteriousGiftReceiveCoundKey, -1);
        }
        set
        {
            PlayfabPrefs.SetInt(MysteriousGiftReceiveCoundKey, value, true);
        }
    }

    private const string CanRefreshMysteriousGiftKey = "CanRefreshMysteriousGift";

    public static bool CanRefreshMysteriousGift
    {
        get
        {
            // The flag is stored inverted: true is saved as 0 and false as 1, so an unset key
            // reads as true.
            return PlayfabPrefs.GetInt(CanRefreshMysteriousGiftKey, 0) == 0;
        }
        set
        {
            PlayfabPrefs.SetInt(CanRefreshMysteriousGiftKey, value?0:1, true);
        }
    }
    public static int GetMysteriousGiftReceiveMaxCount()
    {
        int totalCount = Yodo1OnlineManager.MysteriousGiftReceiveMaxCound;
        if (RewardTaskSaveGameData.DoubleSteriousChestAndSettleGold)
        {
            // With a configured maximum of 5 and the doubling flag set, the limit becomes 10.
            totalCount = Yodo1OnlineManager.MysteriousGiftReceiveMaxCound * 2;
        }
        return totalCount;
    }
}
