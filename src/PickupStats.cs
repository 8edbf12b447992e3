/*
 * Turns the PickupStats sheet into per-game-mode tables of pickups and picks a random pickup type
 * to spawn. Load builds the Config and fills the free-for-all, Infiniti and 5v5 dictionaries from
 * its rows, routing each row by its GameMode cell. It then rescales each table's spawn weights so
 * they sum to 1. GetRandomPickupToSpawn reads the table that allPickupStats selects for the
 * current game mode, so Load must run first.
 */
using System.Collections.Generic;
using System;
using dalratra;
using UnityEngine;

public class PickupStats : Singleton<PickupStats>
{
	/// <summary>
	/// One sheet row. spawnProbability holds the raw weight until GetConfigData replaces it with
	/// the row's share of its mode's total.
	/// </summary>
	public class PickupInfo
	{
		public GameModeManager.GameMode gameMode;
		public Pickup.Types pickupType;
		public string name;
		public float spawnProbability;
		public string spriteName;
		public string prefabName;
		public float amount;
		public int charges;

		public PickupInfo(GameModeManager.GameMode gameMode, Pickup.Types pickupType, string name, float spawnProbability, string spriteName, string prefabName, float amount, int charges)
		{
			this.gameMode = gameMode;
			this.pickupType = pickupType;
			this.name = name;
			this.spawnProbability = spawnProbability;
			this.spriteName = spriteName;
			this.prefabName = prefabName;
			this.amount = amount;
			this.charges = charges;
		}
	}

	private Dictionary<Pickup.Types, PickupInfo> FFAPickupStats = new Dictionary<Pickup.Types, PickupInfo>();

	private Dictionary<Pickup.Types, PickupInfo> InfinitiPickupStats = new Dictionary<Pickup.Types, PickupInfo>();

	private Dictionary<Pickup.Types, PickupInfo> TEAM_5V5PickupStats = new Dictionary<Pickup.Types, PickupInfo>();

	/// <summary>
	/// Modes without their own table, such as the tutorials or battle royale, fall back to the
	/// free-for-all table.
	/// </summary>
	public Dictionary<Pickup.Types, PickupInfo> allPickupStats
	{
		get
		{
			switch (GameModeManager.instance.gameMode)
			{
				case GameModeManager.GameMode.TEAM_5V5:
					return TEAM_5V5PickupStats;
				case GameModeManager.GameMode.FREE_FOR_ALL:
					return FFAPickupStats;
				case GameModeManager.GameMode.INFINITI:
					return InfinitiPickupStats;
				default:
					return FFAPickupStats;
			}
		}
	}

	private Config m_FFAConfig;
	private Config m_InfinitiConfig;

	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_FFAConfig = new Config("YOUR_SPREADSHEET_ID", "PickupStats");
		m_FFAConfig.Load(a_forceUpdateFromGoogle);

		InitValues();
	}



	void InitValues()
	{
		GetConfigData(m_FFAConfig);
	}

	void GetConfigData(Config _srcConfig)
	{
		int rowCount = _srcConfig.RowCount;

		float FFATotalSpawnProbability = 0f;
		float InfinitiTotalSpawnProbability = 0f;
        float TEAM_5V5TotalSpawnProbability = 0f;
		// Row 0 is skipped. GameMode and PickupType cells are parsed ignoring case, and a name
		// that matches no enum member makes Enum.Parse throw. Each pickup type may appear only
		// once per mode, because Dictionary.Add throws on a repeated key.
		for (int row = 1; row < rowCount; row++)
		{
			GameModeManager.GameMode gameMode = (GameModeManager.GameMode)Enum.Parse(typeof(GameModeManager.GameMode), _srcConfig.GetString(row, Column.GameMode), true);
			Pickup.Types pickupType = (Pickup.Types)Enum.Parse(typeof(Pickup.Types), _srcConfig.GetString(row, Column.PickupType), true);
			string name = _srcConfig.GetString(row, Column.Name);
			float spawnProbability = _srcConfig.GetFloat(row, Column.SpawnProbability);
			string spriteName = _srcConfig.GetString(row, Column.SpriteName);
			string prefabName = _srcConfig.GetString(row, Column.PrefabName);
			float amount = _srcConfig.GetFloat(row, Column.Amount);
			int charges = _srcConfig.GetInt(row, Column.Charges);

			// Rows for any other mode are parsed but stored nowhere, and their weights count
			// toward no total.
			switch (gameMode)
			{
				case GameModeManager.GameMode.FREE_FOR_ALL:
					FFAPickupStats.Add(pickupType, new PickupInfo(gameMode, pickupType, name, spawnProbability, spriteName, prefabName, amount, charges));
					FFATotalSpawnProbability += spawnProbability;
					break;
				case GameModeManager.GameMode.INFINITI:
					InfinitiPickupStats.Add(pickupType, new PickupInfo(gameMode, pickupType, name, spawnProbability, spriteName, prefabName, amount, charges));
					InfinitiTotalSpawnProbability += spawnProbability;
					break;
                case GameModeManager.GameMode.TEAM_5V5:
                    TEAM_5V5PickupStats.Add(pickupType, new PickupInfo(gameMode, pickupType, name, spawnProbability, spriteName, prefabName, amount, charges));
                    TEAM_5V5TotalSpawnProbability += spawnProbability;
                    break;
			}
		}

		// Example: weights 2, 1 and 1 in one mode total 4 and become 0.5, 0.25 and 0.25.
		if (FFAPickupStats.Count > 0)
		{
			foreach (PickupInfo pickup in FFAPickupStats.Values)
			{
				pickup.spawnProbability /= FFATotalSpawnProbability;
			}
		}

		if (InfinitiPickupStats.Count > 0)
		{
			foreach (PickupInfo pickup in InfinitiPickupStats.Values)
			{
				pickup.spawnProbability /= InfinitiTotalSpawnProbability;
			}
		}

		if (TEAM_5V5PickupStats.Count > 0)
		{
			foreach (PickupInfo pickup in TEAM_5V5PickupStats.Values)
			{
				pickup.spawnProbability /= TEAM_5V5TotalSpawnProbability;
			}
		}
	}


	public Pickup.Types GetRandomPickupToSpawn()
	{
		// Walks the cumulative shares in dictionary enumeration order and returns the first pickup
		// whose running sum exceeds rnd. With shares 0.5, 0.25 and 0.25 and rnd 0.6, the sum first
		// passes rnd at 0.75, so the second entry is returned. An empty table falls through to the
		// log and returns None.
		float rnd = UnityEngine.Random.Range(0.0f, 0.99f);
		float p = 0.0f;
		foreach (PickupInfo pickup in allPickupStats.Values)
		{
			p += pickup.spawnProbability;
			if (p > rnd)
			{
				return pickup.pickupType;
			}
		}

		Debug.LogError("Could not find pickup to spawn, rnd probability = '" + rnd + "'");
		return Pickup.Types.None;
	}



	enum Column
	{
		GameMode,
		PickupType,
		Name,
		SpawnProbability,
		SpriteName,
		PrefabName,
		Amount,
		Charges,
		MAX
	}
}
