/*
 * Buys a shop bundle with coins or gems. Start loads the cost, currency and name for itemId.
 * Purchase builds a localized confirmation, TryPurchase checks the balance and queues either a
 * yes/cancel popup or a failure popup, and StartPurchase sends the request with PurchaseSucceeded
 * as its callback. Subclasses adjust displayNameColour and can override Purchase and
 * PurchaseSucceeded.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseWithVirtualCurrencyButton : MonoBehaviour
{
	public string itemId;

	[SerializeField] Text costText;
	[SerializeField] Image costIcon;
	[SerializeField] Sprite coinSprite;
	[SerializeField] Sprite gemSprite;
	[SerializeField] Text displayNameText;

	[SerializeField] public CurrencyTypes currency;
	
	/// <summary>
	/// Colour used for the item name in popup text; it stays white unless a subclass changes it.
	/// </summary>
	protected Color displayNameColour = Color.white;
	protected int cost;
	protected string displayName;


	void Start()
	{
		UpdateDetails();
	}

	public void UpdateDetails()
	{
		// The bundle's currency is matched by substring. A currency with neither "Gems" nor
		// "Coins" leaves cost at 0 and keeps the previous icon and currency.
		ShopBundleInfo shopBundle = dalratra.Singleton<ShopBundles>.Instance.bunldesDic[itemId];

		if(shopBundle.currency.Contains("Gems"))
		{
			cost = shopBundle.currencyAmount;
			costIcon.sprite = gemSprite;
			currency = CurrencyTypes.Gems;
		}
		else if(shopBundle.currency.Contains("Coins"))
		{
			cost = shopBundle.currencyAmount;
			costIcon.sprite = coinSprite;
			currency = CurrencyTypes.Coins;
		}
		else
		{
			cost = 0;
		}

		displayName = shopBundle.displayName;

		if(costText)
		{
			costText.text = cost.ToString();
		}

		if(displayNameText)
		{
			displayNameText.text = displayName;
		}
	}

	public virtual void Purchase()
	{
		// Format arguments are {0} name colour, {1} translated name, {2} currency colour, {3} cost
		// and {4} currency name; a literal \n in the term becomes a newline.
		string displayNameColourHexString = ColorUtility.ToHtmlStringRGBA(Global.GetCurrencyColour(currency));
		string currencyName = Global.GetCurrencyText(currency);
		string displayNameToHtmlString = ColorUtility.ToHtmlStringRGBA(displayNameColour);

		TryPurchase(itemId, displayName, currency, cost, GUIUtils.GetTermTranslation("MAKE_PURCHASE_TITLE"),
			string.Format(GUIUtils.GetTermTranslation("MAKE_PURCHASE_CUNTENT").Replace("\\n", "\n"), displayNameToHtmlString, GUIUtils.GetTermTranslation(displayName), displayNameColourHexString, cost, GUIUtils.GetTermTranslation(currencyName)));
	}

	protected void TryPurchase(string a_purchasePlayfabId, string a_itemName, CurrencyTypes a_currency, int a_cost, string a_popupTitle, string a_popupMessage)
	{
		// A balance equal to the cost is enough; for example, 100 coins affords a cost of 100.
		if(SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(a_currency) >= a_cost)
		{
			PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(a_popupTitle, null, a_popupMessage, GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.Default, StartPurchase, CancelPurchase, null);
			MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
		}
		else
		{
			string displayNameToHtmlString = ColorUtility.ToHtmlStringRGBA(Global.GetCurrencyColour(currency));
			string currencyName = Global.GetCurrencyText(a_currency);
			// CancelPurchase is passed to the failure popup, so chest dragging is released on this
			// path too.
			PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("PURCHASE_FAILED_TITLE"), null, string.Format(GUIUtils.GetTermTranslation("PURCHASE_FAILED_CUNTENT"), displayNameToHtmlString, GUIUtils.GetTermTranslation(currencyName)), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption, CancelPurchase, null, null);
			MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
		}
	}

	void StartPurchase()
	{
		PanelManager.Instance.EnableScreen(PanelID.SpinningAnimator);

		// The spinner stays up until PurchaseSucceeded hides it; dragging is released right after
		// the request is sent.
		dalratra.Singleton<ShopManager>.Instance.PurchaseShopBunldes(itemId, PurchaseSucceeded);
		RotateChest.BlockDragging = false;
	}

	void CancelPurchase()
	{
		RotateChest.BlockDragging = false;
	}

	protected virtual void PurchaseSucceeded(bool success, string _errorMsg)
	{
		// Runs for both outcomes despite its name; on success it only logs here.
		PanelManager.Instance.DisableScreen(PanelID.SpinningAnimator);

		if(success)
		{
			Debug.Log("Purchase succeeded.");
		}
		else
		{
			string displayNameToHtmlString = ColorUtility.ToHtmlStringRGBA(displayNameColour);
			PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("PURCHASE_FAILED_TITLE"), null, "THERE WAS A PROBLEM PURCHASING '<color=#" + displayNameToHtmlString + ">" + displayName + "</color>'.", "OK", PopupWindowContainer.PopupIDs.SingleOption, null, null, null);
			MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
		}
	}
}
