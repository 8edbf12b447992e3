/*
 * Drives an on-screen ad test panel. Start registers SDK delegates for interstitial, reward video,
 * banner and native ads, and those delegates only log the events they receive. OnGUI draws a
 * column of IMGUI buttons each GUI pass, and each button calls one SDK method to show, hide,
 * remove or query an ad. Pressing Escape, or the last button, loads the "Yodo1Demo" scene.
 */
using UnityEngine;
using IxteZa;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Yodo1Ads : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        // Registering in Start means ad events raised before this component starts are not logged
        // here; each delegate reports through Debug.Log only.
        Yodo1U3dAdvert.SetInterstitialAdDelegate(InterstitialAdDelegate);
        Yodo1U3dAdvert.SetRewardVideoDelegate(RewardVideoDelegate);
        Yodo1U3dAdvert.SetBannerdDelegate(BannerdDelegate);
        Yodo1U3dAdvert.SetNativeAdDelegate(NativeAdDelegate);
    }
    /// <summary>
    /// Keeps the banner alignment from being sent more than once per instance; a scene reload
    /// creates a new instance, so it starts false again.
    /// </summary>
    private bool isRunTimes = false;
    // Update is called once per frame
    void Update()
    {

        // GetKeyUp fires once on release, so holding the key loads the scene only once.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("Yodo1Demo");
        }
    }



    /// <summary>
    /// Only Close and Click get their own message; every other event shows only in the generic log
    /// line above.
    /// </summary>
    private void InterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("yodo1sdk------InterstitialAdDelegate--adEvent:-----" + adEvent);
        switch (adEvent)
        {
            case Yodo1U3dConstants.AdEvent.AdEventClose:
                Debug.Log("Close Interstital Ads.");
                break;
            case Yodo1U3dConstants.AdEvent.AdEventClick:
                Debug.Log("Click Interstital Ads.");
                break;
        }
    }

    /// <summary>
    /// Finish and Loaded match cases that do nothing, so like unmatched events they show only in
    /// the generic log line.
    /// </summary>
    private void NativeAdDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("yodo1sdk------NativeAdDelegate--adEvent:-----" + adEvent);
        switch (adEvent)
        {
            case Yodo1U3dConstants.AdEvent.AdEventShowSuccess:
                Debug.Log("AdEventShowSuccess Ads.");
                break;
            case Yodo1U3dConstants.AdEvent.AdEventClick:
                Debug.Log("Click Interstital Ads.");
                break;
            case Yodo1U3dConstants.AdEvent.AdEventClose:
                Debug.Log("Close Interstital Ads.");
                break;
            case Yodo1U3dConstants.AdEvent.AdEventFinish:
                break;
            case Yodo1U3dConstants.AdEvent.AdEventLoaded:
                break;
        }
    }

    /// <summary>
    /// Finish, Close, Click and ShowSuccess each log their own message after the generic line;
    /// other events get only the generic line.
    /// </summary>
    private void RewardVideoDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("yodo1sdk------RewardVideoDelegate--adEvent:-----" + adEvent);
        switch (adEvent)
        {
            case Yodo1U3dConstants.AdEvent.AdEventFinish:

                Debug.Log("视频广告播放完，给奖励！");
                break;


            case Yodo1U3dConstants.AdEvent.AdEventClose:
                Debug.Log("视频广告播关闭");
                break;
            case Yodo1U3dConstants.AdEvent.AdEventClick:
                Debug.Log("点击视频广告");
                break;
            case Yodo1U3dConstants.AdEvent.AdEventShowSuccess:
                Debug.Log("展示视频广告！");
                break;
        }
    }

    /// <summary>
    /// Only Close and Click are told apart; other banner events show only in the generic log.
    /// </summary>
    private void BannerdDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("yodo1sdk------BannerdDelegate--adEvent:-----" + adEvent);
        switch (adEvent)
        {
            case Yodo1U3dConstants.AdEvent.AdEventClose:
                Debug.Log("Close Banner Ads.");
                break;
            case Yodo1U3dConstants.AdEvent.AdEventClick:
                Debug.Log("Click Banner Ads.");
                break;
        }
    }

    /// <summary>
    /// IMGUI can call this several times per frame, so the layout is recomputed and button clicks
    /// are checked on every pass.
    /// </summary>
    void OnGUI()
    {

        // Buttons are 60% of the screen width and centered; x is the left edge, half the screen
        // width minus half the button width.
        float width = Screen.width * 0.6f;
        float height = 100;
        float x = Screen.width * 0.5f - width / 2;
        float top = 105;
        // This changes the font size on the shared GUI skin, so every later GUI.Button drawn with
        // that skin uses size 35.
        GUI.skin.button.fontSize = 35;

        // top is both the first offset and the gap between rows. Button n sits at top*n +
        // height*(n-1), so with top 110 the third button is at 110*3 + 200 = 530 instead of 515.
        if (Yodo1Demo.isiPhoneX())
            top = 110;

        if (GUI.Button(new Rect(x, top, width, height), "播放插屏广告"))
        {

            Yodo1U3dAdvert.ShowInterstitialAd();
        }

        if (GUI.Button(new Rect(x, top * 2 + height, width, height), "播放视频广告"))
        {

            Yodo1U3dAdvert.ShowRewardVideo();

        }

        if (GUI.Button(new Rect(x, top * 3 + height * 2, width, height), "播放原生广告"))
        {
            // The four numbers are passed to the SDK unchanged.
            Yodo1U3dAdvert.ShowNativeAd(0, 100, 500, 150);
        }

        if (GUI.Button(new Rect(x, top * 4 + height * 3, width, height), "播放Banner"))
        {

            //显示banner的方式设置为 底部－居中
            if (!isRunTimes)
            {
                isRunTimes = true;

                Yodo1U3dAdvert.SetBannerAlign(Yodo1U3dConstants.BannerAdAlign.BannerAlignBottomHorizontalCenter);
            }


            Yodo1U3dAdvert.ShowBanner();
        }
        //隐藏banner
        if (GUI.Button(new Rect(x, top * 5 + height * 4, width, height), "隐藏Banner"))
        {
            Yodo1U3dAdvert.HideBanner();
        }

        if (GUI.Button(new Rect(x, top * 6 + height * 5, width, height), "是否有视频广告"))
        {

            // The readiness result is only logged and not shown on screen.
            bool ready = Yodo1U3dAdvert.VideoIsReady();

            Debug.Log("ready==" + ready);
        }


        //隐藏原生广告banner
        if (GUI.Button(new Rect(x, top * 7 + height * 6, width, height), "关闭原生广告"))
        {
            Yodo1U3dAdvert.RemoveNativeAd();
        }


        if (GUI.Button(new Rect(x, top * 8 + height * 7, width, height), "是否有原生广告"))
        {

            bool ready = Yodo1U3dAdvert.NativeIsReady();

            Debug.Log("ready==" + ready);
        }

        // This is the ninth row, at top*9 + height*8, which is 1745 pixels down with the default
        // top of 105.
        if (GUI.Button(new Rect(x, top * 9 + height * 8, width, height), "返回"))
        {
            SceneManager.LoadScene("Yodo1Demo");
        }

    }

}
