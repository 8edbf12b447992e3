/*
 * Tracks achievement states and counters in static dictionaries and checks each entry of
 * AchievementStats.achievementArray against gameplay events. Event handlers either increase a
 * persistent progress counter through IncrementAchievement or compare per-match counters, then
 * pass any qualifying ID to CompleteAchievementIfNotComplete, which moves NOT_COMPLETE to
 * COMPLETE. OnGameStarted must run at match start, because hit counts, collected XP and the
 * level-time check all measure from it. SyncToPlayfab writes states and progress as tab-separated
 * lines, and SetAchievementStatesFromPlayfab reads them back. ClaimAchievement turns COMPLETE into
 * CLAIMED once the server confirms.
 */
using System.Collections.Generic;
using dalratra;
using Warrior.Ability;

public class AchievementManager
{
    public enum AchievementState
    {
        NOT_COMPLETE,
        COMPLETE,
        CLAIMED
    }    

    /// <summary>
    /// Per-match state: hits per ability, pip XP and the start time are reset by OnGameStarted and
    /// are never written to PlayFab.
    /// </summary>
    private static Dictionary<EAbilityType, uint> hitPlayerWithAbility = new Dictionary<EAbilityType, uint>();
    private static uint npcXPCollected = 0;
    private static float gameStartTime;

    /// <summary>
    /// Persistent state keyed by achievement ID. A missing key reads as NOT_COMPLETE in
    /// GetAchievementState and as zero progress in GetAchievementProgress.
    /// </summary>
    static Dictionary<string, AchievementState> achievements = new Dictionary<string, AchievementState>();
    static Dictionary<string, int> achievementProgress = new Dictionary<string, int>();
    /// <summary>
    /// Reused upload buffer; SyncToPlayfab clears it first so both keys can be added again without
    /// a duplicate-key error.
    /// </summary>
    static Dictionary<string, string> playFabData = new Dictionary<string, string>();

    public static void OnGameStarted()
    {
        gameStartTime = UnityEngine.Time.time;
        hitPlayerWithAbility.Clear();
        npcXPCollected = 0;
    }

    //a_wonGame - (victory)
    public static void OnGameComplete(bool a_wonGame)
    {
        // Read once, so every stat below is checked against the same two equipped slots.
        int ability1 = SelectionMenuAbility.GetCurrentAbility(1);
        int ability2 = SelectionMenuAbility.GetCurrentAbility(2);

        for (int b = 0; b < Singleton<AchievementStats>.Instance.achievementArray.Length; b++)
        {
            AchievementStat stat = Singleton<AchievementStats>.Instance.achievementArray[b];
            switch (stat.type)
            {
                case AchievementType.COMPLETE_GAME_WITH_ABILITY:
                    // Counts any finished game, won or lost, in which either slot holds the
                    // ability in value1; value2 is the required count.
                    if (stat.value1 == ability1 || stat.value1 == ability2)
                    {
                        // Incrementing first ensures the key exists before the progress lookup
                        // below reads it.
                        IncrementAchievement(stat.achievementID);

                        if (achievementProgress[stat.achievementID] >= stat.value2)
                        {
                            CompleteAchievementIfNotComplete(stat.achievementID);
                        }
                    }
                    break;
                case AchievementType.WIN_GAME_WITH_ABILITIES:
                    // The pair matches in either slot order: with value1 = 3 and value2 = 5,
                    // loadouts (3,5) and (5,3) both count. value3 is the number of wins required.
                    if (a_wonGame && ((stat.value1 == ability1 && stat.value2 == ability2)
                        || (stat.value1 == ability2 && stat.value2 == ability1)))
                    {
                        IncrementAchievement(stat.achievementID);

                        if (achievementProgress[stat.achievementID] >= stat.value3)
                        {
                            CompleteAchievementIfNotComplete(stat.achievementID);
                        }
                    }
                    break;
                case AchievementType.COMPLETE_GAMES:
                    // No counter here: the profile's TotalGames stat is compared directly with
                    // value1.
                    if (PlayerProfile.GetStatInt(PlayerProfileStats.TotalGames) >= stat.value1)
                    {
                        CompleteAchievementIfNotComplete(stat.achievementID);
                    }
                    break;
                case AchievementType.WIN_2V2_GAMES:
                    if (a_wonGame && GameModeManager.instance.gameMode == GameModeManager.GameMode.TEAM_2V2)
                    {
                        IncrementAchievement(stat.achievementID);

                        if (achievementProgress[stat.achievementID] >= stat.value1)
                        {
                            CompleteAchievementIfNotComplete(stat.achievementID);
                        }
                    }
                    break;
                case AchievementType.WIN_5V5_GAMES:
                    if (a_wonGame && GameModeManager.instance.gameMode == GameModeManager.GameMode.TEAM_5V5)
                    {
                        IncrementAchievement(stat.achievementID);

                        if (achievementProgress[stat.achievementID] >= stat.value1)
                        {
                            CompleteAchievementIfNotComplete(stat.achievementID);
                        }
                    }
                    break;
                case AchievementType.WIN_STANDARD_GAMES:
                    // Standard wins cover three modes, including the FFA tutorial and INFINITI.
                    if (a_wonGame && (GameModeManager.instance.gameMode == GameModeManager.GameMode.FREE_FOR_ALL
                        || GameModeManager.instance.gameMode == GameModeManager.GameMode.FFA_TUTORIAL
                        || GameModeManager.instance.gameMode == GameModeManager.GameMode.INFINITI))
                    {
                        IncrementAchievement(stat.achievementID);

                        if (achievementProgress[stat.achievementID] >= stat.value1)
                        {
                            CompleteAchievementIfNotComplete(stat.achievementID);
                        }
                    }
                    break;
                case AchievementType.GET_KILLS_AND_NOT_DEATHS:
                    // Uses the local player's totals for the match: at least value1 kills and at
                    // most value2 deaths.
                    if (PlayerController.localInstance.kills >= stat.value1 &&
                        PlayerController.localInstance.deaths <= stat.value2)
                    {
                        CompleteAchievementIfNotComplete(stat.achievementID);
                    }
                    break;
            }
        }

        // Within this class only this handler uploads, so completions from the other handlers stay
        // in memory until a sync.
        SyncToPlayfab();
    }

    public static void OnProfileLevelIncreased(int a_newLevel)
    {
        for (int i = 0; i < Singleton<AchievementStats>.Instance.achievementArray.Length; i++)
        {
            // The >= test means a jump past several level thresholds completes each of them in the
            // same call.
            if (Singleton<AchievementStats>.Instance.achievementArray[i].type == AchievementType.PROFILE_LEVEL
                && a_newLevel >= Singleton<AchievementStats>.Instance.achievementArray[i].value1)
            {
                CompleteAchievementIfNotComplete(Singleton<AchievementStats>.Instance.achievementArray[i].achievementID);
            }
        }
    }

    public static void OnPlayerHitWithAbility(Warrior.Ability.EAbilityType a_ability)
    {
        // Events during pre-game are ignored. When no PhotonGameController instance exists, the
        // event is counted.
        if (PhotonGameController.instance && PhotonGameController.instance.isInPreGame)
        {
            return;
        }

        if (!hitPlayerWithAbility.ContainsKey(a_ability))
        {
            hitPlayerWithAbility.Add(a_ability, 0);
        }

        // The count includes the current hit, so with value2 = 10 the tenth hit with that ability
        // completes the achievement.
        hitPlayerWithAbility[a_ability]++;

        for (int i = 0; i < Singleton<AchievementStats>.Instance.achievementArray.Length; i++)
        {
            if (Singleton<AchievementStats>.Instance.achievementArray[i].type == AchievementType.HIT_PLAYER_WITH_ABILITY
                && Singleton<AchievementStats>.Instance.achievementArray[i].value1 == (int)a_ability
                && hitPlayerWithAbility[a_ability] >= Singleton<AchievementStats>.Instance.achievementArray[i].value2)
            {
                CompleteAchievementIfNotComplete(Singleton<AchievementStats>.Instance.achievementArray[i].achievementID);
            }
        }
    }

    public static void OnEquipmentItemPurchased()
    {
        for (int i = 0; i < Singleton<AchievementStats>.Instance.achievementArray.Length; i++)
        {
            if (Singleton<AchievementStats>.Instance.achievementArray[i].type == AchievementType.PURCHASE_SKINS)
            {
                string achievementID = Singleton<AchievementStats>.Instance.achievementArray[i].achievementID;
                IncrementAchievement(achievementID);

                if (achievementProgress[achievementID] >= Singleton<AchievementStats>.Instance.achievementArray[i].value1)
                {
                    CompleteAchievementIfNotComplete(achievementID);
                }
            }
        }
    }

    public static void OnNPCCollected(uint a_xpGain)
    {
        if (PhotonGameController.instance && PhotonGameController.instance.isInPreGame)
        {
            return;
        }

        // Running sum over all pips this match, compared with each value1 threshold.
        npcXPCollected += a_xpGain;

        for (int i = 0; i < Singleton<AchievementStats>.Instance.achievementArray.Length; i++)
        {
            if (Singleton<AchievementStats>.Instance.achievementArray[i].type == AchievementType.COLLECT_XP_FROM_PIPS
                && npcXPCollected >= Singleton<AchievementStats>.Instance.achievementArray[i].value1)
            {
                CompleteAchievementIfNotComplete(Singleton<AchievementStats>.Instance.achievementArray[i].achievementID);
            }
        }
    }

    public static void OnLevelIncreasedInGame(int a_newLevel)
    {
        if (PhotonGameController.instance && PhotonGameController.instance.isInPreGame)
        {
            return;
        }

        // Seconds since OnGameStarted. For example, a start at 100 s and the level reached at 250
        // s gives 150, which passes a value2 of 180 if the level also meets value1.
        float elapsedTimeInSeconds = UnityEngine.Time.time - gameStartTime;

        for (int i = 0; i < Singleton<AchievementStats>.Instance.achievementArray.Length; i++)
        {
            if (Singleton<AchievementStats>.Instance.achievementArray[i].type == AchievementType.REACH_LEVEL_IN_TIME
                && a_newLevel >= Singleton<AchievementStats>.Instance.achievementArray[i].value1
                && elapsedTimeInSeconds <= Singleton<AchievementStats>.Instance.achievementArray[i].value2)
            {
                CompleteAchievementIfNotComplete(Singleton<AchievementStats>.Instance.achievementArray[i].achievementID);
            }
        }
    }

    /// <summary>
    /// Clears only the persistent dictionaries; per-match counters remain until OnGameStarted.
    /// </summary>
    public static void ResetAchievements()
    {
        achievements.Clear();
        achievementProgress.Clear();
    }

    public static void SetAchievementStatesFromPlayfab(string a_achievementStates, string a_achievementProgress)
    {
        achievements.Clear();
        achievementProgress.Clear();

        // Reads the format SyncToPlayfab writes: one "id TAB state" line per achievement, where
        // state is the enum's integer. CRLF is normalised, and blank or trailing lines are
        // skipped. This string must be non-null, while the progress string below may be null.
        string[] achievementStates = a_achievementStates.Replace("\r\n", "\n").Split('\n');

        foreach (var entry in achievementStates)
        {
            if(string.IsNullOrEmpty(entry.Trim()))
            {
                continue;
            }

            string[] achievementData = entry.Split('\t');

            // Dictionary.Add throws on a duplicate ID, and a line without a tab or an integer
            // state fails to parse.
            achievements.Add(achievementData[0], (AchievementState)int.Parse(achievementData[1]));
        }

        if (a_achievementProgress != null)
        {
            string[] achievementProgresses = a_achievementProgress.Replace("\r\n", "\n").Split('\n');

            foreach (var entry in achievementProgresses)
            {
                if (string.IsNullOrEmpty(entry.Trim()))
                {
                    continue;
                }

                string[] achievementProgressData = entry.Split('\t');

                achievementProgress.Add(achievementProgressData[0], int.Parse(achievementProgressData[1]));
            }
        }
    }

    public static void SyncToPlayfab()
    {
        playFabData.Clear();

        string allAchievements = string.Empty;

        foreach (var achievementId in achievements.Keys)
        {
            // Each line ends with a newline to match the split on load. For example, ID a1 in
            // state COMPLETE becomes "a1", a tab, "1".
            allAchievements += achievementId + '\t' + ((int)achievements[achievementId]).ToString() + '\n';
        }

        playFabData.Add(PlayerDataKeys.achievements, allAchievements);

        string allAchievementProgresses = string.Empty;

        foreach (var achievementId in achievementProgress.Keys)
        {
            allAchievementProgresses += achievementId + '\t' + achievementProgress[achievementId].ToString() + '\n';
        }

        playFabData.Add(PlayerDataKeys.achievementProgress, allAchievementProgresses);

        // Both keys go to PlayFab in a single call.
        PlayfabManager.instance.SetPlayerData(playFabData);
    }

    //Private

	static void SetAchievementState(string a_id, AchievementState a_state)
    {
		if (achievements.ContainsKey (a_id))
        {
			achievements [a_id] = a_state;
		}
        else
        {
			achievements.Add (a_id, a_state);
		}

		// Only writes of COMPLETE raise the analytics event; CLAIMED writes do not.
		if (a_state == AchievementState.COMPLETE) {
			PlayfabManager.instance.LogEvent (StaticStrings.AnalyticEvents.getAchievement, new KeyValuePair<string, object> (StaticStrings.AnalyticParameters.achievementId, a_id));
		}
	}

	public static AchievementState GetAchievementState(string a_id, AchievementState a_defaultValue = AchievementState.NOT_COMPLETE)
    {
		// Reading an unknown ID stores the default, so queries add entries that SyncToPlayfab
		// later uploads.
		if(!achievements.ContainsKey(a_id))
        {
			achievements.Add(a_id, a_defaultValue);
		}

		return achievements[a_id];
	}

	static void CompleteAchievementIfNotComplete(string a_id)
    {
        // During skill try-play nothing is completed, and the notification refresh below is
        // skipped as well.
        if (GameModeManager.instance.inSkillTryPlay)
            return;

        // Only NOT_COMPLETE advances, so a CLAIMED entry is never pushed back to COMPLETE.
        if (GetAchievementState (a_id) == AchievementState.NOT_COMPLETE) 
        {
			SetAchievementState (a_id, AchievementState.COMPLETE);
		}

		// Refreshed even when the state did not change.
		if(NavButtonNotifications.instance != null)
        {
			NavButtonNotifications.instance.UpdateAchievementNotification();
		}
	}

	/// <summary>
	/// Starts at 1 on the first call, so progress counts events rather than an amount.
	/// </summary>
	private static void IncrementAchievement(string a_id)
    {
		if (!achievementProgress.ContainsKey (a_id))
        {
			achievementProgress.Add (a_id, 1);
		}
        else
        {
			achievementProgress [a_id]++;
		}
	}

	public static void ClaimAchievement(string a_id, System.Action<bool, int, ChestTypes, string> callback)
    {
		// Only COMPLETE can be claimed. NOT_COMPLETE and CLAIMED are rejected with zero reward and
		// no server call.
		if (GetAchievementState (a_id) != AchievementState.COMPLETE)
        {
            callback.Invoke(false, 0, ChestTypes.Common, "Achievement not commplete!");
			return;
		}

		PlayfabManager.instance.CompleteAchievement (a_id, (bool success, int rewardGems, ChestTypes rewardChest, string message) =>
        {
			if (success) 
            {
				// The state becomes CLAIMED only after the server reports success; on failure it
				// stays COMPLETE and can be claimed again. The caller's callback receives the
				// server result in both cases.
				SetAchievementState(a_id, AchievementState.CLAIMED);

				AudioController.Play("UI_Upgrade");
			}

            callback.Invoke(success, rewardGems, rewardChest, message);
        });
	}

	public static bool GetIfThereAreUnclaimedAchievements() 
    {
		// CLAIMED entries do not count; only COMPLETE means a reward is still waiting.
		foreach (KeyValuePair<string, AchievementState> kvp in achievements) 
        {
			if (kvp.Value == AchievementState.COMPLETE) 
            {
				return true;
			}
		}

		return false;
	}

	public static uint GetNumberOfCompletedAchievements() 
    {
		uint numberOfCompletedAchievements = 0;

		foreach (KeyValuePair<string, AchievementState> kvp in achievements) 
        {
			// Counts COMPLETE and CLAIMED alike.
			if (kvp.Value != AchievementState.NOT_COMPLETE) 
            {
				++numberOfCompletedAchievements;
			}
		}

		return numberOfCompletedAchievements;
	}

	public static float? GetAchievementProgress(string a_id)
    {
        // The indexer throws if the ID is not in achievementDic.
        AchievementStat stat = Singleton<AchievementStats>.Instance.achievementDic[a_id];

        switch (stat.type)
        {
		case AchievementType.PROFILE_LEVEL:
			// The ratio is not clamped: level 12 against value1 = 10 returns 1.2.
			return (float)PlayerProfile.GetStatInt(PlayerProfileStats.Level) / (float)stat.value1;
		case AchievementType.COMPLETE_GAMES:
			return (float)PlayerProfile.GetStatInt(PlayerProfileStats.TotalGames) / (float)stat.value1;
        case AchievementType.COMPLETE_GAME_WITH_ABILITY:
			// Each divisor is the threshold the matching handler uses: value2 here, value3 for
			// ability pairs and value1 for the counters below. For example, 3 of 10 gives 0.3, and
			// a missing entry gives 0.
			return achievementProgress.ContainsKey(a_id) ? (float?)achievementProgress[a_id] / (float)stat.value2 : 0;
		case AchievementType.WIN_GAME_WITH_ABILITIES:
				return achievementProgress.ContainsKey(a_id) ? (float?)achievementProgress[a_id] / (float)stat.value3 : 0;
		case AchievementType.PURCHASE_SKINS:
		case AchievementType.WIN_STANDARD_GAMES:
		case AchievementType.WIN_2V2_GAMES:
		case AchievementType.WIN_5V5_GAMES:
			return achievementProgress.ContainsKey(a_id) ? (float?)achievementProgress[a_id] / (float)stat.value1 : 0;
		case AchievementType.HIT_PLAYER_WITH_ABILITY:
		case AchievementType.COLLECT_XP_FROM_PIPS:
		case AchievementType.REACH_LEVEL_IN_TIME:
		// These types are judged from per-match values, so no progress fraction exists and null is
		// returned.
		case AchievementType.GET_KILLS_AND_NOT_DEATHS:
			return null;
		}

		return null;
	}

}
