/*
 * Keeps static Android Java handles that are created on first use: one Java class reference, the
 * Unity player class, and the current Unity activity object read from it.
 */
using UnityEngine;

public static class VibrationActivity
{
    public static AndroidJavaClass activityClass = new AndroidJavaClass("com.izaron.androideffects.vibration.MyMainActivity"); 
    public static AndroidJavaClass unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static AndroidJavaObject activityObj = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
}
