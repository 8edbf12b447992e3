/// <summary>
/// The chest carousel and the sheets use the numbers: Common to Legendary are 0 to 3 in order, and
/// Free (the ouHuang chest) is 4.
/// </summary>
public enum ChestTypes
{
    Common = 0,
    Rare = 1,
    Epic = 2,
    Legendary = 3,
    Free = 4,
}
