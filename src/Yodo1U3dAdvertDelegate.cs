/// <summary>
/// Routes integer callbacks from the ad SDK to per-format handlers supplied by game code. Static
/// fields hold one handler per ad format. The set methods fill them and OnDestroy clears them
/// together. Callback picks the handler by format flag, converts the result code to an AdEvent
/// through getAdEvent, and invokes it. A flag matching no constant, or a format with no handler
/// set, is silently ignored.
/// </summary>
public class Yodo1U3dAdvertDelegate
{
    /// <summary>
    /// Format flags expected as the first argument of Callback; each value selects exactly one
    /// handler field below.
    /// </summary>
    public const int Yodo1U3dSDK_ResulType_Banner = 1001;
    public const int Yodo1U3dSDK_ResulType_Interstitial = 1002;
    public const int Yodo1U3dSDK_ResulType_Video = 1003;
    public const int Yodo1U3dSDK_ResulType_IapInterstitial = 1004;
    public const int Yodo1U3dSDK_ResulType_Native = 1005;
    public const int Yodo1U3dSDK_ResulType_Splash = 1006;

    /// <summary>
    /// Each field holds at most one handler: a set call overwrites rather than combines, and null
    /// means nobody listens. Being static, they are shared across the whole process.
    /// </summary>
    static InterstitialAdDelegate _interstitialAdDelegate;
    static BannerdDelegate _bannerdDelegate;
    static RewardVideoDelegate _rewardVideoDelegate;
    static SplashAdvertDelegate _splashAdvertDelegate;
    static IapInterstitialAdDelegate _iapInterstitialAdDelegate;
    static NativeAdDelegate _nativeAdDelegate;

    public delegate void InterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent);

    public delegate void BannerdDelegate(Yodo1U3dConstants.AdEvent adEvent);

    public delegate void RewardVideoDelegate(Yodo1U3dConstants.AdEvent adEvent);

    public delegate void SplashAdvertDelegate(Yodo1U3dConstants.AdEvent adEvent);
    
    public delegate void IapInterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent);
    
    public delegate void NativeAdDelegate(Yodo1U3dConstants.AdEvent adEvent);


    /// <summary>
    /// Replaces any earlier interstitial handler; passing null unregisters it, like the other
    /// setters.
    /// </summary>
    public static void setInterstitialAdDelegate(InterstitialAdDelegate action)
    {
        _interstitialAdDelegate = action;
    }

    public static void setBannerdDelegate(BannerdDelegate action)
    {
        _bannerdDelegate = action;
    }

    public static void setRewardVideoDelegate(RewardVideoDelegate action)
    {
        _rewardVideoDelegate = action;
    }

    public static void setSplashAdvertDelegate(SplashAdvertDelegate action)
    {
        _splashAdvertDelegate = action;
    }
    
    public static void setIapInterstitialAdDelegate(IapInterstitialAdDelegate action)
    {
        _iapInterstitialAdDelegate = action;
    }
    
    public static void setNativeAdDelegate(NativeAdDelegate action)
    {
        _nativeAdDelegate = action;
    }
    
    /// <summary>
    /// Resets every handler, so Callback does nothing until setters are called again.
    /// </summary>
    public static void OnDestroy()
    {
        _interstitialAdDelegate = null;
        _bannerdDelegate = null;
        _rewardVideoDelegate = null;
        _iapInterstitialAdDelegate = null;
        _nativeAdDelegate = null;
        _splashAdvertDelegate = null;
    }

    /// <summary>
    /// For example, Callback(1003, code) invokes the reward video handler with getAdEvent(code). A
    /// flag outside 1001–1006 matches no case and returns without error.
    /// </summary>
    public static void Callback(int flag, int resultCode)
    {
        
        switch (flag)
        {
            case Yodo1U3dSDK_ResulType_Banner:
                // Each case checks for null so a format nobody subscribed to causes no
                // NullReferenceException.
                if (_bannerdDelegate != null)
                {
                    _bannerdDelegate(getAdEvent(resultCode));
                }
                break;
            case Yodo1U3dSDK_ResulType_Interstitial:
                if (_interstitialAdDelegate != null)
                {
                    _interstitialAdDelegate(getAdEvent(resultCode));
                }
                break;
            case Yodo1U3dSDK_ResulType_Video:
                if (_rewardVideoDelegate != null)
                {
                    _rewardVideoDelegate(getAdEvent(resultCode));
                }
                break;
            case Yodo1U3dSDK_ResulType_IapInterstitial:
                if (_iapInterstitialAdDelegate != null)
                {
                    _iapInterstitialAdDelegate(getAdEvent(resultCode));
                }
                break;
            case Yodo1U3dSDK_ResulType_Native:
                if (_nativeAdDelegate != null)
                {
                    _nativeAdDelegate(getAdEvent(resultCode));
                }
                break;
            case Yodo1U3dSDK_ResulType_Splash:
                if (_splashAdvertDelegate != null)
                {
                    _splashAdvertDelegate(getAdEvent(resultCode));
                }
                break;
        }
    }

    /// <summary>
    /// Compares value against the underlying integer of each listed AdEvent member and returns that
    /// member. Any other integer, including codes for members not listed here, becomes
    /// AdEventLoadFail, so handlers see an unrecognised code as a load failure.
    /// </summary>
    public static Yodo1U3dConstants.AdEvent getAdEvent(int value)
    {
        switch (value)
        {
            case (int) Yodo1U3dConstants.AdEvent.AdEventClose:
                return Yodo1U3dConstants.AdEvent.AdEventClose;
            case (int) Yodo1U3dConstants.AdEvent.AdEventFinish:
                return Yodo1U3dConstants.AdEvent.AdEventFinish;
            case (int) Yodo1U3dConstants.AdEvent.AdEventClick:
                return Yodo1U3dConstants.AdEvent.AdEventClick;
            case (int) Yodo1U3dConstants.AdEvent.AdEventLoaded:
                return Yodo1U3dConstants.AdEvent.AdEventLoaded;
            case (int) Yodo1U3dConstants.AdEvent.AdEventShowSuccess:
                return Yodo1U3dConstants.AdEvent.AdEventShowSuccess;
            case (int) Yodo1U3dConstants.AdEvent.AdEventShowFail:
                return Yodo1U3dConstants.AdEvent.AdEventShowFail;
            case (int) Yodo1U3dConstants.AdEvent.AdEventPurchase:
                return Yodo1U3dConstants.AdEvent.AdEventPurchase;
            case (int) Yodo1U3dConstants.AdEvent.AdEventLoadFail:
                return Yodo1U3dConstants.AdEvent.AdEventLoadFail;
            default:
                return Yodo1U3dConstants.AdEvent.AdEventLoadFail;
        }
    }
}
