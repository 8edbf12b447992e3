// Stand-in for the Yodo1 SDK's constants: the ad, payment, game-type and banner enums, and the ad result state.
public static class Yodo1U3dConstants
{
    public enum AdEvent { AdEventClose, AdEventFinish, AdEventClick, AdEventLoaded, AdEventShowSuccess, AdEventShowFail, AdEventPurchase, AdEventLoadFail }
    public enum PayEvent { PaySuccess, PayFail, PayCannel, PayCustomCode }
    public enum PayType { PayTypeChannel }
    public enum GameType { OFFLINE }
    public enum BannerAdAlign { BannerAlignBottomHorizontalCenter }
}

public enum Yodo1AdvertState { SUCCESSFUL, FAIL, NOADVERT }
