/*
 * Loads achievement definitions from the AchievementStats sheet through Config, turning each data
 * row into an AchievementStat that is stored both by ID in achievementDic and in sheet order in
 * achievementArray. It also loads achievement icon sprites from Resources on demand and caches
 * them. Both collections are only assigned in InitValues, so Load must run before either is read.
 */
using UnityEngine;
using System.Collections.Generic;
using dalratra;

public class AchievementStat
{
	public string achievementID;
	public string name;
	public string requirements;
	public AchievementType type;
	public int value1 = -1;
	public int value2 = -1;
	public int value3 = -1;
	public int rewardGems;
	public int rewardCoins;
	public string iconPath;
	/// <summary>
	/// Null means the achievement grants no chest; InitValues maps any negative sheet value to
	/// null.
	/// </summary>
	public ChestTypes? rewardChest;

	public AchievementStat(string achievementID, string name, string requirements, AchievementType type, int value1, int value2, int value3, int rewardGems, int rewardCoins, string iconPath, ChestTypes? rewardChest) {
		this.achievementID = achievementID;
		this.name = name;
		this.requirements = requirements;
		this.type = type;
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
		this.rewardGems = rewardGems;
		this.rewardCoins = rewardCoins;
		this.iconPath = iconPath;
		this.rewardChest = rewardChest;
	}
}

public class AchievementStats : Singleton<AchievementStats>
{
	private Config m_config;

	private enum Column
	{
		AchievementId = 0,
		AchievementName = 1,
		RequirementText = 2,
		RequirementType = 3,
		Value1 = 4,
		Value2 = 5,
		Value3 = 6,
		RewardGem = 7,
		IconPath = 8,
		RewardCoins = 9,
		RewardChest = 10,
		MAX = 11,
	}

	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "AchievementStats");
		m_config.Load(a_forceUpdateFromGoogle);
		
		InitValues();
	}

	private Dictionary<string, Sprite> allSprites = new Dictionary<string, Sprite>();

	public Dictionary<string, AchievementStat> achievementDic;
	public AchievementStat[] achievementArray;


	private void InitValues()
	{
		int count = m_config.RowCount;
		achievementDic = new Dictionary<string, AchievementStat>();
		List<AchievementStat> list = new List<AchievementStat>();
		for(int i=1;i<count;++i) {
			string achievementId = m_config.GetString (i, Column.AchievementId);
			string achievementName = m_config.GetString (i, Column.AchievementName);
			string requirementText = m_config.GetString (i, Column.RequirementText);
			// Parsing ignores case; text that matches no AchievementType member throws
			// ArgumentException and aborts the rest of the load.
			AchievementType requirementType = (AchievementType)System.Enum.Parse(typeof(AchievementType), m_config.GetString (i, Column.RequirementType), true);
			int value1 = m_config.GetInt (i, Column.Value1);
			int value2 = m_config.GetInt (i, Column.Value2);
			int value3 = m_config.GetInt (i, Column.Value3);
			int rewardGem = m_config.GetInt (i, Column.RewardGem);
			int rewardCoins = m_config.GetInt(i, Column.RewardCoins);
			string iconPath = m_config.GetString (i, Column.IconPath);
			int rewardSteelChest = m_config.GetInt(i, Column.RewardChest);
			// A sheet value of -1 gives null, meaning no chest; 0 or above is cast directly, so 2
			// becomes (ChestTypes)2 without any check that it names a defined member.
			ChestTypes? reward = rewardSteelChest >= 0 ? (ChestTypes)rewardSteelChest : ((ChestTypes?)null);
				
			AchievementStat a = new AchievementStat(
				achievementId, achievementName, requirementText, requirementType, value1, value2, value3, rewardGem, rewardCoins, iconPath, reward);
			// A repeated achievement ID throws here, leaving achievementDic partly filled and
			// achievementArray unassigned by this call.
			achievementDic.Add(achievementId, a);
			list.Add(a);
		}
		achievementArray = list.ToArray ();
	}

	/// <summary>
	/// Loads the sprite at a Resources-relative path on first request and caches it by path in
	/// allSprites, so later calls skip loading; a path that loads nothing throws UnityException and
	/// no null is cached.
	/// </summary>
	public Sprite GetSprite(string a_path) {
		if (!allSprites.ContainsKey (a_path)) {
			if (Resources.Load<Sprite> (a_path) == null) {
				throw new UnityException ("Could not find Achievement Sprite '" + a_path + "' anywhere under a 'Resources/' folder in the project");
			}
			allSprites.Add (a_path, Resources.Load<Sprite> (a_path));
		}

		return allSprites [a_path];
	}

}
