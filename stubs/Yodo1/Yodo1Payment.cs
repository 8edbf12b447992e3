// Stand-in for the Yodo1 SDK's payment API: lists the game's one money bundle (the ShopBundles sheet's GemBundle1); every purchase answers unpaid unless a test sets TestAnswerPaid; nothing to restore.
using System;
using System.Collections.Generic;
using PayEvent = Yodo1U3dConstants.PayEvent;
using PayType = Yodo1U3dConstants.PayType;

public class Yodo1U3dProductData
{
    public string ProductId { get; set; }
    public string MarketId { get; set; }
    public string PriceDisplay { get; set; }
    public string Price { get; set; }
    public string Currency { get; set; }
    public string Description { get; set; }
}

public class Yodo1U3dSubscriptionInfo
{
    public string ChannelProductId { get; set; }
    public string UniformProductId { get; set; }
    public double ExpiresTime { get; set; }
    public double PurchaseDateMs { get; set; }
    public bool AutoRenewing { get; set; }
}

public static class Yodo1U3dPayment
{
    public static bool TestAnswerPaid { get; set; }

    public static readonly List<Yodo1U3dProductData> Products = new List<Yodo1U3dProductData>
    {
        Product("GemBundle1", "0.99"),
    };

    static Action<bool, List<Yodo1U3dProductData>> productsInfo, restore;
    static Action<PayEvent, string, string, string, PayType> purchase;
    static Action<int, double, List<Yodo1U3dSubscriptionInfo>> subscriptions;

    public static void SetRequestProductsInfoDelegate(Action<bool, List<Yodo1U3dProductData>> callback) => productsInfo = callback;
    public static void SetPurchaseDelegate(Action<PayEvent, string, string, string, PayType> callback) => purchase = callback;
    public static void SetQuerySubscriptionsDelegate(Action<int, double, List<Yodo1U3dSubscriptionInfo>> callback) => subscriptions = callback;
    public static void SetRestorePurchasesDelegate(Action<bool, List<Yodo1U3dProductData>> callback) => restore = callback;

    public static void RequestProductsInfo() => productsInfo?.Invoke(true, new List<Yodo1U3dProductData>(Products));

    public static void Purchase(string productId, PayType payType)
    {
        bool paid = TestAnswerPaid;
        purchase?.Invoke(paid ? PayEvent.PaySuccess : PayEvent.PayFail, paid ? Guid.NewGuid().ToString("N") : "", productId, "", payType);
    }

    public static void RestorePurchases() => restore?.Invoke(true, new List<Yodo1U3dProductData>());

    static Yodo1U3dProductData Product(string id, string price) => new Yodo1U3dProductData
    {
        ProductId = id, MarketId = id, Price = price, PriceDisplay = "$" + price, Currency = "USD", Description = id,
    };
}
