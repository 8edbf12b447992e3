/*
 * Static JNI helpers the notch adapters use to reach the current Unity activity, the package
 * manager, the SDK level and the manufacturer. Off Android each helper returns a neutral value:
 * null, 0 or an empty string. The activity, SDK and manufacturer helpers also return that value
 * after logging an exception, so callers treat it as no notch.
 */
using UnityEngine;

namespace Valdedor.NotchAdapter {
    public class NotchUtils {
        /// <summary>
        /// Unity's player class; its static currentActivity field holds the running activity.
        /// </summary>
        private static string _sActivityName = "com.unity3d.player.UnityPlayer";

        public static AndroidJavaObject GetCurrentActivity()
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return null;
            }
            try
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass(_sActivityName);
                if (unityPlayer == null)
                {
                    Debug.LogWarning("NotchUtils -> Unity Can't find : " + _sActivityName);
                    return null;
                }
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if (currentActivity == null)
                {
                    Debug.LogError("NotchUtils -> currentActivity is null");
                    return null;
                }
                return currentActivity;
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        /// <summary>
        /// Returns null when no activity is available. The getApplicationContext call is not
        /// wrapped in a try, so its exceptions reach the caller.
        /// </summary>
        public static AndroidJavaObject GetApplicationContext()
        {
            AndroidJavaObject currentActivity = GetCurrentActivity();
            if (currentActivity == null)
            {
                return null;
            }
            return currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        }

        /// <summary>
        /// Same pattern as GetApplicationContext. The Oppo adapter uses it for its system feature
        /// query.
        /// </summary>
        public static AndroidJavaObject GetPackageManager()
        {
            AndroidJavaObject currentActivity = GetCurrentActivity();
            if (currentActivity == null)
            {
                return null;
            }
            return currentActivity.Call<AndroidJavaObject>("getPackageManager");
        }

        /// <summary>
        /// Reads ro.build.version.sdk as an int with default 0. A failure or a non-Android platform
        /// reports 0, which is below ANDROID_P, so adapters take the pre-28 path.
        /// </summary>
        public static int GetAndroidOSVersionSDKINT()
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return 0;
            }
            try
            {
                AndroidJavaClass systemProperties = new AndroidJavaClass("android.os.SystemProperties");
                if (systemProperties == null)
                    return 0;
                return systemProperties.CallStatic<int>("getInt", "ro.build.version.sdk", 0);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                return 0;
            }
        }

        public static string GetManufacturer() {
            if (Application.platform != RuntimePlatform.Android) {
                return string.Empty;
            }
            try {
                AndroidJavaClass build = new AndroidJavaClass("android.os.Build");
                if (build == null)
                    return string.Empty;
                // Lowercased so NotchAdapterContent can compare it directly with the lowercase
                // NotchAdapterConstants names.
                return build.GetStatic<string>("MANUFACTURER").ToLower();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                return string.Empty;
            }
        }
    }
}
