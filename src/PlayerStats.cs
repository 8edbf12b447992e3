/*
 * Loads per-level character stats for the player from the PlayerStats sheet and for seven bots
 * from the BotStats0 to BotStats6 sheets. ReadLevelStat turns each sheet into two results: an
 * array of rows with a non-negative Level, kept in sheet order, and the single row with a negative
 * Level, used for battle royale. InitValues stores the player's results in fields and each bot's
 * results in two dictionaries keyed 0 to 6. GetPlayerStats and GetBotStats choose between the
 * level array and the battle royale row from GameModeManager.inBattleRoyale, so Load must run
 * before either getter.
 */
using System.Collections.Generic;
using dalratra;
using UnityEngine;

public class PlayerStats : Singleton<PlayerStats>
{
	/// <summary>
	/// All stats for one level, built from one sheet row. Fields are public and are read directly
	/// by callers; Damage and xp choose a field by attack number or by game mode.
	/// </summary>
	public class LevelStats
	{
		public int xpFFA;
		public int xpBR;
		public int xp5v5;
		public int xpBots;
		public float health;
		public float damage1;
		public float damage2;
		public float damage3;
		public float damage4;
		public Vector3 abilityDirectionScale;
		public Vector3 scale;
		public float attackRange1;
		public float attackRange2;
		public float attackRange3;
		public float attackRange4;
		public float moveSpeed;
		public float attackSpeed1;
		public float attackSpeed2;
		public float attackSpeed3;
		public float attackSpeed4;
		public float magnetRange;
		public float respawnTime;
		public float autoFaceRadius;
		public float magnetPullSpeed;
		public float xpPercentToGiveOnDeath;
		public float attackAnimationDurations;
		public float comboLossDuration;
		public int npcsToSpawnOnDeath;
		public float slideAmount;
		public float attackDirectionRotationSpeed;
		public float spawnInvincibilityTime;
		public float chargeAttackMaxHoldTime;
		public float timeAttacksDisabledByBlock;
		public float blockStartDelay;
		public float blockEndDelay;
		public float blockStunRadius;
		public float autoFaceRadiusForHealth;

		public LevelStats(int xpFFA,
						  int xpBR,
                          int xp5v5,
						  int xpBots,
						  float health,
						  float damage1,
						  float damage2,
						  float damage3,
						  float damage4,
						  Vector3 abilityDirectionScale,
						  Vector3 scale,
						  float attackRange1,
						  float attackRange2,
						  float attackRange3,
						  float attackRange4,
						  float moveSpeed,
						  float attackSpeed1,
						  float attackSpeed2,
						  float attackSpeed3,
						  float attackSpeed4,
						  float magnetRange,
						  float respawnTime,
						  float autoFaceRadius,
						  float magnetPullSpeed,
						  float xpPercentToGiveOnDeath,
						  float attackAnimationDurations,
						  float comboLossDuration,
						  int npcsToSpawnOnDeath,
                          float slideAmount,
                          float attackDirectionRotationSpeed,
						  float spawnInvincibilityTime,
						  float chargeAttackMaxHoldTime,
						  float timeAttacksDisabledByBlock,
						  float blockStartDelay,
						  float blockEndDelay,
						  float blockStunRadius,
						  float autoFaceRadiusForHealth)
		{
			this.xpFFA = xpFFA;
			this.xpBR = xpBR;
			this.xp5v5 = xp5v5;
			this.xpBots = xpBots;
			this.health = health;
			this.damage1 = damage1;
			this.damage2 = damage2;
			this.damage3 = damage3;
			this.damage4 = damage4;
			this.abilityDirectionScale = abilityDirectionScale;
			this.scale = scale;
			this.attackRange1 = attackRange1;
			this.attackRange2 = attackRange2;
			this.attackRange3 = attackRange3;
			this.attackRange4 = attackRange4;
			this.moveSpeed = moveSpeed;
			this.attackSpeed1 = attackSpeed1;
			this.attackSpeed2 = attackSpeed2;
			this.attackSpeed3 = attackSpeed3;
			this.attackSpeed4 = attackSpeed4;
			this.magnetRange = magnetRange;
			this.respawnTime = respawnTime;
			this.autoFaceRadius = autoFaceRadius;
			this.magnetPullSpeed = magnetPullSpeed;
			this.xpPercentToGiveOnDeath = xpPercentToGiveOnDeath;
			this.attackAnimationDurations = attackAnimationDurations;
			this.comboLossDuration = comboLossDuration;
			this.npcsToSpawnOnDeath = npcsToSpawnOnDeath;
            this.slideAmount = slideAmount;
            this.attackDirectionRotationSpeed = attackDirectionRotationSpeed;
			this.spawnInvincibilityTime = spawnInvincibilityTime;
			this.chargeAttackMaxHoldTime = chargeAttackMaxHoldTime;
			this.timeAttacksDisabledByBlock = timeAttacksDisabledByBlock;
			this.blockStartDelay = blockStartDelay;
			this.blockEndDelay = blockEndDelay;
			this.blockStunRadius = blockStunRadius;
			this.autoFaceRadiusForHealth = autoFaceRadiusForHealth;
		}

        /// <summary>
        /// Attack numbers 1 to 4 pick their own damage. Any other value, such as 0 or 5, falls back
        /// to damage1.
        /// </summary>
        public float Damage(int attackNumber)
		{
			switch (attackNumber)
			{
				case 1:
					return damage1;
				case 2:
					return damage2;
				case 3:
					return damage3;
				case 4:
					return damage4;
			}
			return damage1;
		}

        /// <summary>
        /// FFA_TUTORIAL, FREE_FOR_ALL, INFINITI and unlisted modes use xpFFA. TEAM_2V2 and
        /// BATTLE_ROYALE share xpBR, TEAM_5V5 uses xp5v5, and OFFLINE_BOTS and TUTORIAL use xpBots.
        /// </summary>
        public int xp
        {
            get
            {
                switch (GameModeManager.instance.gameMode)
                {
                    case GameModeManager.GameMode.FFA_TUTORIAL:
                    case GameModeManager.GameMode.FREE_FOR_ALL: return xpFFA;
					case GameModeManager.GameMode.INFINITI: return xpFFA;
					case GameModeManager.GameMode.TEAM_2V2:
                    case GameModeManager.GameMode.BATTLE_ROYALE: return xpBR;
                    case GameModeManager.GameMode.TEAM_5V5: return xp5v5;
                    case GameModeManager.GameMode.OFFLINE_BOTS:
                    case GameModeManager.GameMode.TUTORIAL: return xpBots;
                    default: return xpFFA;
                }
            }
        }
	}

	Dictionary<int, LevelStats[]> botStats = new Dictionary<int, LevelStats[]>();   // bot index and its levels
	Dictionary<int, LevelStats> battleRoyaleBotStats = new Dictionary<int, LevelStats>(); // used for battle royale (1 stat)
    /// <summary>
    /// Index 0 holds level 1, so a level is read at position level - 1.
    /// </summary>
    LevelStats[] playerStats;
	/// <summary>
	/// Stays null when the player sheet has no row with a negative Level.
	/// </summary>
	LevelStats battleRoyalePlayerStats;

	/// <summary>
	/// Kept as fields so that InitValues can read the sheets after Load has created and loaded
	/// them.
	/// </summary>
	private Config m_config;
	private Config m_configBot0;
	private Config m_configBot1;
	private Config m_configBot2;
	private Config m_configBot3;
	private Config m_configBot4;
	private Config m_configBot5;
	private Config m_configBot6;

	/// <summary>
	/// All eight sheets are loaded before InitValues parses any of them. The force flag is passed
	/// unchanged to each Config.Load.
	/// </summary>
	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "PlayerStats");
		m_config.Load(a_forceUpdateFromGoogle);

		m_configBot0 = new Config("YOUR_SPREADSHEET_ID", "BotStats0");
		m_configBot0.Load(a_forceUpdateFromGoogle);

		m_configBot1 = new Config("YOUR_SPREADSHEET_ID", "BotStats1");
		m_configBot1.Load(a_forceUpdateFromGoogle);

		m_configBot2 = new Config("YOUR_SPREADSHEET_ID", "BotStats2");
		m_configBot2.Load(a_forceUpdateFromGoogle);

		m_configBot3 = new Config("YOUR_SPREADSHEET_ID", "BotStats3");
		m_configBot3.Load(a_forceUpdateFromGoogle);

		m_configBot4 = new Config("YOUR_SPREADSHEET_ID", "BotStats4");
		m_configBot4.Load(a_forceUpdateFromGoogle);

		m_configBot5 = new Config("YOUR_SPREADSHEET_ID", "BotStats5");
		m_configBot5.Load(a_forceUpdateFromGoogle);

		m_configBot6 = new Config("YOUR_SPREADSHEET_ID", "BotStats6");
		m_configBot6.Load(a_forceUpdateFromGoogle);

		InitValues();
	}


	/// <summary>
	/// The bot dictionaries are cleared first, so a second load replaces each bot index.
	/// </summary>
	void InitValues()
	{
		// playerStats is replaced by a new array on every call, so it needs no clearing.
		playerStats = ReadLevelStat(ref m_config, out battleRoyalePlayerStats);
		botStats.Clear();
		battleRoyaleBotStats.Clear();

		// brStats is reused for each bot. ReadLevelStat sets it to null first, so a bot sheet
		// without a negative-Level row stores null for that index and does not inherit the
		// previous bot's row.
		LevelStats brStats;
		botStats.Add(0, ReadLevelStat(ref m_configBot0, out brStats));
		battleRoyaleBotStats.Add(0, brStats);
		botStats.Add(1, ReadLevelStat(ref m_configBot1, out brStats));
		battleRoyaleBotStats.Add(1, brStats);
		botStats.Add(2, ReadLevelStat(ref m_configBot2, out brStats));
		battleRoyaleBotStats.Add(2, brStats);
		botStats.Add(3, ReadLevelStat(ref m_configBot3, out brStats));
		battleRoyaleBotStats.Add(3, brStats);
		botStats.Add(4, ReadLevelStat(ref m_configBot4, out brStats));
		battleRoyaleBotStats.Add(4, brStats);
		botStats.Add(5, ReadLevelStat(ref m_configBot5, out brStats));
		battleRoyaleBotStats.Add(5, brStats);
		botStats.Add(6, ReadLevelStat(ref m_configBot6, out brStats));
		battleRoyaleBotStats.Add(6, brStats);
	}

	/// <summary>
	/// Reads every row after row 0 into a LevelStats and splits the rows on the Level cell. The
	/// returned array keeps sheet order, and a_battleRoyaleStats is null unless some row has a
	/// negative Level. If several rows are negative, the last one wins.
	/// </summary>
	LevelStats[] ReadLevelStat(ref Config a_config, out LevelStats a_battleRoyaleStats)
	{
		a_battleRoyaleStats = null;

		int rowCount = a_config.RowCount;
		List<LevelStats> levelStats = new List<LevelStats>();

		for (int row = 1; row < rowCount; row++)
		{
			int xpFFA = a_config.GetInt(row, Column.XPFFA);
			int xpBR = a_config.GetInt(row, Column.XPBR);
            int xp5v5 = a_config.GetInt(row, Column.XP5v5);
			int xpBots = a_config.GetInt(row, Column.XPBots);
			float health = a_config.GetFloat(row, Column.Health);
			float damage1 = a_config.GetFloat(row, Column.Damage1);
			float damage2 = a_config.GetFloat(row, Column.Damage2);
			float damage3 = a_config.GetFloat(row, Column.Damage3);
			float damage4 = a_config.GetFloat(row, Column.Damage4);
			// One cell gives a uniform scale. A value of 1.5 becomes (1.5, 1.5, 1.5), and Size is
			// expanded the same way.
			Vector3 abilityDirScale = Vector3.one * a_config.GetFloat(row, Column.AbilityDirection);
			Vector3 s = Vector3.one * a_config.GetFloat(row, Column.Size);
			float attackRange1 = a_config.GetFloat(row, Column.AttackRange_1);
			float attackRange2 = a_config.GetFloat(row, Column.AttackRange_2);
			float attackRange3 = a_config.GetFloat(row, Column.AttackRange_3);
			float attackRange4 = a_config.GetFloat(row, Column.AttackRange_4);
			float moveSpeed = a_config.GetFloat(row, Column.MoveSpeed);
			float attackSpeed1 = a_config.GetFloat(row, Column.AttackSpeed_1);
			float attackSpeed2 = a_config.GetFloat(row, Column.AttackSpeed_2);
			float attackSpeed3 = a_config.GetFloat(row, Column.AttackSpeed_3);
			float attackSpeed4 = a_config.GetFloat(row, Column.AttackSpeed_4);
			float magnetRange = a_config.GetFloat(row, Column.MagnetRange);
			float respawnTime = a_config.GetFloat(row, Column.RespawnTime);
			float autoFaceRadius = a_config.GetFloat(row, Column.AutoFaceRadius);
			float magnetPullSpeed = a_config.GetFloat(row, Column.MagnetPullSpeed);
			float xpPercentToGiveOnDeath = a_config.GetFloat(row, Column.XPPercentToGiveOnDeath);
			float attackAnimationDurations = a_config.GetFloat(row, Column.AttackAnimationDurations);
			float comboLossDuration = a_config.GetFloat(row, Column.ComboLossDuration);
			int npcsToSpawnOnDeath = a_config.GetInt(row, Column.NPCsToSpawnOnDeath);
            float slideAmount = a_config.GetFloat(row, Column.SlideAmount);
			float attackDirectionRotationSpeed = a_config.GetFloat(row, Column.AttackDirectionRotationSpeed);
			float spawnInvincibilityTime = a_config.GetFloat(row, Column.SpawnInvincibilityTime);
			float chargeAttackMaxHoldTime = a_config.GetFloat(row, Column.ChargeAttackMaxHoldTime);
			float timeAttacksDisabledByBlock = a_config.GetFloat(row, Column.TimeAttacksDisabledByBlock);
			float blockStartDelay = a_config.GetFloat(row, Column.BlockStartDelay);
			float blockEndDelay = a_config.GetFloat(row, Column.BlockEndDelay);
			float blockStunRadius = a_config.GetFloat(row, Column.BlockStunRadius);
			float autoFaceRadiusForHealth = a_config.GetFloat(row, Column.AutoFaceRadiusForHealth);

			LevelStats stats = new LevelStats(xpFFA, xpBR, xp5v5, xpBots, health, damage1, damage2, damage3, damage4, abilityDirScale, s, attackRange1, attackRange2, attackRange3, attackRange4,
											  moveSpeed, attackSpeed1, attackSpeed2, attackSpeed3, attackSpeed4, magnetRange, respawnTime, autoFaceRadius, magnetPullSpeed,
											  xpPercentToGiveOnDeath, attackAnimationDurations, comboLossDuration, npcsToSpawnOnDeath, slideAmount, attackDirectionRotationSpeed,
											  spawnInvincibilityTime, chargeAttackMaxHoldTime, timeAttacksDisabledByBlock, blockStartDelay, blockEndDelay, blockStunRadius,
											  autoFaceRadiusForHealth);

			// The Level value is used only for this split. Array position, not the number in the
			// cell, decides which level a row serves. Rows with levels 1, 2 and 3 land at indices
			// 0, 1 and 2 and are fetched as level - 1.
			if (a_config.GetInt(row, Column.Level) >= 0)
			{
				levelStats.Add(stats);
			}
			else
			{
				a_battleRoyaleStats = stats;
			}
		}

		return levelStats.ToArray();
	}


	/// <summary>
	/// Counts only the non-negative-Level rows of the player sheet; the battle royale row is not
	/// included.
	/// </summary>
	public int GetMaxPlayerLevel()
	{
		return playerStats.Length;
	}

	/// <summary>
	/// a_level is 1-based, and 0 or a value above GetMaxPlayerLevel throws
	/// IndexOutOfRangeException. In battle royale the level is ignored and the result may be null.
	/// </summary>
	public LevelStats GetPlayerStats(int a_level)
	{
		if (GameModeManager.instance.inBattleRoyale)
		{
			return battleRoyalePlayerStats;
		}
		return playerStats[a_level - 1];
	}

	/// <summary>
	/// a_statsIndex must be a key from 0 to 6, and any other index throws KeyNotFoundException.
	/// Outside battle royale, a_level is 1-based as in GetPlayerStats. In battle royale, the result
	/// is null for a bot whose sheet had no negative-Level row.
	/// </summary>
	public LevelStats GetBotStats(int a_level, int a_statsIndex)
	{
		if (GameModeManager.instance.inBattleRoyale)
		{
			return battleRoyaleBotStats[a_statsIndex];
		}
		return botStats[a_statsIndex][a_level - 1];
	}

	/// <summary>
	/// Keys for each cell read in ReadLevelStat. Level is read but not stored in LevelStats, and
	/// MAX trails the real columns.
	/// </summary>
	enum Column
	{
		Level,
		XPFFA,
		XPBR,
        XP5v5,
		XPBots,
		Health,
		Damage1,
		Damage2,
		Damage3,
		Damage4,
        AbilityDirection,
        Size,
		AttackRange_1,
		AttackRange_2,
		AttackRange_3,
		AttackRange_4,
		MoveSpeed,
		AttackSpeed_1,
		AttackSpeed_2,
		AttackSpeed_3,
		AttackSpeed_4,
		MagnetRange,
		RespawnTime,
		AutoFaceRadius,
		MagnetPullSpeed,
		XPPercentToGiveOnDeath,
		AttackAnimationDurations,
		ComboLossDuration,
		NPCsToSpawnOnDeath,
        SlideAmount,
        AttackDirectionRotationSpeed,
		SpawnInvincibilityTime,
		ChargeAttackMaxHoldTime,
		TimeAttacksDisabledByBlock,
		BlockStartDelay,
		BlockEndDelay,
		BlockStunRadius,
		AutoFaceRadiusForHealth,
		MAX
	}
}
