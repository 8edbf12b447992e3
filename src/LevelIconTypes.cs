/// <summary>
/// Which rank icon prefab to show: the usual one or the one of the season end popup.
/// </summary>
public enum LevelIconTypes
{
    REGULAR = 0,
    SEASON_END = 1,
}
