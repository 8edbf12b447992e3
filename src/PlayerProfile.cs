using System.Collections.Generic;
using dalratra;

/// <summary>
/// The player's profile. Stats are kept in SaveGamePlayerStats (saved with the save game); the level
/// and the XP within it (SubLevelProgress) follow the OutOfGameXPStats table.
/// </summary>
public static class PlayerProfile
{
    /// <summary>
    /// The values of the HasPlayedTutorial stat; 4 and above means the first-time flow is done.
    /// </summary>
    public enum TutorialStates
    {
        HasPlayedTutorialButNotClaimedChest = 1,
        HasClaimedChest = 2,
        HasEquippedItem = 3,
        HasPlayedFakeGame = 4,
    }

    /// <summary>
    /// The XP that completes the current level.
    /// </summary>
    public static int levelMax { get; private set; }

    public static int GetStatInt(PlayerProfileStats a_stat, int a_defaultValue = 0)
    {
        return SaveGamePlayerStats.Instance.GetInt(a_stat, a_defaultValue);
    }

    public static string GetStatString(PlayerProfileStats a_stat, string a_defaultValue = "")
    {
        return GetIsStatDefined(a_stat) ? SaveGamePlayerStats.Instance.GetString(a_stat) : a_defaultValue;
    }

    public static bool GetIsStatDefined(PlayerProfileStats a_stat)
    {
        return SaveGamePlayerStats.Instance.HasStat(a_stat);
    }

    public static void SetStat(PlayerProfileStats a_stat, int a_value)
    {
        SetStat(a_stat, a_value.ToString());
    }

    public static void SetStat(PlayerProfileStats a_stat, string a_value)
    {
        SaveGamePlayerStats.Instance.SetValue(a_stat, a_value);
    }

    public static void AddStat(PlayerProfileStats a_stat, int a_amount = 1)
    {
        SaveGamePlayerStats.Instance.AddInt(a_stat, a_amount);
    }

    public static bool GetIsInTutorialState(TutorialStates a_state)
    {
        return GetStatInt(PlayerProfileStats.HasPlayedTutorial, 0) == (int)a_state;
    }

    /// <summary>
    /// Ranked once the provisional games are played.
    /// </summary>
    public static bool GetIsRanked()
    {
        return GetStatInt(PlayerProfileStats.GamesRankedCompleted, 0) >= Singleton<DefaultVariables>.Instance.GetInt(StaticStrings.VariablesKeys.noOfProvisionalGames);
    }

    /// <summary>
    /// The unranked Elo, the one the round's end and the debug menu read and set; with a_ranked
    /// true, the ranked Elo, or the placement Elo while not yet ranked.
    /// </summary>
    public static int GetElo(bool a_ranked = false)
    {
        if (!a_ranked)
        {
            return GetStatInt(PlayerProfileStats.Elo, 0);
        }
        return GetStatInt(GetIsRanked() ? PlayerProfileStats.RankedElo : PlayerProfileStats.PlacementRankedElo, 0);
    }

    public static void SetFirstTimeValues()
    {
        SetStat(PlayerProfileStats.Level, 1);
        SetStat(PlayerProfileStats.SubLevelProgress, 0);
    }

    public static void SetMaxSubLevelProgressFromPlayfab()
    {
        levelMax = Singleton<OutOfGameXPStats>.Instance.GetXPToLevel(GetLevel());
    }

    /// <summary>
    /// The level and XP the player would have with a_xpLess XP fewer. For example, level 3 with 20
    /// XP, less 50 XP, where level 2 needs 100, gives level 2 with 70 XP. It stops at level 1, 0 XP.
    /// </summary>
    public static void GetLevelAtLowerXPAmount(int a_xpLess, out int a_xp, out int a_level)
    {
        a_level = GetLevel();
        a_xp = GetStatInt(PlayerProfileStats.SubLevelProgress, 0) - a_xpLess;
        while (a_xp < 0 && a_level > 1)
        {
            a_level--;
            a_xp += Singleton<OutOfGameXPStats>.Instance.GetXPToLevel(a_level);
        }
        if (a_xp < 0)
        {
            a_xp = 0;
        }
    }

    /// <summary>
    /// Records the local player's match in the profile and saves. A completed match also earns the
    /// round's XP (placing and medals) and coins, kept in profileXPGained and coinsGained for the end
    /// screens; a match left early only adds its kills, deaths and time.
    /// </summary>
    public static void EndOfGameUpdate(bool a_completedGame)
    {
        PlayerController player = PlayerController.localInstance;
        AddStat(PlayerProfileStats.TotalKills, player.kills);
        AddStat(PlayerProfileStats.Deaths, player.deaths);
        AddStat(PlayerProfileStats.TimePlayedInSeconds, (int)player.totalTimeAlive);

        if (a_completedGame)
        {
            GameModeManager.GameMode mode = GameModeManager.instance.gameMode;
            int placing = GetPlacing(player, mode);
            bool win = mode == GameModeManager.GameMode.TEAM_5V5 && HUDScoreboard.instance.ownTeamsScore > HUDScoreboard.instance.otherTeamsScore;

            player.profileXPGained = GetRoundXP(mode, placing, win) + GetMedalXP();
            AddXP(player.profileXPGained);

            int coinsBefore = SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins);
            PlayfabManager.instance.EndGameReward(mode, placing, win, (success, error) => { });
            player.coinsGained = SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins) - coinsBefore;
        }

        SaveGameManager.Save();
    }

    /// <summary>
    /// Level-ups give the new level's rewards through PlayfabManager.LevelUp and count for the level achievements.
    /// </summary>
    private static void AddXP(int a_xp)
    {
        OutOfGameXPStats xpStats = Singleton<OutOfGameXPStats>.Instance;
        int level = GetLevel();
        int xp = GetStatInt(PlayerProfileStats.SubLevelProgress, 0) + a_xp;
        while (level < xpStats.GetMaxOOGPlayerLevel() && xp >= xpStats.GetXPToLevel(level))
        {
            xp -= xpStats.GetXPToLevel(level);
            level++;
            SetStat(PlayerProfileStats.Level, level);
            PlayfabManager.instance.LevelUp(level, a_xp, null);
            AchievementManager.OnProfileLevelIncreased(level);
        }
        SetStat(PlayerProfileStats.Level, level);
        SetStat(PlayerProfileStats.SubLevelProgress, xp);
        levelMax = xpStats.GetXPToLevel(level);
    }

    /// <summary>
    /// Zero-based: the battle royale placement, otherwise the position on the scoreboard.
    /// </summary>
    private static int GetPlacing(PlayerController a_player, GameModeManager.GameMode a_mode)
    {
        if (a_mode == GameModeManager.GameMode.BATTLE_ROYALE)
        {
            return System.Math.Max(a_player.battleRoyalePlacement - 1, 0);
        }
        List<Controller> controllers = new List<Controller>(Controller.instances);
        controllers.Sort(HUDScoreboard.ScoreComparison);
        return controllers.IndexOf(a_player);
    }

    private static int GetRoundXP(GameModeManager.GameMode a_mode, int a_placing, bool a_win)
    {
        RewardsPerRoundStats rewards = Singleton<RewardsPerRoundStats>.Instance;
        switch (a_mode)
        {
            case GameModeManager.GameMode.TEAM_5V5:
                return rewards.xpForFinishing5v5 + (a_win ? rewards.xpForWinning5v5 : 0);
            case GameModeManager.GameMode.FREE_FOR_ALL:
            case GameModeManager.GameMode.FFA_TUTORIAL:
            case GameModeManager.GameMode.INFINITI:
                return rewards.xpForFinishingFFA + rewards.xpForFFAPositions[a_placing];
            case GameModeManager.GameMode.BATTLE_ROYALE:
                return rewards.xpForFinishingBR + rewards.xpForBRPositions[a_placing];
            default:
                return 0;
        }
    }

    private static int GetMedalXP()
    {
        int xp = 0;
        foreach (var medal in MedalsManager.instance.medalsObtainedThisGame)
        {
            xp += Singleton<MedalTypesStats>.Instance.statsById[medal.Key].XPReward * medal.Value;
        }
        return xp;
    }

    private static int GetLevel()
    {
        return System.Math.Max(GetStatInt(PlayerProfileStats.Level, 1), 1);
    }
}
