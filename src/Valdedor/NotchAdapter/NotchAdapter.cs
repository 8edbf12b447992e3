/*
 * Detects whether an Android device has a screen notch the app may draw into, through JNI calls
 * made with Unity's AndroidJavaClass and AndroidJavaObject. NotchAdapterAndroidBase holds the
 * flow. InitNotchAdapter picks the SDK 28+ display cutout query or a vendor pre-28 hook by OS
 * level, then runs InitSettingNotch, which vendors override to read a user setting. Each check
 * stores a raw flag. The IsNotchEnableAndroidO/P getters AND that flag with the setting flag at
 * read time, so IsNotchEnable is true only when the hardware check and the setting agree.
 * Subclasses override only the hooks.
 */
using System;
using UnityEngine;
namespace Valdedor.NotchAdapter {
    /// <summary>
    /// Both hardware flags start false and the setting flag starts true. Without overrides, the
    /// result therefore depends only on the SDK 28+ cutout query.
    /// </summary>
    public class NotchAdapterAndroidBase : NotchAdapterInerface {

        /// <summary>
        /// Starts true so adapters that never override InitSettingNotch do not mask the hardware
        /// flags.
        /// </summary>
        private bool _isSettingNotchEnable = true;

        private bool _isNotchEnableAndroidO;

        private bool _isNotchEnableAndroidP;

        /// <summary>
        /// SDK level at which InitNotchAdapter and IsNotchEnable switch from the vendor pre-28
        /// check to the platform cutout query.
        /// </summary>
        private readonly int ANDROID_P = 28;

        /// <summary>
        /// Initializes the notch androido.
        /// </summary>
        public virtual void InitNotchAndroidO()
        {
        }

        /// <summary>
        /// Walks from the activity to its window, decor view, root window insets, display cutout
        /// and the cutout's bounding rectangles. Any null link sets the P flag false and logs which
        /// step failed. Root insets can be null before the view is attached.
        /// </summary>
        public virtual void InitNotchAndroidP()
        {
            try
            {
                AndroidJavaObject currentActivity = NotchUtils.GetCurrentActivity();
                if (currentActivity == null)
                {
                    UnityEngine.Debug.LogError("NotchAdapterBase -> InitNotchAndroidP -> GetCurrentActivity is null");
                    this.IsNotchEnableAndroidP = false;
                    return;
                }
                AndroidJavaObject window = currentActivity.Call<AndroidJavaObject>("getWindow");
                if (window == null)
                {
                    UnityEngine.Debug.LogError("NotchAdapterBase -> InitNotchAndroidP -> getWindow is null");
                    this.IsNotchEnableAndroidP = false;
                    return;
                }
                AndroidJavaObject decorView = window.Call<AndroidJavaObject>("getDecorView");
                if (decorView == null)
                {
                    UnityEngine.Debug.LogError("NotchAdapterBase -> InitNotchAndroidP -> getDecorView is null");
                    this.IsNotchEnableAndroidP = false;
                    return;
                }
                AndroidJavaObject windowInsets = decorView.Call<AndroidJavaObject>("getRootWindowInsets");
                if (windowInsets == null)
                {
                    UnityEngine.Debug.LogError("NotchAdapterBase -> InitNotchAndroidP -> getRootWindowInsets is null");
                    this.IsNotchEnableAndroidP = false;
                    return;
                }
                AndroidJavaObject displayCutout = windowInsets.Call<AndroidJavaObject>("getDisplayCutout");
                if (displayCutout == null)
                {
                    UnityEngine.Debug.LogError("NotchAdapterBase -> InitNotchAndroidP -> getDisplayCutout is null");
                    this.IsNotchEnableAndroidP = false;
                    return;
                }

                AndroidJavaObject boundingRects = displayCutout.Call<AndroidJavaObject>("getBoundingRects");
                if (boundingRects == null)
                {
                    UnityEngine.Debug.LogError("NotchAdapterBase -> InitNotchAndroidP -> getBoundingRects is null");
                    this.IsNotchEnableAndroidP = false;
                    return;
                }
                // A cutout with no bounding rectangles counts as no notch; size is the Java List
                // size.
                if (boundingRects.Call<int>("size") == 0)
                {
                    UnityEngine.Debug.LogError("NotchAdapterBase -> InitNotchAndroidP -> size == 0 ");
                    this.IsNotchEnableAndroidP = false;
                    return;
                }
                // Reached only when every link exists and at least one rectangle is reported.
                this.IsNotchEnableAndroidP = true;
            }
            catch (System.Exception e)
            {
                // An exception is logged and the P flag is left as it was, which is false on a
                // fresh adapter.
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Inits the setting notch.
        /// </summary>
        public virtual void InitSettingNotch()
        {
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        public void InitNotchAdapter()
        {
            // Off Android the version helper returns 0, so this takes the O branch. For the Google
            // adapter that leaves the O flag false, and IsNotchEnable is false.
            if (NotchUtils.GetAndroidOSVersionSDKINT() >= ANDROID_P)
            {
                UnityEngine.Debug.Log("NotchAdapterBase -> Init -> is Android P");
                this.InitNotchAndroidP();
            }
            else
            {
                UnityEngine.Debug.Log("NotchAdapterBase -> Init -> is Android O");
                this.InitNotchAndroidO();
            }
            // Runs after either hardware check. The getters combine the flags at read time, so
            // this order does not change the outcome.
            this.InitSettingNotch();
        }

        /// <summary>
        /// Determines whether this instance is notch enable.
        /// </summary>
        /// <returns><c>true</c> if this instance is notch enable; otherwise, <c>false</c>.</returns>
        public bool IsNotchEnable()
        {
            // Reads the SDK level through JNI on each call instead of caching it, and picks the
            // same branch InitNotchAdapter used.
            if (NotchUtils.GetAndroidOSVersionSDKINT() >= ANDROID_P)
            {
                return this.IsNotchEnableAndroidP;
            }
            return this.IsNotchEnableAndroidO;
        }

        public bool IsSettingNotchEnable
        {
            get
            {
                return _isSettingNotchEnable;
            }

            set
            {
                _isSettingNotchEnable = value;
            }
        }

        /// <summary>
        /// The setter stores the raw vendor result. The getter reports it only while the setting
        /// flag is true; for example, raw true with setting false reads as false.
        /// </summary>
        public bool IsNotchEnableAndroidO
        {
            get
            {
                return _isNotchEnableAndroidO && IsSettingNotchEnable;
            }

            set
            {
                _isNotchEnableAndroidO = value;
            }
        }

        /// <summary>
        /// Same combination as the O flag, but fed by InitNotchAndroidP.
        /// </summary>
        public bool IsNotchEnableAndroidP
        {
            get
            {
                return _isNotchEnableAndroidP && IsSettingNotchEnable;
            }

            set
            {
                _isNotchEnableAndroidP = value;
            }
        }
    }

    /// <summary>
    /// Uses the base logic alone: no pre-28 check and no setting read, so it can report a notch
    /// only on SDK 28 or later.
    /// </summary>
    public class NotchAdapterAndroidGoogle : NotchAdapterAndroidBase { }

    /// <summary>
    /// Pre-28 detection goes through the vendor HwNotchSizeUtil class, and a Secure setting can
    /// hide the notch area.
    /// </summary>
    public class NotchAdapterAndroidHuaWei : NotchAdapterAndroidBase
    {

        private string DISPLAY_NOTCH_STATUS = "display_notch_status";

        /// <summary>
        /// Initializes the notch androido.
        /// </summary>
        public override void InitNotchAndroidO()
        {
            try
            {
                AndroidJavaClass HwNotchSizeUtil = new AndroidJavaClass("com.huawei.android.util.HwNotchSizeUtil");
                if (HwNotchSizeUtil == null)
                {
                    IsNotchEnableAndroidO = false;
                    return;
                }
                // Vendor static query; any JNI failure, such as the class being absent, goes to
                // the catch below.
                Boolean isNotchEnableAndroidO = HwNotchSizeUtil.CallStatic<Boolean>("hasNotchInScreen");
                IsNotchEnableAndroidO = isNotchEnableAndroidO;
                UnityEngine.Debug.Log("NotchAdapterHuaWei -> InitNotchAndroidO -> 设备支持刘海屏 : " + isNotchEnableAndroidO);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Inits the setting notch.
        /// </summary>
        public override void InitSettingNotch()
        {
            try 
            {
                AndroidJavaClass Secure = new AndroidJavaClass("android.provider.Settings$Secure");
                if (Secure == null)
                {
                    IsSettingNotchEnable = false;
                    return;
                }
                AndroidJavaObject currentActivity = NotchUtils.GetCurrentActivity();
                if (currentActivity == null)
                {
                    IsSettingNotchEnable = false;
                    return;
                }
                AndroidJavaObject ContentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
                // Reads display_notch_status from Secure settings with 0 as the default, so a
                // device that never wrote the key counts as enabled.
                int value = Secure.CallStatic<int>("getInt", ContentResolver, DISPLAY_NOTCH_STATUS, 0);
                // 0 means the notch area is shown. Any other value, such as 1, makes both flag
                // getters return false.
                IsSettingNotchEnable = (value == 0);
                UnityEngine.Debug.Log("NotchAdapterHuaWei -> InitSettingNotch -> 设备设置是否开启刘海区域（0表示“默认开启”，1表示“隐藏显示区域”） : " + value);
            }
            catch (System.Exception e)
            {
                // Any failure turns the setting off, so the notch is reported absent.
                IsSettingNotchEnable = false;
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Only the pre-28 check is vendor specific here; it asks PackageManager for a system feature
    /// flag.
    /// </summary>
    public class NotchAdapterAndroidOppo : NotchAdapterAndroidBase
    {

        /// <summary>
        /// Initializes the notch androido.
        /// </summary>
        public override void InitNotchAndroidO()
        {
            try 
            {
                AndroidJavaObject PackageManager = NotchUtils.GetPackageManager();
                // PackageManager is null off Android or without a current activity, which yields
                // no notch.
                if (PackageManager == null)
                {
                    IsNotchEnableAndroidO = false;
                    return;
                }
                Boolean isNotchEnableAndroidO = PackageManager.Call<Boolean>("hasSystemFeature", "com.oppo.feature.screen.heteromorphism");
                UnityEngine.Debug.Log("NotchAdapterOppo -> InitNotchAndroidO -> 设备支持刘海屏 : " + isNotchEnableAndroidO);
                IsNotchEnableAndroidO = isNotchEnableAndroidO;
            }
            catch (System.Exception e)
            {
                IsNotchEnableAndroidO = false;
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Asks the vendor FtFeature class whether the VIVO_NOTCH feature id is supported.
    /// </summary>
    public class NotchAdapterAndroidVivo : NotchAdapterAndroidBase
    {

        private int VIVO_NOTCH = 32;

        private int VIVO_FILLET = 8;

        /// <summary>
        /// Initializes the notch androido.
        /// </summary>
        public override void InitNotchAndroidO()
        {
            try
            {
                AndroidJavaClass FtFeature = new AndroidJavaClass("android.util.FtFeature");
                if (FtFeature == null)
                {
                    IsNotchEnableAndroidO = false;
                    return;
                }
                Boolean isNotchEnableAndroidO = FtFeature.CallStatic<Boolean>("isFeatureSupport", VIVO_NOTCH);
                IsNotchEnableAndroidO = isNotchEnableAndroidO;
                UnityEngine.Debug.Log("NotchAdapterVivo -> InitNotchAndroidO -> 设备支持刘海屏 : " + isNotchEnableAndroidO);
            }
            catch (System.Exception e)
            {
                // Any JNI failure leaves the O flag false.
                IsNotchEnableAndroidO = false;
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Reads a system property for the hardware and a Global setting for whether drawing into the
    /// notch is allowed.
    /// </summary>
    public class NotchAdapterAndroidXiaoMi : NotchAdapterAndroidBase
    {

        private int JELLY_BEAN_MR1 = 17;

        /// <summary>
        /// Initializes the notch androido.
        /// </summary>
        public override void InitNotchAndroidO()
        {
            try 
            {
                AndroidJavaClass SystemProperties = new AndroidJavaClass("android.os.SystemProperties");
                if (SystemProperties == null)
                {
                    IsNotchEnableAndroidO = false;
                    return;
                }
                // ro.miui.notch defaults to 0 when unset. Only the exact value 1 counts as a
                // notch, so 0 or any other number yields false.
                int value = SystemProperties.CallStatic<int>("getInt", "ro.miui.notch", 0);
                IsNotchEnableAndroidO = (value == 1);
                UnityEngine.Debug.Log("NotchAdapterXiaoMi -> InitNotchAndroidO -> 设备支持刘海屏(0.不支持 1.支持): " + value);
            }
            catch (System.Exception e)
            {
                IsNotchEnableAndroidO = false;
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Inits the setting notch.
        /// </summary>
        public override void InitSettingNotch()
        {
            try 
            {
                AndroidJavaClass Global = new AndroidJavaClass("android.provider.Settings$Global");
                if (Global == null)
                {
                    IsSettingNotchEnable = false;
                    return;
                }
                AndroidJavaObject currentActivity = NotchUtils.GetCurrentActivity();
                if (currentActivity == null)
                {
                    IsSettingNotchEnable = false;
                    return;
                }
                AndroidJavaObject ContentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
                // force_black defaults to 0, so an unset key keeps the setting enabled. Any
                // nonzero value, such as 1, turns the setting flag off.
                int value = Global.CallStatic<int>("getInt", ContentResolver, "force_black", 0);
                UnityEngine.Debug.Log("NotchAdapterXiaoMi -> InitSettingNotch -> 系统设置是否支持刘海屏使用(0.开启 1.关闭): " + value);
                IsSettingNotchEnable = (value == 0);
            }
            catch (System.Exception e)
            {
                // Failures turn the setting off, as in the Huawei adapter.
                IsSettingNotchEnable = false;
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Same shape as the Vivo adapter, but it calls isFeatureSupport on the vendor DisplayUtilsSmt
    /// class with SMARTISAN_NOTCH.
    /// </summary>
    public class NotchAdapterAndroidSmartisan : NotchAdapterAndroidBase {
        private int SMARTISAN_NOTCH = 32;

        public override void InitNotchAndroidO()
        {
            try
            {
                AndroidJavaClass DisplayUtilsSmt = new AndroidJavaClass("smartisanos.api.DisplayUtilsSmt");
                if (DisplayUtilsSmt == null) {
                    IsNotchEnableAndroidO = false;
                    return;
                }
                Boolean isNotchEnableAndroidO = DisplayUtilsSmt.CallStatic<Boolean>("isFeatureSupport", SMARTISAN_NOTCH);
                IsNotchEnableAndroidO = isNotchEnableAndroidO;
                UnityEngine.Debug.Log("NotchAdapterSmartisan -> InitNotchAndroidO -> 设备支持刘海屏 : " + isNotchEnableAndroidO);
            }
            catch (Exception e)
            {
                // Any JNI failure leaves the O flag false.
                IsNotchEnableAndroidO = false;
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}
