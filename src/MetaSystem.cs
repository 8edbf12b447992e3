/*
 * Runs first-time profile setup once, then records the flag in PlayfabPrefs so later loads skip
 * it.
 */
using UnityEngine;

public class MetaSystem
{
    private const string saveDataExistsKey = "SaveDataExists";

    public static void Load()
    {
        if (PlayfabPrefs.GetInt(saveDataExistsKey, 0) == 0)
        {
            SetFirstTimeValues();
            PlayfabPrefs.SetInt(saveDataExistsKey, 1, true);
        }
    }

    private static void SetFirstTimeValues()
    {
        PlayerProfile.SetFirstTimeValues();
    }
}
