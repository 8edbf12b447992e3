/*
 * One purchasable slot in the daily store. Populate fills the name, description and cost labels
 * from today's entry. When a preview spawner is set, it also dresses a preview blob with the
 * entry's items and places it with a framing transform chosen by item type. Purchase reads today's
 * entry for this slot's type again and refuses when every item is already owned or the currency is
 * short. Otherwise it asks for confirmation before the server purchase, or for ad slots it plays a
 * video and buys once enough ads have been watched. The success callback shows a popup and flags
 * the new items for notification icons.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyStoreElement : MonoBehaviour
{
	[SerializeField] Text name;
	[SerializeField] Text costText;
	[SerializeField] Text description;

	[SerializeField] Material blobInnerMaterial;

	[SerializeField] Material blobOuterMaterial;

	[SerializeField] Color blobColour;

	/// <summary>
	/// This is optional; when it is unset, Populate stops after filling the text labels.
	/// </summary>
	[SerializeField] SpawnObjectOnCreate playerPreview;

	internal ArtContainer playerArt;

	[SerializeField] DailyStore.DailyStorePurchaseType purchaseType;
	/// <summary>
	/// This is set in Awake from purchaseType. It is null for ad slots, which skips the currency
	/// check in Purchase.
	/// </summary>
	CurrencyTypes? currencyType = null;

	/// <summary>
	/// This holds the price of the last non-ad purchase attempt and is set just before the currency
	/// check.
	/// </summary>
	int lastPurchaseCost;
	void Awake()
	{
		currencyType = DailyStore.PurchaseTypeToCurrency(purchaseType);
	}

	public void Populate(DailyStoreStats.DailyStoreElementStat stat)
	{
		name.text = stat.name;
		if (description)
		{
			description.text = stat.description;
		}

		// For ad slots the price is the number of ads needed, so the label shows how many are
		// still left. Example: a price of 3 with 1 ad watched shows 2.
		if (purchaseType == DailyStore.DailyStorePurchaseType.AD)
		{
			costText.text = (stat.price - PlayerProfile.GetStatInt(PlayerProfileStats.DailyStoreAdsWatchedToday, 0)).ToString();
		}
		else
		{
			costText.text = stat.price.ToString();
		}

		if (!playerPreview)
		{
			return;
		}

		// The preview blob is spawned on first use and reused by later calls.
		playerArt = playerPreview.GetSpawnedObjectOrSpawnIfNotYetSpawned().GetComponent<ArtContainer>();

		// Weapon and colour start at -1, and hat, face and tail start at index 0. Indexes found by
		// item ID replace these defaults.
		int weapon = -1;
		int hat = 0;
		int face = 0;
		int tail = 0;
		int colour = -1;
		// Items are sorted into slots by ID prefix, and a null entry is logged and skipped. If
		// several items fill the same slot, the last one wins.
		for (int i = 0; i < stat.items.Length; ++i)
		{
			if (stat.items[i] == null)
			{
				Debug.LogError("Invalid item in today's daily store!");
				continue;
			}

			if (stat.items[i].itemID.StartsWith("COLOR"))
			{
				colour = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.COLOR, stat.items[i].itemID, false);
				continue;
			}

			if (stat.items[i].itemID.StartsWith("WEAPON"))
			{
				weapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, stat.items[i].itemID, false);
				continue;
			}

			if (stat.items[i].itemID.StartsWith("HAT"))
			{
				hat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, stat.items[i].itemID, false);
				continue;
			}

			if (stat.items[i].itemID.StartsWith("FACE"))
			{
				face = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, stat.items[i].itemID, false);
				continue;
			}

			if (stat.items[i].itemID.StartsWith("TAIL"))
			{
				tail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, stat.items[i].itemID, false);
				continue;
			}

			// A pack is matched to the shop pack list by ID and gives its tail, face and hat, each
			// only when that field is set. Packs never set weapon or colour here.
			if (stat.items[i].itemID.StartsWith("Pack_"))
			{
				for (int j = 0; j < PackItemStats.packStatsShop.Length; ++j)
				{
					if (PackItemStats.packStatsShop[j].packID.Equals(stat.items[i].itemID))
					{
						if (!string.IsNullOrEmpty(PackItemStats.packStatsShop[j].tail))
						{
							tail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, PackItemStats.packStatsShop[j].tail, false);
						}

						if (!string.IsNullOrEmpty(PackItemStats.packStatsShop[j].face))
						{
							face = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, PackItemStats.packStatsShop[j].face, false);
						}

						if (!string.IsNullOrEmpty(PackItemStats.packStatsShop[j].hat))
						{
							hat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, PackItemStats.packStatsShop[j].hat, false);
						}
					}
				}
			}
		}

		// Framing: a bundle of several items, an empty list and a null single item all use the
		// face row. A single item uses the row for its type. A single pack item matches no prefix,
		// so the transform is left as it was.
		if (stat.items.Length != 1)
		{
			dalratra.Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Face].UpdateTransform(playerArt.transform);
		}
		else if (stat.items[0] == null)
		{
			dalratra.Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Face].UpdateTransform(playerArt.transform);
		}
		else if (stat.items[0].itemID.StartsWith("COLOR"))
		{
			dalratra.Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Colour].UpdateTransform(playerArt.transform);
		}
		else if (stat.items[0].itemID.StartsWith("WEAPON"))
		{
			dalratra.Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Weapon].UpdateTransform(playerArt.transform);
		}
		else if (stat.items[0].itemID.StartsWith("HAT"))
		{
			dalratra.Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Hat].UpdateTransform(playerArt.transform);
		}
		else if (stat.items[0].itemID.StartsWith("FACE"))
		{
			dalratra.Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Face].UpdateTransform(playerArt.transform);
		}
		else if (stat.items[0].itemID.StartsWith("TAIL"))
		{
			dalratra.Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Tail].UpdateTransform(playerArt.transform);
		}

		// Only a colour index above zero applies that colour's materials. Any other value falls
		// back to this slot's own blob materials and tint.
		if (colour > 0)
		{
			UnlockableColour colourStat = Global.settings.colours[colour];
			playerArt.SwapMaterial(colourStat.innerMaterial, colourStat.outerMaterial);
		}
		else
		{
			playerArt.SwapMaterial(blobInnerMaterial, blobOuterMaterial);
			// The tint goes on the inner renderer's material, after the blob materials have been
			// swapped in.
			playerArt.blobInnerRenderer.material.SetColor("_Tint", blobColour);
		}

		// A weapon is shown only when its index is above zero. The hat, face and tail indexes are
		// used directly to index their settings arrays.
		playerArt.EquipItems(weapon > 0 ? Global.settings.weaponsSingleHanded[weapon] : null, Global.settings.hats[hat], Global.settings.faces[face], Global.settings.tails[tail]);

		// The preview and every child under it, the spawned blob included, are moved onto the
		// preview object's layer.
		Transform[] childTransforms = playerPreview.transform.GetComponentsInChildren<Transform>();
		for (int i = 0; i < childTransforms.Length; ++i)
		{
			childTransforms[i].gameObject.layer = playerPreview.gameObject.layer;
		}
	}

	public void Purchase()
	{
		// The entry is read from today's store by type again at purchase time, not taken from what
		// Populate was given.
		DailyStoreStats.DailyStoreElementStat statToUse = dalratra.Singleton<DailyStoreStats>.Instance.todaysStore.GetStatByType(purchaseType);

		// Ownership means every item is found in the inventory. An empty item list therefore
		// counts as already owned.
		bool allItemsOwned = true;

		for (int i = 0; i < statToUse.items.Length; ++i)
		{
			if (SaveGameInventory.Instance.GetItem(statToUse.items[i].itemID) == null)
			{
				allItemsOwned = false;
				break;
			}
		}

		if (allItemsOwned)
		{
			PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo
												  (
													"ALREADY OWNED!"
												, null
												, "YOU ALREADY OWN " + (statToUse.items.Length == 1 ? "THIS ITEM!" : "THESE ITEMS!")
												, "OK"
												, PopupWindowContainer.PopupIDs.SingleOption
												, null
												, null
												, null
											  );

			MenuManager.instance.popupController.PopupOrQueue(info, true);

			return;
		}

		// Ad slots skip the currency check and the confirmation and go straight to the video.
		if (purchaseType != DailyStore.DailyStorePurchaseType.AD)
		{
			lastPurchaseCost = statToUse.price;

			// The balance check happens only when a currency is mapped. The purchase itself is
			// made through PlayfabManager.DailyStorePurchase.
			if (currencyType.HasValue && SaveGameInventory.Instance.GetCurrencyCount(currencyType.Value) < lastPurchaseCost)
			{
				string temp;
				// The out value is not used here, only the coloured currency name.
				string currencyNameString = Global.GetColouredCurrencyText(currencyType.Value, out temp);
				PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo
													  (
														"PURCHASE FAILED!"
													, null
													, "YOU DON'T HAVE ENOUGH " + currencyNameString + " TO PURCHASE THIS!"
													, "OK"
													, PopupWindowContainer.PopupIDs.SingleOption
													, null
													, null
													, null
												  );

				MenuManager.instance.popupController.PopupOrQueue(info, true);

				return;
			}

			AudioController.Play("UI_Select");

			// OnPurchaseConfirm is passed as this popup's callback, so the server purchase is
			// started from the confirmation.
			PopupMessageBase.PopupInfo popup = new PopupMessageBase.PopupInfo
												   (
													 "PURCHASE ITEM?"
												   , null
												   , "ARE YOU SURE YOU WANT TO PURCHASE " + statToUse.name + "?"
												   , "YES"
												   , PopupWindowContainer.PopupIDs.Default
												   , OnPurchaseConfirm
												   , null
												   , null
											   );
			MenuManager.instance.popupController.PopupOrQueue(popup, true);

		}
		else
		{
			// The day's ad count is reset first if a refresh has passed, so ads watched for the
			// previous store do not count toward this one.
			DailyStoreButton.instance.CheckAdsWatchedReset();
			Yodo1SdkManager.Instance.ShowAdVideo(OnAdvertComplete);
		}
	}

	/// <summary>
	/// Each outcome is logged to analytics with its own result value, and only SUCCESSFUL moves the
	/// ad progress forward.
	/// </summary>
	void OnAdvertComplete(Yodo1AdvertState state)
	{
		switch (state)
		{
			case Yodo1AdvertState.SUCCESSFUL:
				{
					OnAdvertSuccessful();
					PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.DailyStoreAd, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.DailyStoreAdResult, "SUCCESS"));
					break;
				}

			case Yodo1AdvertState.FAIL:
				{
					PopupMessageBase.PopupInfo failData = new PopupMessageBase.PopupInfo
															  (
																"Video Play Failed"
															, null
															, "You can get the reward only when the video played completely."
															, "OK"
															, PopupWindowContainer.PopupIDs.SingleOption
															, null
															, null
															, null
														  );

					MenuManager.instance.popupController.PopupOrQueue(failData, true);
					PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.DailyStoreAd, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.DailyStoreAdResult, "FAIL"));
					break;
				}

			case Yodo1AdvertState.NOADVERT:
				{
					PopupMessageBase.PopupInfo noData = new PopupMessageBase.PopupInfo
															  (
																"NO VIDEO"
															, null
															, "NO VIDEO TO PLAY\nPLEASE TRY AGAIN LATER"
															, "OK"
															, PopupWindowContainer.PopupIDs.SingleOption
															, null
															, null
															, null
														  );

					MenuManager.instance.popupController.PopupOrQueue(noData, true);
					PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.DailyStoreAd, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.DailyStoreAdResult, "NOAD"));
					break;
				}
		}
	}

	void OnAdvertSuccessful()
	{
		// The ad is counted and the UTC time is saved. CheckAdsWatchedReset later compares that
		// time against the last refresh.
		PlayerProfile.AddStat(PlayerProfileStats.DailyStoreAdsWatchedToday, 1);
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.dailyStoreLastTimeAdsWatched, Helpers.TimeToString(DateTime.UtcNow), true);

		// Once the count reaches the slot's price, the server purchase starts and a spinner screen
		// is shown. Example: with a price of 3, the third successful ad brings the count to 3 and
		// triggers the purchase.
		if (PlayerProfile.GetStatInt(PlayerProfileStats.DailyStoreAdsWatchedToday, 0) >= dalratra.Singleton<DailyStoreStats>.Instance.todaysStore.GetStatByType(purchaseType).price)
		{
			PlayfabManager.instance.DailyStorePurchase(purchaseType, OnPurchaseSucceeded, OnPurchaseFailed);

			PanelManager.Instance.EnableScreen(PanelID.SpinningAnimator);
		}

		// The label is refreshed to the ads still needed. It reaches 0 once the purchase has been
		// triggered.
		costText.text = (dalratra.Singleton<DailyStoreStats>.Instance.todaysStore.GetStatByType(purchaseType).price - PlayerProfile.GetStatInt(PlayerProfileStats.DailyStoreAdsWatchedToday, 0)).ToString();
	}

	void OnPurchaseConfirm()
	{
		PlayfabManager.instance.DailyStorePurchase(purchaseType, OnPurchaseSucceeded, OnPurchaseFailed);
	}

	void OnPurchaseFailed()
	{
		PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo
											  (
												"PURCHASE FAILED!"
											, null
											, "THERE WAS A PROBLEM PURCHASING THE ITEM."
											, "OK"
											, PopupWindowContainer.PopupIDs.SingleOption
											, null
											, null
											, null
										  );

		MenuManager.instance.popupController.PopupOrQueue(info, true);
	}

	/// <summary>
	/// The popup wording depends on the slot type: ad slots say obtained and the others say
	/// purchased.
	/// </summary>
	void OnPurchaseSucceeded(List<ItemInfo> items, string purchaseName)
	{
		PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo
											  (
												"PURCHASE SUCCESSFUL!"
											, null
											, "YOU HAVE SUCCESSFULLY " + (purchaseType == DailyStore.DailyStorePurchaseType.AD ? "OBTAINED" : "PURCHASED") + " THE " + purchaseName
											, "OK"
											, PopupWindowContainer.PopupIDs.SingleOption
											, null
											, null
											, null
										  );

		MenuManager.instance.popupController.PopupOrQueue(info, true);

		// Items whose ID starts with RUNE flag the rune and upgrade icons. Every other item flags
		// its equipment category for its type and the loadout icon.
		for (int i = 0; i < items.Count; ++i)
		{
			if (items[i].ItemId.StartsWith("RUNE"))
			{
				NotiIcon.SetCatalogueItemNotSelected(items[i].ItemId);
				NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Upgrades_Runes);
				NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.MainMenu_Upgrades);
				NotiIconWithChildren.InitDelegate(MenuManager.instance.scrollNav.notiIconUpgrades);

				continue;
			}

			NotiIcon.SetCatalogueItemNotSelected(items[i].ItemId);
			switch (SelectionMenuEquipment.GetTypeFromPlayFabItemId(items[i].ItemId))
			{
				case SelectionMenuEquipment.EquipmentTypes.COLOR:
					NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Color);

					break;
				case SelectionMenuEquipment.EquipmentTypes.HAT:
					NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Hats);

					break;
				case SelectionMenuEquipment.EquipmentTypes.FACE:
					NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Faces);

					break;
				case SelectionMenuEquipment.EquipmentTypes.TAIL:
					NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Tails);

					break;
				case SelectionMenuEquipment.EquipmentTypes.WEAPON:
					NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Weapons);

					break;
			}

			NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.MainMenu_Loadout);
			NotiIconWithChildren.InitDelegate(MenuManager.instance.scrollNav.notiIconLoadout);
		}

		// The equipment list and its icons are rebuilt so the new items show up in the loadout
		// menu.
		MenuManager.instance.equipMenu.PopulateItemsList();
		MenuManager.instance.equipMenu.UpdateNotificationIcons();
	}
}
