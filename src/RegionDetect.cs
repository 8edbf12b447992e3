using System;
using UnityEngine;

/// <summary>
/// Region detection class that encapsulates both an editor
/// override region as well as device-based region detection.
/// </summary>
public class RegionDetect : MonoBehaviour {
    /// <summary>
    /// Arbitrary regions available to leaderboards and player profiles. Values correspond to the Alpha-2 ISO 3166 two character ISO country code.
    /// </summary>
    public enum ERegion {
        Unknown,
        US,
        CA,
        AU,
        GB,
        BE,
        NZ,
        ES,
        MX,
        HK,
        CN,
        TW,
        TH,
        JP,
        BR,
        FR,
        DE,
        NL,
        IT,
        RU,
        CH,
        AR,    // Argentina
        BO,    // Bolivia
        CL,    // Chile
        CO,    // Colombia
        PA,    // Panama
        PR,    // Puerto Rico
        UY,    // Uruguay
        VE,    // Venezuela
        PE,    // Peru
        Count,
    }

    /// <summary>
    /// The instance if instantiated.
    /// </summary>
    public static RegionDetect instance {
        get; private set;
    }
    private DebugLogging logger = new DebugLogging(DebugLogging.DebugTypes.None);

    [SerializeField]
    private ERegion m_editorRegion;

    /// <summary>
    /// Current country from the local device.
    /// </summary>
    private string m_countryFromDevice = "";

    /// <summary>
    /// Current detected region.
    /// </summary>
    internal ERegion m_currentRegion = ERegion.Unknown;
    const string PPID_Region = "Region";

    /// <summary>
    /// Awake event. Find the device region and determine what detected region we're in.
    /// </summary>
    private void Awake() {
        logger.Log("regiondetectionstarted");
        // Set before detection so other objects reading the instance after this Awake see a
        // detected region.
        instance = this;
#if UNITY_ANDROID && !UNITY_EDITOR
        GetAndroidRegion();
#else
        m_countryFromDevice = m_editorRegion == ERegion.Unknown ? "" : m_editorRegion.ToString();
#endif
        DetermineRegion();
    }

    private void GetAndroidRegion() {
        // Reads the Android default locale through JNI; this depends on the Android Java runtime.
        AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
        AndroidJavaObject localeInst = localeClass.CallStatic<AndroidJavaObject>("getDefault");
        // May be empty when the locale has no country, which leaves the region Unknown.
        m_countryFromDevice = localeInst.Call<string>("getCountry");
    }

    /// <summary>
    /// Using the device region, determine which region from the ERegion enum we qualify for.
    /// This is important for serving region-locked features like leaderboards.
    /// </summary>
    private void DetermineRegion() {
        // Enum names are upper-case Alpha-2 codes, so the device country must be upper-cased to
        // compare by name.
        var countryName = m_countryFromDevice.ToUpper();
        // Starts at US so Unknown never matches; Count is the loop bound, not a region.
        for (var i = ERegion.US; i < ERegion.Count; i++) {
            if (i.ToString() == countryName) {
                m_currentRegion = i;
                break;
            }
        }

        // Saves the raw country even when no region matches, so an unlisted country still gets
        // recorded while the region stays Unknown.
        PlayfabPrefs.SetString("Reg", countryName, true);
        logger.Log("Region: " + m_currentRegion);
    }

    /// <summary>
    /// Short test to determine if we're running a China region device.
    /// </summary>
    public bool isChina {
        get {
            return m_currentRegion == ERegion.CN;
        }
    }
}
