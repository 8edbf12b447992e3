/// <summary>
/// The rarity sheets read row value + 1, and PackItemStats holds these numbers as text, so the
/// values must stay as they are. An unknown class keeps the default, Common.
/// </summary>
public enum ItemRarities
{
    Common = 0,
    Rare = 1,
    Legendary = 2,
    Mythic = 3,
    Special = 4,
}
