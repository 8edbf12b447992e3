/*
 * Builds the player's rank icon each time the object is enabled, filling it from profile stats and
 * elo, and destroys it on disable. While enabled it listens on UpdateNameDelegate so a later name
 * change reaches the shown icon.
 */
using UnityEngine;

public class OwnPlayerLevelIcon : MonoBehaviour
{
	[SerializeField] bool useName = true;
	[SerializeField] bool useLevel = true;
	[SerializeField] LevelIconTypes iconType;
	GameObject newIcon;

	void OnEnable()
	{
		UpdateNameDelegate += UpdateName;
		int elo = PlayerProfile.GetElo();
		// Passed to both the stats lookup and the prefab choice, so both use the same sub-level
		// scale.
		int subLevelMax = 1000;
		LevelIconStats.LevelIcon iconStats = dalratra.Singleton<LevelIconStats>.Instance.GetLevelIconStatsForElo(elo,subLevelMax);

		newIcon = Instantiate(Global.GetRankIcon(iconType,subLevelMax), transform);
		newIcon.GetComponent<LevelIcon>().Populate(
			iconStats,
			useLevel ? PlayerProfile.GetStatInt(PlayerProfileStats.Level) : 0,
			useName ? SaveGameBase<SaveGameAccountInfo>.Instance.DisplayName : "",
			PlayerProfile.GetStatInt(PlayerProfileStats.SubLevelProgress),
			PlayerProfile.levelMax, subLevelMax, elo);
		Helpers.SetLayerRecursively(newIcon, gameObject.layer, true);
	}

	void OnDisable()
	{
		UpdateNameDelegate -= UpdateName;
		Destroy(newIcon);
	}


	public static System.Action<string> UpdateNameDelegate;

	public void UpdateName(string name)
	{
		if(newIcon != null)//离开主界面的时候销毁你了，但是收到回包，就很郁闷了。
		{
			newIcon.GetComponent<LevelIcon>().UpdateName(name);
		}
	}
}
