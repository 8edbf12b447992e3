/// <summary>
/// What a chest reward card shows. An id without a known prefix is Equipment.
/// </summary>
public enum ChestItemTypes
{
    Equipment = 0,
    Rune = 1,
    PowerGel = 2,
    Gems = 3,
    Coins = 4,
}
