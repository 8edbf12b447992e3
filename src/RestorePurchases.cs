/*
 * Drives one shop bundle entry that is priced either in an in-game currency or in real money
 * through Yodo1SdkManager. Start fills the price and reward labels from ShopBundles by m_itemId,
 * choosing the path by isByGems. The currency path asks for confirmation when the balance covers
 * the cost, buys through ShopManager, and logs an analytics event on success. The real-money path
 * calls Pay and adds Reward gems when the store reports success. Both paths show the spinning
 * animator panel and hide it in their result callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class RestorePurchases : MonoBehaviour
{
    [SerializeField]
    private string m_itemId;
    [SerializeField]
    private Text m_txtPrice;

    [SerializeField]
    private Text m_txtReward;

    /// <summary>
    /// Set from ShopBundles in Start, before any purchase method reads cost or Reward.
    /// </summary>
    private ShopBundleInfo item;

    /// <summary>
    /// Chooses the label setup in Start, currency price versus store price. Each purchase path is a
    /// separate public method.
    /// </summary>
    [SerializeField]
    private bool isByGems = true;

    // Use this for initialization
    void Start()
    {
        if (isByGems)
        {
            setDetailGems();
        }
        else
        {
            setDetailRm();
        }
        
    }

    private void setDetailGems()
    {
        // The dictionary indexer throws KeyNotFoundException if m_itemId is not a known bundle.
        this.item = ShopBundles.Instance.bunldesDic[m_itemId];
        // cost is set only on this path. It is what TryPurchase checks against the balance.
        cost = item.currencyAmount;
        Reward = item.bundleContentAmount;
        m_txtPrice.text = cost.ToString() + "  GEMS";
        m_txtReward.text = Reward.ToString() + "  COINS";
    }

    private void setDetailRm()
    {
        this.item = ShopBundles.Instance.bunldesDic[m_itemId];
        Reward = item.bundleContentAmount;
        m_txtReward.text = Reward.ToString() + "  GEMS";
        if (Yodo1SdkManager.Instance.yodo1ProductsList.ContainsKey(m_itemId))
        {
            // Without a currency code the raw price is shown after a dollar sign. Otherwise the
            // store's own formatted price is used.
            if (string.IsNullOrEmpty(Yodo1SdkManager.Instance.yodo1ProductsList[m_itemId].Currency) )
            {
                m_txtPrice.text = "$ " + Yodo1SdkManager.Instance.yodo1ProductsList[m_itemId].Price;
            }
            else
            {
                m_txtPrice.text = Yodo1SdkManager.Instance.yodo1ProductsList[m_itemId].PriceDisplay;
            }

        }
        else
        {
            // The price label keeps whatever text it already had.
            Debug.Log(m_itemId + " is not in the list");
        }
        
    }

    [SerializeField]
    protected CurrencyTypes currency;

    protected int cost;

    protected int Reward;

    [SerializeField]
    protected CurrencyTypes RewardCurrency = CurrencyTypes.Coins;

    protected Color displayNameColour = Color.white;

    public virtual void PurchaseByGem()
    {
        string currencyColor;
        string costString = Global.GetColouredCurrencyText(currency, out currencyColor);

        //all the colours of shop items are the same
        string itemColour = ColorUtility.ToHtmlStringRGBA(displayNameColour);

        var titleText = GUIUtils.GetTermTranslation("MAKE_PURCHASE_TITLE");
        // Format slots: 0 is the item colour, 1 the reward amount, 2 the currency colour, 3 the
        // cost and 4 the currency name. Escaped newlines in the term become real line breaks.
        var contentText = string.Format(GUIUtils.GetTermTranslation("MAKE_PURCHASE_CUNTENT").Replace("\\n","\n"),
                                        itemColour,
                                        GUIUtils.GetTermTranslation(Reward.ToString()),
                                        currencyColor,
                                        cost.ToString(),
                                        GUIUtils.GetTermTranslation(costString));


        TryPurchase(m_itemId, Reward.ToString() + "  COINS",
        currency, cost, titleText, contentText);


    }


    /// <summary>
    /// Example: a cost of 50 with a balance of exactly 50 still shows the confirmation. Choosing
    /// YES there runs StartPurchase. A lower balance shows a single-option failure popup naming the
    /// currency.
    /// </summary>
    protected void TryPurchase(string a_purchasePlayfabId, string a_itemName, CurrencyTypes a_currency, int a_cost, string a_popupTitle, string a_popupMessage)
    {
        //if there's more gabes than the cost then purchase
        if (SaveGameInventory.Instance.GetCurrencyCount(a_currency) >= a_cost)
        {
            PopupMessageBase.PopupInfo l_popupInfo = new PopupMessageBase.PopupInfo(a_popupTitle, null, a_popupMessage, "YES", PopupWindowContainer.PopupIDs.Default, StartPurchase, null);

            MenuManager.instance.popupController.PopupOrQueue(l_popupInfo);
        }
        else
        {
            string l_currencyTypeLocaColor;
            string l_currencyTypeLocaText = Global.GetColouredCurrencyText(a_currency, out l_currencyTypeLocaColor);

            var l_currencyTypeLoca = GUIUtils.GetTermTranslation(l_currencyTypeLocaText);
            var l_term = GUIUtils.GetTermTranslation("PURCHASE_FAILED_TITLE");
            var l_termContent = string.Format(GUIUtils.GetTermTranslation("PURCHASE_FAILED_CUNTENT"),
                                                l_currencyTypeLocaColor,
                                                l_currencyTypeLoca);

            PopupMessageBase.PopupInfo l_popupInfo = new PopupMessageBase.PopupInfo(l_term, null, l_termContent, GUIUtils.GetTermTranslation("YES"),
                PopupWindowContainer.PopupIDs.SingleOption, null, null);

            MenuManager.instance.popupController.PopupOrQueue(l_popupInfo);
        }


    }

    /// <summary>
    /// Buys the bundle for m_itemId. The spinner stays up until PurchaseSucceeded hides it.
    /// </summary>
    void StartPurchase()
    {

        PanelManager.Instance.EnableScreen(PanelID.SpinningAnimator);

        var l_singleton = ShopManager.Instance;

        l_singleton.PurchaseShopBunldes(m_itemId,PurchaseSucceeded);
    }

    /// <summary>
    /// Overridable. On success, only PowerBlobs and Coins rewards log an analytics event. On
    /// failure the popup text is built in English rather than from translation terms.
    /// </summary>
    protected virtual void PurchaseSucceeded(bool success, string a_errMsg)
    {

        PanelManager.Instance.DisableScreen(PanelID.SpinningAnimator);
        if (success)
        {
            Debug.Log("Purchase Succeeded.");

            //handle analytic type
            switch (RewardCurrency)
            {
                case CurrencyTypes.PowerBlobs:
                    PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.purchasedPowerGel, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.currencyAmount, Reward));


                    break;

                case CurrencyTypes.Coins:
                    PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.purchasedCoins, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.currencyAmount, Reward));

                    break;
            }

        }
        else
        {
            //all the colours of shop items are the same
            string itemColour = ColorUtility.ToHtmlStringRGBA(displayNameColour);

            var l_term = "PURCHASE FAILED!";
            var l_termContent = "THERE WAS A PROBLEM PURCHASING" + " '<color=#" + itemColour + ">" +  Reward.ToString() + "  COINS" + "</color>'.";

            PopupMessageBase.PopupInfo l_popupInfo = new PopupMessageBase.PopupInfo(l_term, null, l_termContent, "OK", 
                PopupWindowContainer.PopupIDs.SingleOption, null, null,null);

            MenuManager.instance.popupController.PopupOrQueue(l_popupInfo);
        }
    }

    /// <summary>
    /// The spinner shown here is hidden in purchaseResult, whichever way the store answers.
    /// </summary>
    public void PurchaseByRM()
    {
        PanelManager.Instance.EnableScreen(PanelID.SpinningAnimator);
        Yodo1SdkManager.Instance.Pay(m_itemId, purchaseResult);
    }

    public void purchaseResult(bool success, string productID, string orderID)
    {
        PanelManager.Instance.DisableScreen(PanelID.SpinningAnimator);
        if (success)
        {
            Debug.Log(" purchase success");
            // Credits Reward gems locally on the store's success report. Reward was set in Start.
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, Reward);

        }
        else
        {
            
            Debug.Log(" purchase fail");

            PopupMessageBase.PopupInfo l_popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("PURCHASE_FAILED_TITLE"),
                null,
                GUIUtils.GetTermTranslation("PURCHASE_FAILED_TITLE"),
                GUIUtils.GetTermTranslation("YES"),
                PopupWindowContainer.PopupIDs.SingleOption,
                null,null);

            MenuManager.instance.popupController.PopupOrQueue(l_popupInfo);
        }
    }
}
