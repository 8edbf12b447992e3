/*
 * Daily store screen. When enabled, it resets the ad counter if a refresh has passed and fills
 * four panels from today's store data. Every frame it shows a countdown to the next refresh,
 * worked out from the daily update time held by PlayfabManager. The static helpers are also used
 * by the store button and the store elements.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyStore : MonoBehaviour
{
	public enum DailyStorePurchaseType
	{
		PACK,
		AD,
		COIN,
		GEM
	}

	[SerializeField] Text timeUntilItemsText;
	[SerializeField] DailyStoreElement packPanel;
	[SerializeField] DailyStoreElement adPanel;
	[SerializeField] DailyStoreElement coinPanel;
	[SerializeField] DailyStoreElement gemPanel;

	public static DailyStore instance;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		TimeSpan timeUntilRestock = GetTimeUntilNextStoreRefresh();
		// TimeSpan.ToString gives hh:mm:ss with a fractional part after a dot, and splitting on
		// '.' drops the fraction, so 03:12:45.1234567 shows as 03:12:45.
		timeUntilItemsText.text = timeUntilRestock.ToString().Split('.')[0];
	}

	/// <summary>
	/// Coin items cost coins, pack and gem items cost gems, and ad items have no currency, so they
	/// return null.
	/// </summary>
	public static CurrencyTypes? PurchaseTypeToCurrency(DailyStorePurchaseType purchaseType)
	{
		switch (purchaseType)
		{
			case DailyStorePurchaseType.COIN:
				return CurrencyTypes.Coins;

			case DailyStorePurchaseType.PACK:
			case DailyStorePurchaseType.GEM:
				return CurrencyTypes.Gems;

			default:
				return null;
		}
	}

	void OnEnable()
	{
		// The reset check runs before populating because the ad panel's cost label subtracts the
		// ads watched today.
		DailyStoreButton.instance.CheckAdsWatchedReset();
		UpdateStore();
	}

	void OnDisable()
	{
	}

	void UpdateStore()
	{
		packPanel.Populate(dalratra.Singleton<DailyStoreStats>.Instance.todaysStore.pack);
		adPanel.Populate(dalratra.Singleton<DailyStoreStats>.Instance.todaysStore.ad);
		coinPanel.Populate(dalratra.Singleton<DailyStoreStats>.Instance.todaysStore.coin);
		gemPanel.Populate(dalratra.Singleton<DailyStoreStats>.Instance.todaysStore.gem);
	}

	public static TimeSpan GetTimeUntilNextStoreRefresh()
	{
		DateTime dateTimeNow = DateTime.UtcNow;
		DateTime updateTime = PlayfabManager.instance.storeUpdateTime;
		// Today's UTC date is combined with only the hour, minute and second of the update time.
		DateTime dateTimeToday = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, updateTime.Hour, updateTime.Minute, updateTime.Second);

		// Before today's update time the refresh is later today, otherwise it is tomorrow.
		// Example: with an update at 12:00:00, 09:00:00 gives 03:00:00 and 18:30:00 gives
		// 17:30:00.
		return (dateTimeNow.TimeOfDay < dateTimeToday.TimeOfDay) ? dateTimeToday - dateTimeNow : dateTimeToday.AddDays(1) - dateTimeNow;
	}
}
