// Stand-in for the Yodo1 SDK's ads API: a video is always ready and every ad plays to its end at once, reporting its events to the set callback.
using System;
using AdEvent = Yodo1U3dConstants.AdEvent;

public static class Yodo1U3dAdvert
{
    static Action<AdEvent> rewardVideo, interstitial, banner, native;

    public static void SetRewardVideoDelegate(Action<AdEvent> callback) => rewardVideo = callback;
    public static void SetInterstitialAdDelegate(Action<AdEvent> callback) => interstitial = callback;
    public static void SetBannerdDelegate(Action<AdEvent> callback) => banner = callback;
    public static void SetNativeAdDelegate(Action<AdEvent> callback) => native = callback;

    public static bool VideoIsReady() => true;
    public static bool NativeIsReady() => true;

    public static void ShowRewardVideo() => Report(rewardVideo, AdEvent.AdEventShowSuccess, AdEvent.AdEventFinish, AdEvent.AdEventClose);
    public static void ShowInterstitialAd() => Report(interstitial, AdEvent.AdEventShowSuccess, AdEvent.AdEventClose);
    public static void ShowNativeAd(int x, int y, int width, int height) => Report(native, AdEvent.AdEventShowSuccess);
    public static void RemoveNativeAd() => Report(native, AdEvent.AdEventClose);
    public static void SetBannerAlign(Yodo1U3dConstants.BannerAdAlign align) { }
    public static void ShowBanner() => Report(banner, AdEvent.AdEventShowSuccess);
    public static void HideBanner() { }

    static void Report(Action<AdEvent> callback, params AdEvent[] events)
    {
        foreach (AdEvent e in events) callback?.Invoke(e);
    }
}
