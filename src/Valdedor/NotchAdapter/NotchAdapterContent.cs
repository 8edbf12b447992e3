/*
 * Picks a notch adapter by device manufacturer and forwards queries to it. create builds an
 * instance and initializes it at once, so its callers always get an adapter whose detection has
 * already run. An instance built directly answers false until InitNotchAdapter is called.
 */
using System;
using UnityEngine;

namespace Valdedor.NotchAdapter {
    public class NotchAdapterContent {
        private NotchAdapterInerface notchAdapterInerface;

        private void InitNotchAdapterAndroid()
        {
            String manuFacturer = NotchUtils.GetManufacturer();
            Debug.Log("NotchAdapterContent -> InitNotchAdapterAndroid -> manuFacturer : " + manuFacturer);
            // GetManufacturer lowercases the Build value, so these exact Equals checks match the
            // lowercase constants. Off Android it returns an empty string, which matches none and
            // falls through to the Google adapter.
            if (manuFacturer.Equals(NotchAdapterConstants.Android.HuaWei)) {
                this.notchAdapterInerface = new NotchAdapterAndroidHuaWei();
            } else if (manuFacturer.Equals(NotchAdapterConstants.Android.XiaoMi)) {
                this.notchAdapterInerface = new NotchAdapterAndroidXiaoMi();
            } else if (manuFacturer.Equals(NotchAdapterConstants.Android.Oppo)) {
                this.notchAdapterInerface = new NotchAdapterAndroidOppo();
            } else if (manuFacturer.Equals(NotchAdapterConstants.Android.Vivo)) {
                this.notchAdapterInerface = new NotchAdapterAndroidVivo();
            } else if (manuFacturer.Equals(NotchAdapterConstants.Android.Smartisan)) {
                this.notchAdapterInerface = new NotchAdapterAndroidSmartisan();
            } else {
                this.notchAdapterInerface = new NotchAdapterAndroidGoogle();
            }
            // Detection runs once here. Later IsNotchEnable calls read the stored flags and the
            // current SDK level.
            this.notchAdapterInerface.InitNotchAdapter();
        }

        public void InitNotchAdapter()
        {
            this.InitNotchAdapterAndroid();
        }

        public bool IsNotchEnable()
        {
            // Guards against use before InitNotchAdapter has created an adapter.
            if (notchAdapterInerface == null)
                return false;
            return notchAdapterInerface.IsNotchEnable();
        }

        public static NotchAdapterContent create() {
            NotchAdapterContent nac = new NotchAdapterContent();
            nac.InitNotchAdapter();
            return nac;
        }
    }
}
