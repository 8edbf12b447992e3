/*
 * Fills the profile screen from profile stats each time it is enabled: name, level, progress
 * toward the next level and lifetime stats. The two title fields may be left unassigned, but every
 * other field must be set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileScreen : MonoBehaviour
{
	[Header("Title")]
	[SerializeField] Text playerNameText;
	[SerializeField] Text playerLevelText;

	[Header("Progress bar")]
	[SerializeField] Text currentLevelText;
	[SerializeField] Text nextLevelText;
	[SerializeField] Text subLevelText;
	[SerializeField] Text subLevelMaxText;
	[SerializeField] Slider levelBarSlider;

	[Header("Stats")]
	[SerializeField] Text totalKillsText;
	[SerializeField] Text timePlayedText;
	[SerializeField] Text deathsText;
	[SerializeField] Text totalGamesText;
	[SerializeField] Text multiKillsText;
	[SerializeField] Text bestLeadText;
	[SerializeField] Text bestPlayerText;

	void OnEnable()
	{
		if(playerNameText)
		{
			playerNameText.text = SaveGameBase<SaveGameAccountInfo>.Instance.DisplayName;
		}
		if(playerLevelText)
		{
			playerLevelText.text = PlayerProfile.GetStatInt(PlayerProfileStats.Level).ToString(); ;
		}
		currentLevelText.text = PlayerProfile.GetStatInt(PlayerProfileStats.Level).ToString();
		nextLevelText.text = (PlayerProfile.GetStatInt(PlayerProfileStats.Level) + 1).ToString();
		subLevelText.text = PlayerProfile.GetStatInt(PlayerProfileStats.SubLevelProgress).ToString();
		subLevelMaxText.text = PlayerProfile.levelMax.ToString();
		// The float cast keeps this a fraction; e.g. 250 of 1000 gives 0.25.
		levelBarSlider.value = PlayerProfile.GetStatInt(PlayerProfileStats.SubLevelProgress)/(float)PlayerProfile.levelMax;

		//stats
		totalKillsText.text = PlayerProfile.GetStatInt(PlayerProfileStats.TotalKills).ToString();
		timePlayedText.text = SecondsToTimeStr(PlayerProfile.GetStatInt(PlayerProfileStats.TimePlayedInSeconds));
		deathsText.text = PlayerProfile.GetStatInt(PlayerProfileStats.Deaths).ToString();
		totalGamesText.text = PlayerProfile.GetStatInt(PlayerProfileStats.TotalGames).ToString();
		multiKillsText.text = PlayerProfile.GetStatInt(PlayerProfileStats.MultiKills).ToString();
		bestLeadText.text = SecondsToTimeStr(PlayerProfile.GetStatInt(PlayerProfileStats.BestLeadInSeconds));
		bestPlayerText.text = PlayerProfile.GetStatInt(PlayerProfileStats.BestPlayerCount).ToString();
	}

	/// <summary>
	/// Splits a second count into parts; e.g. 3725 gives 1 hour with 125 left, then 2 minutes and 5
	/// seconds, so "01:02:05". Hours are not capped, so 100 hours prints as "100:00:00".
	/// </summary>
	string SecondsToTimeStr(int a_seconds)
	{
		int hours = a_seconds/3600;
		a_seconds -= hours*3600;
		int minutes = a_seconds / 60;
		a_seconds -= minutes * 60;
		// Each part is padded to two digits, so 65 seconds prints "00:01:05".
		return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, a_seconds); 
	}
}
