/// <summary>
/// Saved as integer keys of the inventory, so the values must stay as they are. GemType, GemsP1 and
/// GemsP2 are other names for the gem balance, and CoinType for the coin balance.
/// </summary>
public enum CurrencyTypes
{
    Coins = 0,
    Gems = 1,
    PowerBlobs = 2,
    CommonChests = 3,
    RareChests = 4,
    EpicChests = 5,
    LegendaryChests = 6,

    CoinType = Coins,
    GemType = Gems,
    GemsP1 = Gems,
    GemsP2 = Gems,
}
