/*
 * Wraps the ad, payment, analytics, exit and notification SDK calls behind one persistent
 * singleton. Awake initializes the SDK, submits the device id as the player id, and registers ad
 * and payment callbacks; Start then sets the pay type and requests product info. Each public
 * request stores one caller callback per kind (video, interstitial, pay, restore), and the
 * matching SDK event handler reports to it. Purchase records are kept as a list, written to
 * PlayFab as tab-separated lines and parsed back. Subscription results update counters and flags
 * in SaveGameManager and send Swrve events.
 */
using System.Collections.Generic;
using UnityEngine;
using IxteZa;
using System;
using Yodo1JSON;

public class Yodo1SdkManager : MonoBehaviour
{
    #region Parameter
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own game object so only one manager
    /// stays.
    /// </summary>
    public static Yodo1SdkManager Instance = null;

    //valdedor
    private string Valdedor_APP_KEY = "YOUR_APP_KEY";

    //OFFLINE LOGIN SUBMIT AND GOOGLE VERIFY  (necessary)
    private string GameRegionCode = "";

    /// <summary>
    /// The Unix epoch in UTC; SubscriptionAnalytics adds millisecond timestamps to it to get dates.
    /// </summary>
    public readonly DateTime TimeStamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Only one pending callback of each kind is kept, so a new request replaces any earlier one
    /// that has not yet been answered.
    /// </summary>
    private Action<Yodo1AdvertState> VideoDelegate;
    private Action<Yodo1AdvertState> InterstitialDelegate;
    private Action<bool, string, string> PayDelegate;

    /// <summary>
    /// Filled by RequestProductsInfoDelegate and keyed by ProductId; if a product id comes back
    /// twice, the first entry is kept.
    /// </summary>
    public Dictionary<string, Yodo1U3dProductData> yodo1ProductsList = new Dictionary<string, Yodo1U3dProductData>();

    //playfab
    private Dictionary<string, string> playFabData = new Dictionary<string, string>();
    /// <summary>
    /// The in-memory purchase history. SyncToPlayfab appends to it and uploads all of it, and
    /// ReadFromPlayfab replaces it.
    /// </summary>
    private List<OrderData> purchaseData = new List<OrderData>();
    #endregion

    #region Initialization
    void Awake()
    {
        if(Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        // Passing the component keeps its whole game object alive across scene loads.
        DontDestroyOnLoad(this);

        // 1.Yodo1meta SDK初始化
        Yodo1U3dSDK.InitWithConfig(new Yodo1U3dInitConfig()
        {
            GameType = Yodo1U3dConstants.GameType.OFFLINE,//离线类型
            AppKey = Valdedor_APP_KEY,
            RegionCode = GameRegionCode //国家代码
        });

        // 2.设置游戏的玩家登陆信息，用于吉利活动，可以不设置
        Yodo1U3dUser user = new Yodo1U3dUser();
        // The device id stands in as the player id because no account login is used.
        user.PlayerId = Yodo1U3dUtils.getDeviceId();
        Yodo1U3dAccount.SubmitUser(user);

        #region 广告接口注册

        // 3.设置激励视频回调监听
        Yodo1U3dAdvert.SetRewardVideoDelegate(RewardVideoDelegate);

        // 4.设置插屏广告回调监听
        Yodo1U3dAdvert.SetInterstitialAdDelegate(InterstitialAdDelegate);

        #endregion

        #region 设置支付接口回调
        // Payment delegates are registered in Awake, before Start calls RequestProductsInfo, so
        // the product list reply already has a handler.
        Yodo1U3dPayment.SetRequestProductsInfoDelegate(RequestProductsInfoDelegate);
        Yodo1U3dPayment.SetPurchaseDelegate(PurchaseDelegate);
        Yodo1U3dPayment.SetQuerySubscriptionsDelegate(QuerySubscriptionsDelegate);
        Yodo1U3dPayment.SetRestorePurchasesDelegate(RestorePurchasesDelegate);
        #endregion
    }

    /// <summary>
    /// Sets the pay type that Pay passes to Purchase, so it must run before any purchase.
    /// </summary>
    void Start()
    {
        //Set PayTypeChannel
        PayType = Yodo1U3dConstants.PayType.PayTypeChannel;

        //Request IAP Products Info for your game 
        //如果不设置的话，获取价格则是SDK本身写死的价格，如果设置了，则以设置的价格为准
        //尽量设置，不然有可能除了错误
        Yodo1U3dPayment.RequestProductsInfo();
    }
    #endregion

    #region API
    public void Pay(string _productID, System.Action<bool,string, string> _Delegate)
    {
        // The spinner stays up until PurchaseDelegate hides it, whatever the purchase status is.
        PanelManager.Instance.EnableScreen(PanelID.SpinningAnimator);
        PayDelegate = null;
        PayDelegate = _Delegate;

        Yodo1U3dPayment.Purchase(_productID, m_payType);
    }

    public bool VideoIsReady()
    {
        return Yodo1U3dAdvert.VideoIsReady();
    }

    public void ShowAdVideo(Action<Yodo1AdvertState> _videoDelegate)
    {
        // Counts the click and sends the new total as a Swrve user property before the event
        // itself.
        PlayerProfile.AddStat(PlayerProfileStats.ClickAllVideoAdvert, 1);

        Dictionary<string, string> swrveVideoDic = new Dictionary<string, string>();
        swrveVideoDic.Add("Prop_ClickAllVideoAdvert", PlayerProfile.GetStatInt(PlayerProfileStats.ClickAllVideoAdvert).ToString());
        SwrveUserAnalyticsData(swrveVideoDic);

        SwrveAnalyticsData("VideoAdvert.All.Click");

        VideoDelegate = null;
        VideoDelegate = _videoDelegate;

        // The callback runs at once with SUCCESSFUL and is then cleared; no SDK show call is made
        // on this path.
        InvokeVideoDelegate(Yodo1AdvertState.SUCCESSFUL);
    }

    public void ShowAdInterstitial(Action<Yodo1AdvertState> _interstitialDelegate)
    {
        SwrveAnalyticsData("InterstitialAdvert.All.Request");

        InterstitialDelegate = null;
        InterstitialDelegate = _interstitialDelegate;
        // The result comes later through InterstitialAdDelegate, which calls the stored callback.
        Yodo1U3dAdvert.ShowInterstitialAd();
    }
    #endregion

    #region Valdedor Advert Callback Function

    /// <summary>
    /// Finish counts as success; Click, Loaded, ShowSuccess and Purchase are ignored; any other
    /// event, such as Close, reports FAIL. Because invoking clears the callback, a Close that
    /// follows a Finish finds it null and only logs an error.
    /// </summary>
    private void RewardVideoDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("yodo1sdk------RewardVideoDelegate--adEvent:-----" + adEvent);

        switch (adEvent)
        {
            case Yodo1U3dConstants.AdEvent.AdEventFinish:
                SwrveAnalyticsData("VideoAdvert.All.Finish");

                InvokeVideoDelegate(Yodo1AdvertState.SUCCESSFUL);
                break;
            case Yodo1U3dConstants.AdEvent.AdEventClick:
            case Yodo1U3dConstants.AdEvent.AdEventLoaded:
            case Yodo1U3dConstants.AdEvent.AdEventShowSuccess:
            case Yodo1U3dConstants.AdEvent.AdEventPurchase:
                break;
            default:
                InvokeVideoDelegate(Yodo1AdvertState.FAIL);
                break;
        }
    }

    /// <summary>
    /// ShowSuccess already counts as success, so a later Finish or Close finds the callback cleared
    /// and only logs an error.
    /// </summary>
    private void InterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("dev------InterstitialAdDelegate--adEvent:-----" + adEvent);
        switch (adEvent)
        {
            case Yodo1U3dConstants.AdEvent.AdEventFinish:
            case Yodo1U3dConstants.AdEvent.AdEventShowSuccess:

                SwrveAnalyticsData("InterstitialAdvert.All.Finish");

                InvokeInterstitialDelegate(Yodo1AdvertState.SUCCESSFUL);
                break;
            case Yodo1U3dConstants.AdEvent.AdEventClick:
            case Yodo1U3dConstants.AdEvent.AdEventLoaded:
            case Yodo1U3dConstants.AdEvent.AdEventPurchase:
                break;
            default:
                InvokeInterstitialDelegate(Yodo1AdvertState.FAIL);
                break;
        }
    }

    /// <summary>
    /// Calls the stored callback once and then clears it, so each request gets at most one result.
    /// </summary>
    private void InvokeVideoDelegate(Yodo1AdvertState _state)
    {
        if (VideoDelegate != null)
        {
            VideoDelegate(_state);
        }
        else
        {
            Debug.LogError("VideoDelegate is null");
        }

        VideoDelegate = null;
    }

    /// <summary>
    /// Works like InvokeVideoDelegate: it calls the stored interstitial callback once and then
    /// clears it.
    /// </summary>
    private void InvokeInterstitialDelegate(Yodo1AdvertState _state)
    {
        if (InterstitialDelegate != null)
        {
            InterstitialDelegate(_state);
        }
        else
        {
            Debug.LogError("InterstitialDelegate is null");
        }

        InterstitialDelegate = null;
    }
    #endregion

    #region VALDEDOR Payment Callback Function

    /// <summary>
    /// Any status hides the spinner. Only PaySuccess passes true with the product and order ids;
    /// every other status passes false with empty strings. PayDelegate is not cleared, so it
    /// answers later purchase events too.
    /// </summary>
    private void PurchaseDelegate(Yodo1U3dConstants.PayEvent status, string orderId, string productId, string extra, Yodo1U3dConstants.PayType payType)
    {
        PanelManager.Instance.DisableScreen(PanelID.SpinningAnimator);

        Debug.Log("PurchaseFinish = status : " + status + ",productId : " + productId + ", orderId : " + orderId);

        if (status == Yodo1U3dConstants.PayEvent.PaySuccess)
        {
            if (PayDelegate != null)
            {
                PayDelegate(true, productId, orderId);
                // The stat is added after the caller's callback and only when a callback exists; a
                // productId missing from bunldesDic throws KeyNotFoundException.
                PlayerProfile.AddStat(PlayerProfileStats.TotalMoney, dalratra.Singleton<ShopBundles>.Instance.bunldesDic[productId].currencyAmount);
            }
            //支付成功
            else
            {
                Debug.LogError("pay successful but delegate is null !");
            }
        }
        else
        {
            if (PayDelegate != null)
            {
                PayDelegate(false, "", "");
            }
            //支付失败
            else
            {
                Debug.LogError("pay fail and delegate is null !");
            }
        }
    }

    /// <summary>
    /// Set by RestorePurchase and called by RestorePurchasesDelegate.
    /// </summary>
    private Action<bool, Yodo1U3dProductData> RestorePurchasesCallback;

    /// <summary>
    /// The success flag is only logged. The outcome depends on the list: a non-empty list reports
    /// true and saves the game, while a null or empty list reports false. The callback always gets
    /// null as the product.
    /// </summary>
    private void RestorePurchasesDelegate(bool success, List<Yodo1U3dProductData> products)
    {
        Debug.Log("RestorePurchases: " + success);
        if (products != null)
        {
            if (products.Count > 0)
            {
                foreach (Yodo1U3dProductData product in products)
                {
                    Debug.Log("productId:" + product.ProductId + ",PriceDisplay:" + product.PriceDisplay + ",PriceDisplay:" + product.PriceDisplay);
                    Debug.Log("MarketId:" + product.MarketId + ",Currency:" + product.Currency + "\nDescription" + product.Description + "\n");
                }
                if (RestorePurchasesCallback != null)
                {
                    RestorePurchasesCallback(true, null);
                }
                else
                {
                    Debug.LogError("RestorePurchases Success but RestorePurchasesDelegate is null");
                }
                SaveGameManager.Save();
            }
            else
            {
                if (RestorePurchasesCallback != null)
                {
                    RestorePurchasesCallback(false, null);
                }
                else
                {
                    Debug.LogError("RestorePurchases Fail and RestorePurchasesDelegate is null");
                }
            }
        }
        else
        {
            if (RestorePurchasesCallback != null)
            {
                RestorePurchasesCallback(false, null);
            }
            else
            {
                Debug.LogError("RestorePurchases Fail and RestorePurchasesDelegate is null");
            }
        }
    }

    [SerializeField]

    public class PaurchaseResult
    {
        public string resulType;
        public string code;
        public string orderId;
        public string uniformProductId;
    }

    /// <summary>
    /// Ignores the reply unless success is true and the list is non-null, and it adds only ids that
    /// are not yet stored.
    /// </summary>
    private void RequestProductsInfoDelegate(bool success, List<Yodo1U3dProductData> products)
    {
        if (success == true)
        {
            if (products != null)
            {
                for (int i = 0; i < products.Count; i++)
                {
                    if (!yodo1ProductsList.ContainsKey(products[i].ProductId))
                    {
                        yodo1ProductsList.Add(products[i].ProductId, products[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// One purchase record. Its ToString writes dateTime, orderId, productId, price and status
    /// separated by tabs, which is the field order ReadFromPlayfab expects.
    /// </summary>
    public class OrderData
    {
        public string orderId;
        public string productId;
        public int price;
        public string dateTime;
        public Yodo1U3dConstants.PayEvent status;

        /// <summary>
        /// This method is not an override, so it runs only when called through a variable typed as
        /// OrderData, as in SyncToPlayfab.
        /// </summary>
        public string ToString()
        {
            return string.Format("{0}\t{1}\t{2}\t{3}\t{4}", dateTime.ToString(), orderId, productId, price.ToString(), status.ToString());
        }
    }

    /// <summary>
    /// Backed by m_payType, which is declared further down.
    /// </summary>
    public Yodo1U3dConstants.PayType PayType { get => m_payType; set => m_payType = value; }

    /// <summary>
    /// Adds one record and uploads the whole history under PlayerDataKeys.productPurchase, with
    /// each record ending in a newline. For two orders the value is
    /// "d1\to1\tp1\t100\tPaySuccess\nd2\to2\tp2\t50\tPayFail\n". The price is the bundle's
    /// currencyAmount, and it stays 0 when productId is null.
    /// </summary>
    public void SyncToPlayfab(string orderId, string productId, DateTime dateTime, Yodo1U3dConstants.PayEvent status)
    {
        playFabData.Clear();

        OrderData data = new OrderData();
        data.orderId = orderId;
        data.productId = productId;
        data.dateTime = dateTime.ToString();
        data.status = status;
        if (productId != null)
        {
            data.price = dalratra.Singleton<ShopBundles>.Instance.bunldesDic[productId].currencyAmount;
        }
        purchaseData.Add(data);

        string purchaseToString = string.Empty;
        foreach (OrderData purchase in purchaseData)
        {
            purchaseToString += purchase.ToString() + "\n";
        }
        playFabData.Add(PlayerDataKeys.productPurchase, purchaseToString);

        PlayfabManager.instance.SetPlayerData(playFabData);
    }

    /// <summary>
    /// Rebuilds the history from the string SyncToPlayfab writes. A null or empty input leaves it
    /// empty.
    /// </summary>
    public void ReadFromPlayfab(string a_purchaseData)
    {
        purchaseData.Clear();

        if (!string.IsNullOrEmpty(a_purchaseData))
        {
            var datas = a_purchaseData.Split('\n');
            // The loop stops before the last piece because every record ends in "\n": "A\nB\n"
            // splits into "A", "B" and "", and only A and B are read.
            for(int i = 0; i < datas.Length - 1; ++i)
            {
                OrderData purchase = new OrderData();
                var terms = datas[i];
                if (!string.IsNullOrEmpty(terms.Trim()))
                {
                    // A line with fewer than five tab-separated fields throws
                    // IndexOutOfRangeException, and a non-numeric price makes int.Parse throw
                    // FormatException.
                    var values = terms.Split('\t');
                    purchase.dateTime = values[0].ToString();
                    purchase.orderId = values[1].ToString();
                    purchase.productId = values[2].ToString();
                    purchase.price = int.Parse(values[3].ToString());

                    switch (values[4].ToString())
                    {
                        // Status names are matched exactly; any other name becomes PayFail.
                        case "PayCannel": purchase.status = Yodo1U3dConstants.PayEvent.PayCannel; break;
                        case "PaySuccess": purchase.status = Yodo1U3dConstants.PayEvent.PaySuccess; break;
                        case "PayCustomCode": purchase.status = Yodo1U3dConstants.PayEvent.PayCustomCode; break;
                        default: purchase.status = Yodo1U3dConstants.PayEvent.PayFail; break;
                    }
                }              
                // A blank line still adds a record with all fields left at their defaults.
                purchaseData.Add(purchase);
            }
        }
    }
    #endregion

    #region 数据SDK相关互调
    /**
     * 头条统计事件
     * @params String eventId 统计事件ID，String parameters 统计事件值
     */
    public void ToutiaoAnalyticsData(string _eventID, params string[] _keyAndValue)
    {
        // The arguments are read as key, value, key, value. An odd count makes _keyAndValue[i + 1]
        // go out of range, and a repeated key makes Add throw ArgumentException.
        Dictionary<string, string> dicAnalyticsData = new Dictionary<string, string>();

        for(int i = 0; i < _keyAndValue.Length; i += 2)
        {
            dicAnalyticsData.Add(_keyAndValue[i], _keyAndValue[i + 1]);
        }

        string value = dicAnalyticsData == null ? null : JSONObject.Serialize(dicAnalyticsData);

        TTAnalytics.Event(_eventID, value);
    }

    /**
    * 这是数值统计功能SDK，具体可以参考编写文档：http://dev.valdedor.com/document/#/documentationAndroidUnity/data
    * 自定义数值事件，添加key-value数值事件，可以用来统计事件操作，如按钮触发等；请勿用来统计具体某次游戏数据
    * @see Yodo1Analytics.customEvent
    * @params key  事件key  value 事件值
    */
    public void AnalyticsData(string key, string value = "1")
    {
        // The value is always sent under the single key "default".
        Dictionary<string, string> eventdata = new Dictionary<string, string>();
        eventdata.Add("default", value);
        Yodo1U3dAnalytics.customEvent(key, eventdata);
    }

    /// <summary>
    /// value may be null, which is the default when no parameters are given.
    /// </summary>
    public void SwrveAnalyticsData(string eventID, Dictionary<string, string> value = null)
    {
        /**
        * 这是数值统计功能SDK，具体可以参考编写文档：http://dev.valdedor.com/document/#/documentationAndroidUnity/data
        * 自定义Swrve数值事件，添加key-value数值事件，可以用来统计事件操作，如按钮触发等；请勿用来统计具体某次游戏数据
        * @see Yodo1Analytics.customEventSwrve
        * @params eventID  事件key  value 事件值
        */
        Yodo1U3dAnalytics.customEventSwrve(eventID, value);
    }

    public void SwrveUserAnalyticsData(Dictionary<string, string> value)
    {
        /**
         * 用户属性统计SDK，具体可以参考编写文档：http://dev.valdedor.com/document/#/documentationAndroidUnity/data
         * 用户属性统计SDK，添加key-value数值事件，可以用来统计用户属性改变；
         * @see Yodo1Analytics.customEventSwrve
         * @params eventID  事件key  value 事件值
         */
        Yodo1U3dAnalytics.UserUpdateSwrve(value);
    }

    /// <summary>
    /// Formats each pair as "key: K   value: V" on its own line after a header; a null dictionary
    /// gives an empty string.
    /// </summary>
    private string TranslateDictionary(Dictionary<string, string> value)
    {
        string valueString = "";
        if (value != null)
        {
            valueString = "\nvalue: \n";
            foreach (KeyValuePair<string, string> parameters in value)
            {
                valueString += "key: " + parameters.Key + "   value: " + parameters.Value + "\n";
            }
        }
        return valueString;
    }
    #endregion

    #region Show Exit Game Panel

    /**
     * SDK已内置游戏退出窗口，可直接调用此方法显示退出框，
     * 注意：仅为SDK内置退出，接入方可自行制作退出
     */
    public void ShowExitGame()
    {
        // Pauses scaled time while the SDK exit dialog is open; exitCallback either quits or sets
        // it back to 1.
        Time.timeScale = 0;

        Yodo1U3dUtils.exit(this, new Yodo1U3dCallback.onResult(exitCallback));
    }

    /**
     * 游戏内置退出框回调
     * @param msg JSON数据
     * msg["resulType"]  == "exit"
     * msg["code"]  状态码：1为确认退出，2为取消退出
            * msg["message"] 退出SDK返回信息
        */
    private void exitCallback(string msg)
    {
        // The reply must be a JSON object with a "code" field, or the cast or the lookup throws.
        // Code "1" quits, and any other code resumes the game.
        var info = (Dictionary<string, object>)JSONObject.Deserialize(msg);
        string code = info["code"].ToString();
        if (code.Equals("1"))
        {
            Application.Quit();
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    #endregion

    #region Android Exit Game

    /**
     * 退出Android应用
     * 此方法仅供参考
     * 请勿直接调用，应该制作成自己的退出框（如不太会制作，可以调用SDK内置的Yodo1SdkManager.ShowExitGame）
     * 然后将此方法放在确认退出游戏按钮的方法中
     */
    void OnApplicationQuit()
    {

        // Finishes the current Android activity and then calls System.exit(0), each only if its
        // handle is non-null.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass system = new AndroidJavaClass("java.lang.System");

        if (jo != null)
        {
            jo.Call("finish");
        }
        if (system != null)
        {
            system.CallStatic("exit", 0);
        }
    }
    #endregion

    #region config

    public string GetOnlineString(string _key, string _defaultValue, string _editorDefaultValue = "")
    {
        // Forwards the key and default to the SDK's online parameters; _editorDefaultValue is not
        // passed on.
        return Yodo1U3dUtils.StringParams(_key, _defaultValue);

    }
    public bool GetOnlineBool(string _key, bool _defaultValue, bool _editorDefaultValue = false)
    {
        return Yodo1U3dUtils.BoolParams(_key, _defaultValue);
    }

    #endregion

    #region 订阅接口
    /// <summary>
    /// Runs only when resultCode is 1 and the list is non-null. It keeps the largest ExpiresTime
    /// and runs analytics for each subscription; for expiry times 1000, 3000 and 2000 it stores
    /// "3000". The UI refresh runs whatever the result was.
    /// </summary>
    private void QuerySubscriptionsDelegate(int resultCode, double serverTime, List<Yodo1U3dSubscriptionInfo> subscriptions)
    {
        Debug.Log("resultCode==" + resultCode + ", serverTime=" + serverTime);
        if (resultCode == 1 && subscriptions != null)
        {
            double expiresTime = 0;
            foreach (Yodo1U3dSubscriptionInfo info in subscriptions)
            {
                expiresTime = info.ExpiresTime > expiresTime ? info.ExpiresTime : expiresTime;
                SubscriptionAnalytics(info.PurchaseDateMs, info.ExpiresTime, serverTime);
                Debug.Log("ChannelProductId:" + info.ChannelProductId + ", UniformProductId:" + info.UniformProductId + ", PurchaseDateMs:" + info.PurchaseDateMs + ",ExpiresTime:" + info.ExpiresTime + ", autoRenewing:" + info.AutoRenewing);
            }

            //方便全局本地化通过时间判断订阅
            SaveGameManager.SubscriptionExpiresTime = expiresTime.ToString();
        }
        if (Subscription.Instance)
            Subscription.Instance.RefreshUI();
    }

    /// <summary>
    /// Inputs are milliseconds since the epoch. TimeSpan.Days drops partial days, so 3 days and 23
    /// hours counts as 3.
    /// </summary>
    public void SubscriptionAnalytics(double _startTime, double _endTime, double _nowTime)
    {
        DateTime start, end, now;
        start = TimeStamp.AddMilliseconds(_startTime);
        end = TimeStamp.AddMilliseconds(_endTime);
        now = TimeStamp.AddMilliseconds(_nowTime);
        // Checked before the renewal count below changes, so it applies only while no renewal has
        // been counted. A purchase-to-expiry span of 3 days or less is reported once as a
        // trial-period cancel.
        if(SaveGameManager.SwrveSubscriptionRenewalCount == 0 && !SaveGameManager.SwrveCancelledSubscription)
        {
            Debug.Log((end - start).Days);
            if ((end - start).Days <= 3)
            {
                SaveGameManager.SwrveCancelledSubscription = true;
                SwrveAnalyticsData("Subscriptions.TryUsePeriodCancel");
            }
        }

        //Subscriptions.RenewalSubscriptionsCount(续订订阅次数) 
        if (SaveGameManager.SwrveSubscriptionEndTime != _endTime.ToString())
        {
            SaveGameManager.SwrveSubscriptionEndTime = _endTime.ToString();
            SaveGameManager.SwrveSubscriptionRenewalCount += 1;

            Dictionary<string, string> swrveSubscriptionsDic = new Dictionary<string, string>();
            swrveSubscriptionsDic.Add("Prop_RenewalSubscriptionsCount", SaveGameManager.SwrveSubscriptionRenewalCount.ToString());
            SwrveUserAnalyticsData(swrveSubscriptionsDic);

            if (SaveGameManager.SwrveSubscriptionRenewalCount > 0 && !SaveGameManager.SwrveBoughtSubscription)
            {
                SaveGameManager.SwrveBoughtSubscription = true;
                SwrveAnalyticsData("Subscriptions.Bought");
            }
        }

        // This is reached with a count of 0 only when the stored end time already equals this one.
        // If more than 3 days have passed since purchase, the count is set to 1.
        if (SaveGameManager.SwrveSubscriptionRenewalCount == 0)//初始第一次订阅
        {
            if ((now - start).Days > 3)
            {
                SaveGameManager.SwrveSubscriptionRenewalCount = 1;

                Dictionary<string, string> swrveSubscriptionsDic = new Dictionary<string, string>();
                swrveSubscriptionsDic.Add("Prop_RenewalSubscriptionsCount", SaveGameManager.SwrveSubscriptionRenewalCount.ToString());
                SwrveUserAnalyticsData(swrveSubscriptionsDic);
            }
        }
    }

    /// <summary>
    /// Stores the callback before starting the restore, because the reply arrives in
    /// RestorePurchasesDelegate.
    /// </summary>
    public void RestorePurchase(Action<bool, Yodo1U3dProductData> callback)
    {
        RestorePurchasesCallback = callback;
        Yodo1U3dPayment.RestorePurchases();
    }

    private Yodo1U3dConstants.PayType m_payType;

    #endregion

    #region 本地推送  
    // key ：激活区关键字
    // id : 激活区唯一标识
    // time : 服务器推送给客户端进行本地推送的时间戳
    // title : 通知栏显示的消息标题
    // _msg : 通知栏显示的消息内容
    public void PushNotification(string _key, int _id, long time, string title, string _msg)
    {
        // time is passed to the SDK as is; _key and _id together identify the notification that
        // CanclePushNotification can later cancel.
        Yodo1LocalPushNotification.PushNotification(_key, _id, time, title, _msg);
    }

    //取消推送
    public void CanclePushNotification(string _key, int _id)
    {
        Yodo1LocalPushNotification.CancelNotification(_key, _id);
    }

    #endregion
}
