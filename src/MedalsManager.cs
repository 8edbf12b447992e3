using System.Collections.Generic;
using dalratra;

/// <summary>
/// Awards the local player's medals during a round, from the MedalTypesStats rows: each award is
/// counted in medalsObtainedThisGame (shown at the end of the round) and shown in the match HUD.
/// The ids of every medal ever received are kept in the save.
/// </summary>
public class MedalsManager
{
	public static MedalsManager instance = new MedalsManager();

	/// <summary>
	/// Medal id to times obtained this round, in the order first obtained.
	/// </summary>
	public Dictionary<string, int> medalsObtainedThisGame = new Dictionary<string, int>();

	private static List<string> receivedMedalIds = new List<string>();

	private Dictionary<MedalTypes, List<MedalTypesStats.MedalTypesStat>> statsByType = new Dictionary<MedalTypes, List<MedalTypesStats.MedalTypesStat>>();

	private bool anyKillThisGame;
	private int hooksThisGame;

	/// <summary>
	/// Reads the saved medal ids, one per line.
	/// </summary>
	public static void ReadFromPlayfab(string _data)
	{
		receivedMedalIds = new List<string>(_data.Replace("\r\n", "\n").Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
	}

	/// <summary>
	/// Groups the medal rows by type. Needs MedalTypesStats loaded.
	/// </summary>
	public void Init()
	{
		statsByType.Clear();
		MedalTypesStats.MedalTypesStat[] stats = Singleton<MedalTypesStats>.Instance.stats;
		for (int i = 0; i < stats.Length; i++)
		{
			if (!statsByType.ContainsKey(stats[i].MedalType))
			{
				statsByType.Add(stats[i].MedalType, new List<MedalTypesStats.MedalTypesStat>());
			}
			statsByType[stats[i].MedalType].Add(stats[i]);
		}
	}

	/// <summary>
	/// Forgets this round's medals and counters.
	/// </summary>
	public void ClearAllData()
	{
		medalsObtainedThisGame.Clear();
		anyKillThisGame = false;
		hooksThisGame = 0;
	}

	/// <summary>
	/// Called for every kill in the round. FirstBlood: the round's first kill. KillStreak: Value1
	/// kills in one life. Kills: Value1 kills in the round.
	/// </summary>
	public void OnAnyPlayerKill(Controller _killer)
	{
		bool firstKill = !anyKillThisGame;
		anyKillThisGame = true;

		if (_killer != PlayerController.localInstance)
		{
			return;
		}

		if (firstKill)
		{
			AwardAll(MedalTypes.FirstBlood);
		}

		AwardWhereValue1Is(MedalTypes.KillStreak, _killer.killsThisLife);

		AwardWhereValue1Is(MedalTypes.Kills, _killer.kills);
	}

	/// <summary>
	/// The local player's hook caught someone. Hook: the Value1th catch of the round.
	/// </summary>
	public void OnHook(Player _hit)
	{
		hooksThisGame++;
		AwardWhereValue1Is(MedalTypes.Hook, hooksThisGame);
	}

	/// <summary>
	/// The local player's health bar grew from one fill fraction to another. Heal: the biggest
	/// Value1 the gain reaches.
	/// </summary>
	public void OnHeal(float _startFraction, float _endFraction)
	{
		AwardHighestReached(MedalTypes.Heal, _endFraction - _startFraction);
	}

	private List<MedalTypesStats.MedalTypesStat> GetStats(MedalTypes _type)
	{
		List<MedalTypesStats.MedalTypesStat> stats;
		if (!statsByType.TryGetValue(_type, out stats))
		{
			stats = new List<MedalTypesStats.MedalTypesStat>();
		}
		return stats;
	}

	private void AwardAll(MedalTypes _type)
	{
		foreach (MedalTypesStats.MedalTypesStat stat in GetStats(_type))
		{
			Award(stat.MedalId);
		}
	}

	private void AwardWhereValue1Is(MedalTypes _type, int _value)
	{
		foreach (MedalTypesStats.MedalTypesStat stat in GetStats(_type))
		{
			if ((int)stat.Value1 == _value)
			{
				Award(stat.MedalId);
			}
		}
	}

	private void AwardHighestReached(MedalTypes _type, float _value)
	{
		MedalTypesStats.MedalTypesStat best = null;
		foreach (MedalTypesStats.MedalTypesStat stat in GetStats(_type))
		{
			if (_value >= stat.Value1 && (best == null || stat.Value1 > best.Value1))
			{
				best = stat;
			}
		}
		if (best != null)
		{
			Award(best.MedalId);
		}
	}

	private void Award(string _medalId)
	{
		int count;
		medalsObtainedThisGame.TryGetValue(_medalId, out count);
		medalsObtainedThisGame[_medalId] = count + 1;

		// The HUD list exists only in a match scene.
		if (MedalsUI.instance)
		{
			MedalsUI.instance.AddMedal(_medalId);
		}

		if (!receivedMedalIds.Contains(_medalId))
		{
			receivedMedalIds.Add(_medalId);
			PlayfabManager.instance.SetPlayerData(new Dictionary<string, string> { { PlayerDataKeys.medals, string.Join("\n", receivedMedalIds) } });
		}
	}
}
