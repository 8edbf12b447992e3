/*
 * Chest-specific purchase button built on the virtual currency purchase flow. Awake picks the name
 * colour used in the confirmation text by chest type. Purchase adds click analytics and blocks
 * chest dragging before the base confirmation. The purchase callback adds chest stats and
 * analytics on success, or shows a failure popup otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseChestButton : PurchaseWithVirtualCurrencyButton
{
	public Button button;
	public ChestTypes chestType;


	void Awake()
	{
		// Any other chest type keeps the white default from the base class.
		switch(chestType)
		{
			case ChestTypes.Common:
			{
				displayNameColour = Global.settings.textColorCommonChest;
			}
			break;
			case ChestTypes.Rare:
			{
				displayNameColour = Global.settings.textColorRareChest;
			}
			break;
			case ChestTypes.Epic:
			{
				displayNameColour = Global.settings.textColorEpicChest;
			}
			break;
			case ChestTypes.Legendary:
			{
				displayNameColour = Global.settings.textColorLegendaryChest;
			}
			break;
		}
	}

	protected override void PurchaseSucceeded(bool success, string _errorMsg)
	{
		// The base call hides the spinner first; the chest handling below runs after it.
		base.PurchaseSucceeded(success, _errorMsg);

		PanelManager.Instance.DisableScreen(PanelID.SpinningAnimator);

		if(success == true)
		{
			Debug.Log("Purchase Succeeded.");

			BuySuccessAnalytics();

			PlayfabManager.instance.LogEvent
			(
				StaticStrings.AnalyticEvents.purchasedChest,
				new System.Collections.Generic.KeyValuePair<string, object>(StaticStrings.AnalyticParameters.chestType, chestType.ToString())
			);
		}
		else
		{
			// The failure popup names the chest and has a single OK option with no callbacks.
			PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo("PURCHASE FAILED!", null, "THERE WAS A PROBLEM PURCHASING '" + displayName + "'.", "OK", PopupWindowContainer.PopupIDs.SingleOption, null, null, null);
			MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
		}
	}
	
	private void BuySuccessAnalytics()
	{
		// Every successful chest purchase bumps the overall counter and sends its new value,
		// before the per-type counters below.
		PlayerProfile.AddStat(PlayerProfileStats.BuyAllChest, 1);
		Yodo1SdkManager.Instance.SwrveUserAnalyticsData(
			new System.Collections.Generic.Dictionary<string, string> {
				{"Prop_BuyAllChest", PlayerProfile.GetStatInt(PlayerProfileStats.BuyAllChest, 0).ToString()}
			});
		// Rare, Epic and Legendary each bump their own counter and send a virtual-item event, two
		// named events and a user property with the new count; other types get only the overall
		// counter.
		switch (chestType)
		{
			case ChestTypes.Rare:
				PlayerProfile.AddStat(PlayerProfileStats.BuyRareChestCount, 1);
				Yodo1SdkManager.Instance.ToutiaoAnalyticsData("get_virtual_items",
					new string[] { "item_type", "chest", "item_name", "rare_chest", "item_amount", "1", "get_from", "purchase" });
				Yodo1SdkManager.Instance.SwrveAnalyticsData("BuyChest.Rare.BuySuccess");
				Yodo1SdkManager.Instance.SwrveAnalyticsData("BuyChest.All");
				Yodo1SdkManager.Instance.SwrveUserAnalyticsData(
					new System.Collections.Generic.Dictionary<string, string> {
					{"Prop_BuyRareChest", PlayerProfile.GetStatInt(PlayerProfileStats.BuyRareChestCount, 0).ToString()}
					});
				break;
			case ChestTypes.Epic:
				PlayerProfile.AddStat(PlayerProfileStats.BuyEpicChestCount, 1);
				Yodo1SdkManager.Instance.ToutiaoAnalyticsData("get_virtual_items",
					new string[] { "item_type", "chest", "item_name", "epic_chest", "item_amount", "1", "get_from", "purchase" });
				Yodo1SdkManager.Instance.SwrveAnalyticsData("BuyChest.Epic.BuySuccess");
				Yodo1SdkManager.Instance.SwrveAnalyticsData("BuyChest.All");
				Yodo1SdkManager.Instance.SwrveUserAnalyticsData(
					new System.Collections.Generic.Dictionary<string, string> {
					{"Prop_BuyEpicChest", PlayerProfile.GetStatInt(PlayerProfileStats.BuyEpicChestCount, 0).ToString()}
					});
				break;
			case ChestTypes.Legendary:
				Yodo1SdkManager.Instance.ToutiaoAnalyticsData("get_virtual_items",
					new string[] { "item_type", "chest", "item_name", "legendary_chest", "item_amount", "1", "get_from", "purchase" });
				// The counter is raised before it is read below, so the property carries the
				// updated count.
				PlayerProfile.AddStat(PlayerProfileStats.BuyLegendaryChest, 1);
				Yodo1SdkManager.Instance.SwrveAnalyticsData("BuyChest.Legendary.BuySuccess");
				Yodo1SdkManager.Instance.SwrveAnalyticsData("BuyChest.All");
				Yodo1SdkManager.Instance.SwrveUserAnalyticsData(
					new System.Collections.Generic.Dictionary<string, string> {
					{"Prop_BuyLegendaryChest", PlayerProfile.GetStatInt(PlayerProfileStats.BuyLegendaryChest, 0).ToString()}
					});
				break;
		}
	}

	public override void Purchase()
	{
		// Clicks are ignored while the chest reward screen is active with a nonzero scrollState.
		if(ChestRewardScreen.instance && ChestRewardScreen.instance.gameObject.activeSelf && ChestRewardScreen.instance.scrollState != 0)
		{
			return;
		}
		switch (chestType)
		{
			case ChestTypes.Rare:
				Yodo1SdkManager.Instance.SwrveAnalyticsData("BuyChest.Rare.ClickBuyButton");
				break;
			case ChestTypes.Epic:
				Yodo1SdkManager.Instance.SwrveAnalyticsData("BuyChest.Epic.ClickBuyButton");
				break;
			case ChestTypes.Legendary:
				Yodo1SdkManager.Instance.SwrveAnalyticsData("BuyChest.Legendary.ClickBuyButton");
				break;
		}
		// Dragging stays blocked while the popup is open; StartPurchase and CancelPurchase in the
		// base class clear it.
		RotateChest.BlockDragging = true;
		base.Purchase();
	}
}
