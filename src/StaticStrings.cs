/// <summary>
/// Gathers the program's fixed identifier text in one place, split into public nested classes by
/// the kind of lookup each set serves: analytics counters and events, event parameters, catalog
/// tags, saved-preference keys, tunable variable names, object tags, camera shake names and a
/// remote-call name. Nothing here runs logic; every member is a public static field that callers
/// reach through a qualified path such as StaticStrings.PlayerPrefsKeys.hatChoice. All fields are
/// strings except the two byte values in PhotonEvents. The same short field name can appear in more
/// than one nested class with different text, so callers must always name the nested class.
/// </summary>
public class StaticStrings
{

    /// <summary>
    /// Counter names. Each field except statPipCrateDestroy holds its own field name as its value,
    /// so a search for either the field or the text finds the other.
    /// </summary>
    public class DailyAnalyticsKey
    {
        /// <summary>
        /// The "Choosen" entries and the "Use" entries below are different strings for the same
        /// ability word, for example dailySpikeChoosen versus dailySpikeUse, so one cannot stand in
        /// for the other.
        /// </summary>
        public static string dailyReachChoosen ="dailyReachChoosen";
        public static string dailyHealthBoostChoosen="dailyHealthBoostChoosen";
        public static string dailyDamageBoostChoosen = "dailyDamageBoostChoosen";
        public static string dailySpeedBoostChoosen = "dailySpeedBoostChoosen";
        public static string dailySpikeChoosen = "dailySpikeChoosen";
        public static string dailySpinChoosen = "dailySpinChoosen";
        public static string dailyDashUse = "dailyDashUse";
        public static string dailySpinUse = "dailySpinUse";
        public static string dailyCounterUse = "dailyCounterUse";
        public static string dailyFireballUse = "dailyFireballUse";
        public static string dailySpikeUse = "dailySpikeUse";
        public static string dailySlamUse = "dailySlamUse";
        public static string dailyHealUse = "dailyHealUse";
        public static string dailyHookUse = "dailyHookUse";
        public static string dailyReachUse = "dailyReachUse";
        public static string dailyShieldUse = "dailyShieldUse";
        public static string dailyFFAGamesStarted = "dailyFFAGamesStarted";
        public static string dailyFFAGamesCompleted = "dailyFFAGamesCompleted";
        public static string dailyGamesPlayed = "dailyGamesPlayed";
        /// <summary>
        /// The key text itself names seconds as the unit, so any amount recorded under it should be
        /// in seconds rather than milliseconds or minutes.
        /// </summary>
        public static string dailyTimePlayedInSeconds="dailyTimePlayedInSeconds";
        public static string dailyDeaths="dailyDeaths";
        /// <summary>
        /// Both the field and the value use a lowercase "k". String comparison is case-sensitive,
        /// so "dailyKills" would be a different key.
        /// </summary>
        public static string dailykills="dailykills";
        /// <summary>
        /// The four chest-open counters are split by chest kind. dailyChestOpenFromLoadout further
        /// down is a separate key, not one of these four.
        /// </summary>
        public static string dailyEpicChestOpen = "dailyEpicChestOpen";
        public static string dailyCommonChestOpen = "dailyCommonChestOpen";
        public static string dailyLegendaryChestOpen = "dailyLegendaryChestOpen";
        public static string dailyFreeChestOpen = "dailyFreeChestOpen";
        /// <summary>
        /// The Tutorial entries share this class with the daily entries but lack the "daily"
        /// prefix, so a filter on that prefix will not pick them up.
        /// </summary>
        public static string TutorialTime = "TutorialTime";
        public static string TutorialDeaths = "TutorialDeaths";
        public static string TutorialKills = "TutorialKills";
        public static string TutorialClickRespec = "TutorialClickRespec";
        public static string TutorialClickRespawn = "TutorialClickRespawn";
        public static string TutorialUseBomb = "TutorialUseBomb";
        public static string TutorialUseHealth = "TutorialUseHealth";
        /// <summary>
        /// Each rank set has ten fields, suffixed _1 to _10. A finishing place of 3 maps to
        /// dailyFFARanking_3, and a place of 0 or above 10 has no field. The same pattern repeats
        /// for TutorialFFARanking and dailyROYALERanking.
        /// </summary>
        public static string dailyFFARanking_1 = "dailyFFARanking_1";
        public static string dailyFFARanking_2 = "dailyFFARanking_2";
        public static string dailyFFARanking_3 = "dailyFFARanking_3";
        public static string dailyFFARanking_4 = "dailyFFARanking_4";
        public static string dailyFFARanking_5 = "dailyFFARanking_5";
        public static string dailyFFARanking_6 = "dailyFFARanking_6";
        public static string dailyFFARanking_7 = "dailyFFARanking_7";
        public static string dailyFFARanking_8 = "dailyFFARanking_8";
        public static string dailyFFARanking_9 = "dailyFFARanking_9";
        public static string dailyFFARanking_10 = "dailyFFARanking_10";
        public static string TutorialFFARanking_1 = "TutorialFFARanking_1";
        public static string TutorialFFARanking_2 = "TutorialFFARanking_2";
        public static string TutorialFFARanking_3 = "TutorialFFARanking_3";
        public static string TutorialFFARanking_4 = "TutorialFFARanking_4";
        public static string TutorialFFARanking_5 = "TutorialFFARanking_5";
        public static string TutorialFFARanking_6 = "TutorialFFARanking_6";
        public static string TutorialFFARanking_7 = "TutorialFFARanking_7";
        public static string TutorialFFARanking_8 = "TutorialFFARanking_8";
        public static string TutorialFFARanking_9 = "TutorialFFARanking_9";
        public static string TutorialFFARanking_10 = "TutorialFFARanking_10";
        /// <summary>
        /// The text here says "Start" where dailyFFAGamesStarted says "Started". Swapping only the
        /// mode word therefore does not turn one key into the other.
        /// </summary>
        public static string dailyROYALEGamesStart = "dailyROYALEGamesStart";
        public static string dailyROYALEGamesCompleted = "dailyROYALEGamesCompleted";
        public static string dailyStoreClick = "dailyStoreClick";
        /// <summary>
        /// The statPip keys and several entries after them (StunSelf, deathWall, timeOutDisconnect)
        /// carry no "daily" prefix.
        /// </summary>
        public static string statPipCollect = "statPipCollect";
        /// <summary>
        /// The value ends in "Destroyed" while the field name ends in "Destroy". Anything reading
        /// the stored counter sees the value text, not the field name.
        /// </summary>
        public static string statPipCrateDestroy = "statPipCrateDestroyed";
        public static string StunSelf = "StunSelf";
        public static string StunOther = "StunOther";
        public static string deathWall = "deathWall";
        public static string dailyStorePurchase = "dailyStorePurchase";
        public static string dailyStoreWatchAdSuccess = "dailyStoreWatchAdSuccess";
        public static string timeOutDisconnect = "timeOutDisconnect";
        public static string dailyROYALERanking_1 = "dailyROYALERanking_1";
        public static string dailyROYALERanking_2 = "dailyROYALERanking_2";
        public static string dailyROYALERanking_3 = "dailyROYALERanking_3";
        public static string dailyROYALERanking_4 = "dailyROYALERanking_4";
        public static string dailyROYALERanking_5 = "dailyROYALERanking_5";
        public static string dailyROYALERanking_6 = "dailyROYALERanking_6";
        public static string dailyROYALERanking_7 = "dailyROYALERanking_7";
        public static string dailyROYALERanking_8 = "dailyROYALERanking_8";
        public static string dailyROYALERanking_9 = "dailyROYALERanking_9";
        public static string dailyROYALERanking_10 = "dailyROYALERanking_10";
        public static string TutorialTryCount = "TutorialTryCount";
        public static string TutorialMainMenuClick = "TutorialMainMenuClick";
        public static string TutorialEquipmentClick = "TutorialEquipmentClick";
        public static string TutorialTabHatsClick = "TutorialTabHatsClick";
        public static string dailyChestOpenFromLoadout = "dailyChestOpenFromLoadout";
        /// <summary>
        /// The five Group entries follow the same rule as the rest of the class: value text equals
        /// field name.
        /// </summary>
        public static string ageGroup = "ageGroup";
        public static string abilityGroup = "abilityGroup";
        public static string mapGroup = "mapGroup";
        public static string FFAGroup = "FFAGroup";
        public static string improveGroup = "improveGroup";
    }

    /// <summary>
    /// Event names. Unlike the counter keys, most values here are snake_case text that differs from
    /// the field name, and the value is what is recorded. For example, reachedLevel yields
    /// "reached_level".
    /// </summary>
    public class AnalyticEvents
    {
        /// <summary>
        /// The three ftue values carry the step numbers 9, 10 and 11. Ordering them needs that
        /// number rather than plain text, because as text "ftue_10" sorts before "ftue_9".
        /// </summary>
        public static string tutorialChestOpen = "ftue_9_chest_opened";
        public static string tutorialStart5v5 = "ftue_10_5v5_entered";
        public static string tutorialFinish5v5 = "ftue_11_5v5_complete";

        /// <summary>
        /// upgradeSkill here and UpgradeSkill further down are separate fields, since C# names are
        /// case-sensitive. Their values, "upgrade_skill" and "UpgradeSkill", are separate event
        /// names too.
        /// </summary>
        public static string upgradeAbility = "upgrade_ability";
        public static string upgradeSkill = "upgrade_skill";
        public static string unlockRuneSlot = "unlock_rune_slot";
        public static string getRune = "get_rune";
        public static string getEquipment = "get_equipment";
        public static string getAchievement = "get_achievement";
        public static string reachedLevel = "reached_level";
        public static string purchasedIAP = "purchased_IAP";
        public static string purchasedPowerGel = "purchased_power_gel";
        public static string purchasedCoins = "purchased_coins";
        public static string purchasedChest = "purchased_chest";
        public static string played5v5 = "played_5v5";
        public static string playedFFA = "played_FFA";
        public static string firstTimePlayed5v5 = "played_5v5_first_time";
        public static string firstTimePlayedFFA = "played_FFA_first_time";
        public static string firstTimePlayed5v5AndFFA = "played_5v5_and_FFA_first_time";
        public static string chestOpened = "opened_chest";

        /// <summary>
        /// The letter N is literal text in these three values. Nothing in this class substitutes a
        /// number for it.
        /// </summary>
        public static string completedNTotal = "completed_N_total";
        public static string completedNFFA = "completed_N_FFA";
        public static string completedN5v5 = "completed_N_5v5";
        
        /// <summary>
        /// There is one quit event per place a player can leave from, and the three values differ
        /// only in their suffix.
        /// </summary>
        public static string quitFromWaitingForPlayers = "quit_from_waiting_for_players";
        public static string quitFrom5v5 = "quit_from_5v5";
        public static string quitFromFFA = "quit_from_FFA";

        /// <summary>
        /// The field names say "MakeAccount" but the values say "named". The two login values pair
        /// with the two play values below through the same guest/named suffix.
        /// </summary>
        public static string loginWithGuestAccount = "login_guest";
        public static string loginWithMakeAccount = "login_named";
        public static string playWithGuestAccount = "play_guest";
        public static string playWithMakeAccount = "play_named";

        /// <summary>
        /// The value mixes cases ("playtime_of_Eachlogin"), so it must be copied exactly wherever
        /// it is compared.
        /// </summary>
        public static string PlayTimeofEachLogin="playtime_of_Eachlogin";

        public static string FreeChest = "FreeChest";
        public static string DailyStoreAd = "DailyStoreAd";

        public static string LoginButtonClick = "LoginButtonClick";

        /// <summary>
        /// From here to the end of the class, each value is PascalCase text equal to its field
        /// name.
        /// </summary>
        public static string UseAbility="UseAbility";
        public static string UseSkill="UseSkill";
        public static string UpgradeSkill="UpgradeSkill";

        public static string PickUp="PickUp";
        public static string UsePickUp="UsePickUp";
        public static string InventoryChange = "InventoryChange";
        public static string TimeInFirstGame = "TimeInFirstGame";

        public static string TutorialFirstAttack="TutorialFirstAttack";

    }

    /// <summary>
    /// Parameter names attached to events. As in AnalyticEvents, the first block uses snake_case
    /// values and the later blocks use PascalCase, so both styles must be checked before adding a
    /// parameter.
    /// </summary>
    public class AnalyticParameters
    {
        /// <summary>
        /// Values in this first block differ from their field names. For example, levelReached is
        /// sent as "level_reached" and runeSlotNumber as "rune_slot_number".
        /// </summary>
        public static string chestType = "chest_type";
        public static string abilityType = "ability_type";
        public static string skillType = "skill_type";
        public static string upgradeAmount = "upgrade_amount";
        public static string itemId = "item_id";
        public static string achievementId = "achievement_id";
        public static string levelReached = "level_reached";
        public static string gamesPlayed5v5 = "games_played_5v5";
        public static string gamesPlayedFFA = "games_played_FFA";
        public static string gamesComplete5v5 = "games_complete_5v5";
        public static string gamesCompleteFFA = "games_complete_FFA";
        public static string runeSlotNumber = "rune_slot_number";
        public static string productId = "product_id";
        public static string currencyAmount = "currency_amount";

        /// <summary>
        /// This value starts with a lowercase "p" and is a different string from
        /// AnalyticEvents.PlayTimeofEachLogin, despite the similar name.
        /// </summary>
        public static string playTime="playTime";
        public static string FreeChestResult="FreeChestResult";
        public static string DailyStoreAdResult="DailyStoreAdResult";

        public static string LoginType="LoginType";
        public static string LoginTime="LoginTime";
        public static string QuitTime="QuitTime";

        public static string PickUpType="PickUpType";
        public static string InventoryChangeSource="InventoryChangeSource";

        public static string UserLevel = "UserLevel";
        public static string TotalMoney = "TotalMoney";

        public static string Elo = "Elo";
        public static string Time = "Time";

    }

    /// <summary>
    /// Two text fragments rather than whole messages, so their surrounding spaces matter.
    /// </summary>
    public class KillChainStarts
    {
        /// <summary>
        /// The trailing space lets a caller append a word directly: "YOU ARE " + "X" gives "YOU ARE
        /// X".
        /// </summary>
        public static string self = "YOU ARE ";
        /// <summary>
        /// Spaces on both sides let text be joined on either side without extra spacing: "P" + " IS
        /// " + "X" gives "P IS X".
        /// </summary>
        public static string others = " IS ";
    }

    /// <summary>
    /// Each value is its field name in lowercase. Since comparison is case-sensitive, "Hat" would
    /// not equal hat's value "hat".
    /// </summary>
    public class CatalogItemTags
    {
        public static string equipment = "equipment";
        public static string color = "color";        
        public static string face = "face";
        public static string hat = "hat";
        public static string tail = "tail";
        public static string weapon = "weapon";
        public static string pack = "pack";     
    }

    /// <summary>
    /// Keys for stored settings. If a value's text is changed, anything already saved under the old
    /// text is no longer found under the new key.
    /// </summary>
    public class PlayerPrefsKeys
    {
        public static string colourChoice = "colourChoice";
        public static string weaponChoice = "weaponChoice";
        public static string hatChoice = "hatChoice";
        public static string faceChoice = "faceChoice";
        public static string tailChoice = "tailChoice";
        public static string podiumChoice = "podiumChoice";
        public static string packChoice = "packChoice";
        public static string hasResetElo = "hasResetElo";

        /// <summary>
        /// This value starts with a capital "E", unlike the other values in this class, which match
        /// their field names exactly.
        /// </summary>
        public static string equippedRune = "EquippedRune";
        public static string hasSwitchedEquipmentToPlayerPrefs = "hasSwitchedEquipmentToPlayerPrefs";
        public static string dailyStoreLastTimeAdsWatched = "dailyStoreLastTimeAdsWatched";
        public static string hapticFeedbackEnabled = "hapticFeedbackEnabled";
        public static string FxEnabled = "FxEnabled";
        public static string hasResetAbilities = "hasResetAbilities";
    }

    /// <summary>
    /// Names of tunable values. Each value is its field name with the first letter capitalised
    /// (minGameSearchTime becomes "MinGameSearchTime"), the reverse of the lowercase-first text
    /// used in DailyAnalyticsKey.
    /// </summary>
    public class VariablesKeys
    {
        public static string minGameSearchTime = "MinGameSearchTime";
        public static string startingElo = "StartingElo";
        public static string provisionalEloMultiplier = "ProvisionalEloMultiplier";
        public static string noOfProvisionalGames = "NoOfProvisionalGames";
        public static string unlock5v5Level = "Unlock5v5Level";
        public static string attackDamageMultiplier = "AttackDamageMultiplier";
        public static string firstTimeUnlockShown = "FirstTimeUnlockShown";
        public static string hoursAfterSeasonResetToHideLeaderboard = "HoursAfterSeasonResetToHideLeaderboard";
        public static string statPipHealthBoost = "StatPipHealthBoost";
        public static string statPipDamageBoost = "StatPipDamageBoost";
        public static string statPipSizeBoost = "StatPipSizeBoost";
        public static string statPipAttackRangeBoost = "StatPipAttackRangeBoost";
        public static string deathWallDamageMin = "DeathWallDamageMin";
        public static string deathWallDamageMax = "DeathWallDamageMax";
        public static string deathWallTickTime = "DeathWallTickTime";
        public static string blockAbilityDamageMultiplier = "BlockAbilityDamageMultiplier";
        public static string deathWallMoveSpeed = "DeathWallMoveSpeed";
        public static string deathWallMoveDistance = "DeathWallMoveDistance";
        public static string healthPipRespawnDuration = "HealthPipRespawnDuration";
        public static string battleRoyalePipHealthGain = "BattleRoyalePipHealthGain";
        public static string hapticFeedbackToggleFeedbackMs = "HapticFeedbackToggleFeedbackMs";
        public static string statPipCrateHealth = "StatPipCrateHealth";
        public static string deathWallMinSize = "DeathWallMinSize";
        public static string statPipCrateDamageRadius = "StatPipCrateDamageRadius";
        public static string statPipCratePipsDropped = "StatPipCratePipsDropped";
        public static string blockKnockbackSpeed = "BlockKnockbackSpeed";
        public static string blockKnockbackDuration = "BlockKnockbackDuration";
        public static string blockStunDuration = "BlockStunDuration";
        public static string blockBreakStunDuration = "BlockBreakStunDuration";
        public static string blockMaxTime = "BlockMaxTime";
        public static string blockRegen = "BlockRegen";
        public static string blockTimeLostOnUse = "BlockTimeLostOnUse";
        public static string blockResetTimeAfterBreak = "BlockResetTimeAfterBreak";
        public static string blockMinScale = "BlockMinScale";
        public static string blockMaxScale = "BlockMaxScale";
        public static string spikeDuration = "SpikeDuration";
        public static string spikeKnockbackSpeed = "SpikeKnockbackSpeed";
        public static string spikeKnockbackDuration = "SpikeKnockbackDuration";
        public static string slamRadiusBROverride = "SlamRadiusBROverride";
        public static string slamRadiusStatPipIncrease = "SlamRadiusStatPipIncrease";
        public static string spikeSizeBROverride = "SpikeSizeBROverride";
        public static string spikeSizeIncreasePerLevel = "SpikeSizeIncreasePerLevel";
        public static string blockStunRadiusStatPipIncrease = "BlockStunRadiusStatPipIncrease";
        public static string minTimeBetweenUsingPickups = "MinTimeBetweenUsingPickups";
        public static string botMinimumBlockAmount = "BotMinimumBlockAmount";
        public static string collectStatPipRadius = "CollectStatPipRadius";
        /// <summary>
        /// From here on, the field names already start with a capital, so they match their values
        /// character for character.
        /// </summary>
        public static string MinTimeBetweenUsingBlock = "MinTimeBetweenUsingBlock";
        public static string BlockDuration = "BlockDuration";
        public static string CameraEnemyPositionImpact = "CameraEnemyPositionImpact";
        public static string CameraOrthoSizePerLevel = "CameraOrthoSizePerLevel";
        public static string CameraInitialOrthoSize = "CameraInitialOrthoSize";
        public static string CameraEnemyRadius = "CameraEnemyRadius";
        public static string CameraLerpSpeed = "CameraLerpSpeed";
        public static string NPCLaunchFromPlayerDuration = "NPCLaunchFromPlayerDuration";
    }

    /// <summary>
    /// The single value is PascalCase although the field name is lowerCamelCase.
    /// </summary>
    public class UnsavedStatTypes
    {
        public static string isDeveloper = "IsDeveloper";
    }

    /// <summary>
    /// Compared as exact, case-sensitive text, so "grass" would not match grass's value "Grass".
    /// </summary>
    public class Tags
    {
        /// <summary>
        /// The value here, "DEBUG_DeathWall", is not the same text as DailyAnalyticsKey.deathWall
        /// ("deathWall"); the two fields share only their name.
        /// </summary>
        public static string deathWall = "DEBUG_DeathWall";
        public static string grass = "Grass";
    }

    /// <summary>
    /// The only byte fields in StaticStrings. The two codes differ so a receiver can tell the
    /// events apart, and any new entry needs a byte not already used here.
    /// </summary>
    public class PhotonEvents
    {
        public static byte getFixedSpawnPositionMasterClient = 0;
        public static byte respondToClientWithSpawnPosition = 1;
    }

    /// <summary>
    /// Shake names, each value being the field name with its first letter capitalised (novaHit
    /// becomes "NovaHit").
    /// </summary>
    public class CameraShakes
    {
        public static string bomb = "Bomb";
        public static string slam = "Slam";
        public static string fireball = "Fireball";
        public static string boost = "Boost";
        public static string spike = "Spike";
        public static string hook = "Hook";
        public static string counter = "Counter";
        public static string novaHit = "NovaHit";
        public static string getHit = "GetHit";
        public static string reach = "Reach";
        public static string novaMine = "NovaMine";
        public static string chestOpen = "ChestOpen";
        public static string pregameCenterPlayer = "PregameCenterPlayer";
        public static string pregameSidePlayers = "PregameSidePlayers";
        public static string pregameOuterPlayers = "PregameOuterPlayers";
        public static string crateHit = "CrateHit";
        public static string crateDestroy = "CrateDestroy";
        public static string attack4 = "Attack4";
    }

    /// <summary>
    /// Holds one name, following the same capitalise-the-first-letter pattern: rpcSetBlockState
    /// becomes "RpcSetBlockState".
    /// </summary>
    public class Rpcs
    {
        public static string rpcSetBlockState = "RpcSetBlockState";
    }
}
