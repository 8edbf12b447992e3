/// <summary>
/// What earns a medal in a match; the MedalTypesStats sheet names it, ignoring case.
/// </summary>
public enum MedalTypes
{
    FirstBlood,
    Kills,
    KillStreak,
    KillMultipleWithBomb,
    Hook,
    Heal,
}
