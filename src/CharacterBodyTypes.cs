/// <summary>
/// NUMBER_OF_TYPES is 4: the rune slots are copied per type, and it is stored as the finished
/// tutorial state.
/// </summary>
public enum CharacterBodyTypes
{
    TYPE_1 = 0,
    TYPE_2 = 1,
    TYPE_3 = 2,
    TYPE_4 = 3,

    NUMBER_OF_TYPES
}
