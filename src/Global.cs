using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent object of the splash scene: holds the game's settings asset, the login time and the
/// lookups shared by many screens.
/// </summary>
public class Global : MonoBehaviour
{
	public static Global instance;

	public static GlobalSettings settings;

	[SerializeField]
	private GlobalSettings globalSettings;

	/// <summary>
	/// "Now" for daily resets and timers: the time taken at login, run on by the real time since.
	/// </summary>
	public static DateTime LoginTime
	{
		get { return loginTime.AddSeconds(Time.realtimeSinceStartup - loginRealtime); }
	}

	private static DateTime loginTime = DateTime.Now;
	private static float loginRealtime;

	/// <summary>
	/// The Unix epoch in local time, so (LoginTime - StartTime) is Unix time.
	/// </summary>
	public static DateTime StartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();

	public static bool IsAlreadyGetTime;

	/// <summary>
	/// Raised once the login time is known. Handlers may remove themselves while it runs.
	/// </summary>
	public static event Action getNetTimeComplete;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		settings = globalSettings;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The network time is the device clock.
	/// </summary>
	public IEnumerator getNetTime()
	{
		loginTime = DateTime.Now;
		loginRealtime = Time.realtimeSinceStartup;
		IsAlreadyGetTime = true;
		if (getNetTimeComplete != null)
		{
			getNetTimeComplete();
		}
		yield break;
	}

	/// <summary>
	/// Runs once the configs and the save are loaded.
	/// </summary>
	public void InitAllSystems()
	{
		settings.sortedRuneColours = new Dictionary<string, RuneColour>();
		for (int i = 0; i < settings.runeColours.Count; i++)
		{
			settings.sortedRuneColours[settings.runeColours[i].name] = settings.runeColours[i];
		}
		LevelManager.Init();
		MetaSystem.Load();
	}

	/// <summary>
	/// True when the stored time is on an earlier day than the login time, or is empty or unreadable.
	/// </summary>
	public static bool IsPassDay(string _time)
	{
		DateTime time;
		if (!DateTime.TryParse(_time, out time))
		{
			return true;
		}
		return time.Date < LoginTime.Date;
	}

	/// <summary>
	/// A countdown label: "mm:ss", or "hh:mm:ss" from one hour up.
	/// </summary>
	public static string GetformatTime(int _seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(_seconds);
		if (span.TotalHours >= 1)
		{
			return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
		}
		return string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
	}

	/// <summary>
	/// The index of the item in its settings list (packs: in PackItemStats.packStatsShop). An
	/// unknown id gives 0, the default item, and is logged when _logIfMissing is set.
	/// </summary>
	public static int GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes _type, string _id, bool _logIfMissing = true)
	{
		int index = -1;
		switch (_type)
		{
			case SelectionMenuEquipment.EquipmentTypes.COLOR:
				index = IndexOfId(settings.colours, _id);
				break;
			case SelectionMenuEquipment.EquipmentTypes.WEAPON:
				index = IndexOfId(settings.weaponsSingleHanded, _id);
				break;
			case SelectionMenuEquipment.EquipmentTypes.HAT:
				index = IndexOfId(settings.hats, _id);
				break;
			case SelectionMenuEquipment.EquipmentTypes.FACE:
				index = IndexOfId(settings.faces, _id);
				break;
			case SelectionMenuEquipment.EquipmentTypes.TAIL:
				index = IndexOfId(settings.tails, _id);
				break;
			case SelectionMenuEquipment.EquipmentTypes.PODIUM:
				index = IndexOfId(settings.podiums, _id);
				break;
			case SelectionMenuEquipment.EquipmentTypes.PACK:
				index = Array.FindIndex(PackItemStats.packStatsShop, _pack => _pack.packID == _id);
				break;
		}

		if (index < 0)
		{
			if (_logIfMissing)
			{
				Debug.LogWarning("No " + _type + " item with id '" + _id + "'");
			}
			index = 0;
		}
		return index;
	}

	private static int IndexOfId(IEnumerable<UnlockableBase> _items, string _id)
	{
		int index = 0;
		foreach (UnlockableBase item in _items)
		{
			if (item.id == _id)
			{
				return index;
			}
			index++;
		}
		return -1;
	}

	/// <summary>
	/// The rank icon prefab of the type; players with fewer ranked games than the provisional count
	/// get the unranked one.
	/// </summary>
	public static GameObject GetRankIcon(LevelIconTypes _type, int _gamesPlayed)
	{
		LevelIconWithIconType[] icons = _gamesPlayed < dalratra.Singleton<DefaultVariables>.Instance.GetInt(StaticStrings.VariablesKeys.noOfProvisionalGames)
			? settings.unrankedIcons
			: settings.rankIcons;
		for (int i = 0; i < icons.Length; i++)
		{
			if (icons[i].iconType == _type)
			{
				return icons[i].icon;
			}
		}
		return null;
	}

	/// <summary>
	/// The currency's name term; _colour gets its colour as an RGBA hex string for rich text.
	/// </summary>
	public static string GetColouredCurrencyText(CurrencyTypes _currency, out string _colour)
	{
		_colour = ColorUtility.ToHtmlStringRGBA(GetCurrencyColour(_currency));
		return GetCurrencyText(_currency);
	}

	public static string GetCurrencyText(CurrencyTypes _currency)
	{
		switch (_currency)
		{
			case CurrencyTypes.Coins:
				return settings.coinsName;
			case CurrencyTypes.Gems:
				return settings.gemsName;
			case CurrencyTypes.CommonChests:
				return settings.commonChestName;
			case CurrencyTypes.RareChests:
				return settings.rareChestName;
			case CurrencyTypes.EpicChests:
				return settings.epicChestName;
			case CurrencyTypes.LegendaryChests:
				return settings.legendaryChestName;
			default:
				return _currency.ToString();
		}
	}

	public static Color GetCurrencyColour(CurrencyTypes _currency)
	{
		switch (_currency)
		{
			case CurrencyTypes.Coins:
				return settings.textColorCoin;
			case CurrencyTypes.Gems:
				return settings.textColorGem;
			case CurrencyTypes.PowerBlobs:
				return settings.textColorPowerGel;
			case CurrencyTypes.CommonChests:
				return settings.textColorCommonChest;
			case CurrencyTypes.RareChests:
				return settings.textColorRareChest;
			case CurrencyTypes.EpicChests:
				return settings.textColorEpicChest;
			case CurrencyTypes.LegendaryChests:
				return settings.textColorLegendaryChest;
			default:
				return Color.white;
		}
	}

	public static Color GetRarityColour(ItemRarities _rarity)
	{
		switch (_rarity)
		{
			case ItemRarities.Common:
				return settings.textColorCommon;
			case ItemRarities.Rare:
				return settings.textColorRare;
			case ItemRarities.Legendary:
				return settings.textColorLegendary;
			case ItemRarities.Mythic:
				return settings.textColorMythic;
			default:
				return settings.textColorSpecial;
		}
	}

	/// <summary>
	/// The chest type a chest currency opens.
	/// </summary>
	public static ChestTypes GetChestTypes(CurrencyTypes _currency)
	{
		switch (_currency)
		{
			case CurrencyTypes.CommonChests:
				return ChestTypes.Common;
			case CurrencyTypes.RareChests:
				return ChestTypes.Rare;
			case CurrencyTypes.EpicChests:
				return ChestTypes.Epic;
			case CurrencyTypes.LegendaryChests:
				return ChestTypes.Legendary;
			default:
				throw new UnityException("Not a chest currency: " + _currency);
		}
	}
}
