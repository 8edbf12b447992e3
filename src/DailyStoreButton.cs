/*
 * Menu entry for the daily store. It shows the time left until the next refresh and switches
 * between an active view and a restocking view. Update detects a refresh when the countdown jumps
 * upward between frames. It then asks PlayfabManager to update the store, closes the store panel
 * and shows the restocking view until OnStoreRefreshComplete is called back. It also holds the
 * check that zeroes the daily ad-watch counter once a refresh has passed since the last ad.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyStoreButton : MonoBehaviour
{
	[SerializeField] Text timeUntilItemsText;
	[SerializeField] GameObject activeHierarchy;
	[SerializeField] GameObject restockingHierarchy;

	/// <summary>
	/// This is the countdown seen in the previous frame. Starting at MaxValue means the first
	/// Update can never see an upward jump.
	/// </summary>
	TimeSpan lastRefreshTime = TimeSpan.MaxValue;

	const float SECONDS_TO_WAIT_AFTER_RESET = 30.0f;
	public static DailyStoreButton instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// A countdown above one day minus 30 seconds means the refresh happened within the last 30
		// seconds, as with a countdown of 23:59:45.
		if (DailyStore.GetTimeUntilNextStoreRefresh() > TimeSpan.FromDays(1).Subtract(TimeSpan.FromSeconds(SECONDS_TO_WAIT_AFTER_RESET)))
		{
			restockingHierarchy.SetActive(true);
			activeHierarchy.SetActive(false);

			PlayfabManager.instance.UpdateDailyStore(
				OnStoreRefreshComplete,
				 lastRefreshTime == TimeSpan.MinValue ? -1.0f : Time.time + SECONDS_TO_WAIT_AFTER_RESET);

			CheckAdsWatchedReset();
		}
	}

	void Update()
	{
		TimeSpan timeUntilRestock = DailyStore.GetTimeUntilNextStoreRefresh();

		if (timeUntilItemsText)
		{
			timeUntilItemsText.text = timeUntilRestock.ToString().Split('.')[0];
		}

		// A countdown larger than last frame's has wrapped from near zero back to about a day, so
		// the store has just refreshed.
		if (timeUntilRestock > lastRefreshTime)
		{
			PlayfabManager.instance.UpdateDailyStore(
				OnStoreRefreshComplete,
				 lastRefreshTime == TimeSpan.MinValue ? -1.0f : Time.time + SECONDS_TO_WAIT_AFTER_RESET);

			CheckAdsWatchedReset();

			// The store panel is closed along with the switch to the restocking view, so it does
			// not keep showing the entries from before the refresh.
			PanelManager.Instance.DisableScreen(PanelID.DailyStore);
			activeHierarchy.SetActive(false);
			restockingHierarchy.SetActive(true);
		}

		// This is stored every frame so that the next frame compares against it.
		lastRefreshTime = timeUntilRestock;
	}

	public void OnStoreRefreshComplete()
	{
		restockingHierarchy.SetActive(false);
		activeHierarchy.SetActive(true);
	}

	public void CheckAdsWatchedReset()
	{
		// With no saved time the default is now, which is after the last refresh, so a player who
		// has never watched an ad is not reset.
		DateTime lastTimeAdWatched = Helpers.StringToTime(PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.dailyStoreLastTimeAdsWatched, Helpers.TimeToString(DateTime.UtcNow)));

		DateTime lastStoreRefreshTime = GetLastStoreRefreshTime();

		// The count is zeroed only when the last watched ad came before the most recent refresh
		// time and that time is in the past.
		if (lastTimeAdWatched < lastStoreRefreshTime && DateTime.UtcNow > lastStoreRefreshTime)
		{
			PlayerProfile.SetStat(PlayerProfileStats.DailyStoreAdsWatchedToday, 0);
		}
	}

	public static DateTime GetLastStoreRefreshTime()
	{
		DateTime dateTimeNow = DateTime.UtcNow;
		DateTime updateTime = PlayfabManager.instance.storeUpdateTime;
		// Before today's update time the last refresh was yesterday, otherwise it was today.
		// Example: with an update at 12:00, 09:00 on the 5th gives the 4th at 12:00:00.
		DateTime refreshDate = (dateTimeNow.TimeOfDay < updateTime.TimeOfDay) ? dateTimeNow.Date.AddDays(-1) : dateTimeNow.Date;
		return new DateTime(refreshDate.Year, refreshDate.Month, refreshDate.Day, updateTime.Hour, updateTime.Minute, updateTime.Second);
	}
}
