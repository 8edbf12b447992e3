/// <summary>
/// The requirement of an achievement; the AchievementStats sheet names it, ignoring case.
/// </summary>
public enum AchievementType
{
    COMPLETE_GAME_WITH_ABILITY,
    WIN_GAME_WITH_ABILITIES,
    COMPLETE_GAMES,
    WIN_2V2_GAMES,
    WIN_5V5_GAMES,
    WIN_STANDARD_GAMES,
    GET_KILLS_AND_NOT_DEATHS,
    PROFILE_LEVEL,
    HIT_PLAYER_WITH_ABILITY,
    PURCHASE_SKINS,
    COLLECT_XP_FROM_PIPS,
    REACH_LEVEL_IN_TIME,
}
