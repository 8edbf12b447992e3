/*
 * Base class for menus that buy shop items with in-game currency. TryPurchase stores the item,
 * checks the balance, and shows either a confirm popup or a not-enough-currency popup. Confirming
 * runs StartPurchase, which shows a spinner and asks ShopManager to buy. PurchaseSucceeded hides
 * the spinner and reports the result; the success popup carries the caller's onPurchaseComplete.
 * Subclasses provide ItemSelected and can override PurchaseSucceeded.
 */
using UnityEngine;
using UnityEngine.UI;
using dalratra;

public abstract class SelectionMenu : MonoBehaviour
{
	/// <summary>
	/// These fields carry the purchase from TryPurchase to StartPurchase and PurchaseSucceeded; a
	/// second TryPurchase before confirmation overwrites them.
	/// </summary>
	private string purchasePlayfabId;
	private string purchaseItemName;
    private string purchaseColour;

	private CurrencyTypes purchaseCurrency;
	private int purchaseCost;

	private System.Action onPurchaseComplete;

	public abstract void ItemSelected(int a_index, bool a_forceSelect = false);

	public void TryPurchase (string a_purchasePlayfabId, string a_purchaseColour, string a_itemName, CurrencyTypes a_currency, int a_cost, string a_popupTitle, string a_popupMessage, System.Action a_onPurchaseComplete = null)
    {
		purchasePlayfabId = a_purchasePlayfabId;
		purchaseItemName = a_itemName;
		purchaseCurrency = a_currency;
		purchaseCost = a_cost;
        purchaseColour = a_purchaseColour;
		onPurchaseComplete = a_onPurchaseComplete;

		// A balance equal to the cost is enough.
		if (SaveGameInventory.Instance.GetCurrencyCount(purchaseCurrency) >= purchaseCost)
        {
            PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(a_popupTitle, null, a_popupMessage, GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.Default, StartPurchase);
            MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
        }
        else
        {
			string amountText;
            // The helper returns the currency text and fills amountText through the out parameter,
            // and both go into the failure message.
            string currencyString = Global.GetColouredCurrencyText(a_currency, out amountText);
            PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("PURCHASE_FAILED_TITLE"), null, string.Format(GUIUtils.GetTermTranslation("PURCHASE_FAILED_CUNTENT"), amountText, GUIUtils.GetTermTranslation(currencyString)), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
            MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
		}
	}

	private void StartPurchase()
	{
        // Both branches of PurchaseSucceeded disable this spinner again.
        PanelManager.Instance.EnableScreen(PanelID.SpinningAnimator);
        
		dalratra.Singleton<ShopManager>.Instance.PurchaseShopBunldes(purchasePlayfabId, PurchaseSucceeded);
	}

	protected virtual void PurchaseSucceeded(bool success, string a_errorMsg)
    {
		if (success)
        {
            PanelManager.Instance.DisableScreen(PanelID.SpinningAnimator);

            // Only the success popup receives onPurchaseComplete, so the callback never runs after
            // a failed purchase.
            PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("PURCHASE_SUCCESS_TITLE"), null, string.Format(GUIUtils.GetTermTranslation("PURCHASE_SUCCESS_CUNTENT"), purchaseColour, GUIUtils.GetTermTranslation(purchaseItemName)), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOptionWithBuyPFX, onPurchaseComplete);
            MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
        }
        else
        {
            PanelManager.Instance.DisableScreen(PanelID.SpinningAnimator);

            PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("PURCHASE_FAILED_TITLE"), null, "THERE WAS A PROBLEM PURCHASING '<color=#" + purchaseColour + ">" + purchaseItemName + "</color>'.", GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
            MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
        }
	}

    protected void ParsePlayFabDescription(Text a_descriptionText, Text a_nextAdditionText, Text a_previousAdditionText, string a_nextNumber, string a_previousNumber, AbilityDescriptionTextStats.DescriptionText a_strings, int a_currentStars, MetaAbilitiesStats.MetaAbilityStats abilityStats)
    {
        // Localization keys are built from the uppercased display name; for example, "Dash" gives
        // "ABILITY_DASH_DES".
        a_descriptionText.text = GUIUtils.GetTermTranslation("ABILITY_" + abilityStats.playFabItem.displayName.ToUpper() + "_DES");

        a_nextAdditionText.text = GUIUtils.GetTermTranslation("ABILITY_STARNEXT", a_nextNumber);

        // The current star count is appended to the key; for example, 2 stars gives
        // "ABILITY_STARNEXT_2" with a_previousNumber as its argument.
        a_previousAdditionText.text = GUIUtils.GetTermTranslation("ABILITY_STARNEXT_" + a_currentStars, a_previousNumber);
    }
}
