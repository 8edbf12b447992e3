/*
 * Serializable per-platform app settings kept in a ScriptableObject asset, with one entry each for
 * Android and iOS, both hidden from the inspector.
 */
using System;
using UnityEngine;

namespace IxteZa
{
    [Serializable]
    public class RuntimePlatformSettings
    {
        public string AppKey = string.Empty;

        public string RegionCode;

        /// <summary>
        /// Valid when AppKey is not the empty string, which is its default.
        /// </summary>
        public bool Valid
        {
            get
            {
                return AppKey != "";
            }
        }
    }

    [Serializable]
    public class RuntimeSettings : ScriptableObject
    {
        #region Android

        [HideInInspector]
        public RuntimePlatformSettings androidSettings = new RuntimePlatformSettings();

        #endregion

        #region IOS

        [HideInInspector]
        public RuntimePlatformSettings iOSSettings = new RuntimePlatformSettings();
        #endregion

    }
}
