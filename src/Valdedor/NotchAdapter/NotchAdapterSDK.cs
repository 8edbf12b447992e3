/*
 * Static entry point over one shared NotchAdapterContent. IsNotchEnable creates it on first use,
 * and InitNotchAdapterSDK reruns detection on demand.
 */
namespace Valdedor.NotchAdapter {
    public class NotchAdapterSDK {
        private static NotchAdapterContent _sAdapterContent;

        public static void InitNotchAdapterSDK() {
            _sAdapterContent = NotchAdapterContent.create();
        }

        public static bool IsNotchEnable() {
            if (_sAdapterContent == null) {
                InitNotchAdapterSDK();
            }
            return _sAdapterContent.IsNotchEnable();
        }
    }
}
