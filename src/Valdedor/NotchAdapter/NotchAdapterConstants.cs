/*
 * Lowercase manufacturer names that NotchAdapterContent compares with NotchUtils.GetManufacturer
 * output to pick a vendor adapter.
 */
namespace Valdedor.NotchAdapter {
    public class NotchAdapterConstants {
        public class Android {
            public static string HuaWei = "huawei";
            public static string XiaoMi = "xiaomi";
            public static string Oppo = "oppo";
            public static string Vivo = "vivo";
            public static string Smartisan = "smartisan";
        }
    }
}
