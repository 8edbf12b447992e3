/*
 * Exposes three forge values as static properties over PlayfabPrefs, each read with a default and
 * written back under its own key.
 */
using UnityEngine;

public class ForgeSaveGameData
{
    const string ForgeCompleteTimeStampKey = "ForgeCompleteTimeStamp";//锻造完成时，服务器的时间。时间为空为假锻造需要播放音效和粒子，否则需要真锻造
    const string ForgeShowVideoButtonRoundKey = "ForgeShowVideoButtonRound";//锻造冷却，剩余几局游戏显视频按钮

    const string ForgeFirstReceiveRewardKey = "ForgeFirstReceiveReward";

    public static string ForgeCompleteTimeStamp
    {
        get { return PlayfabPrefs.GetString(ForgeCompleteTimeStampKey, ""); }
        set { PlayfabPrefs.SetString(ForgeCompleteTimeStampKey, value, true); }
    }

    public static int ForgeShowVideoButtonRound
    {
        // Until a value has been saved, the round count falls back to the one held by
        // Yodo1OnlineManager.
        get { return PlayfabPrefs.GetInt(ForgeShowVideoButtonRoundKey, Yodo1OnlineManager.ForgeShowVideoButtonRound); }
        set { PlayfabPrefs.SetInt(ForgeShowVideoButtonRoundKey, value, true); }
    }

    public static bool ForgeFirstReceiveReward
    {
        // The flag is stored inverted: 0 reads as true, so a missing key gives true until the
        // setter writes 1 for false.
        get { return PlayfabPrefs.GetInt(ForgeFirstReceiveRewardKey, 0) == 0; }
        set { PlayfabPrefs.SetInt(ForgeFirstReceiveRewardKey, value ? 0 : 1, true); }
    }
}
