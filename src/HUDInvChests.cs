/*
 * Maps the serialized chestType to a chest currency, so the shared currency label shows that chest
 * count. A chest type with no case throws as soon as the label first reads its currency.
 */
using UnityEngine;

public class HUDInvChests : HUDInvCurrency
{
    public ChestTypes chestType;

    protected override CurrencyTypes currencyType
    {
        get
        {
            switch (chestType)
            {
                case ChestTypes.Common:
                    return CurrencyTypes.CommonChests;

                case ChestTypes.Rare:
                    return CurrencyTypes.RareChests;

                case ChestTypes.Epic:
                    return CurrencyTypes.EpicChests;

                case ChestTypes.Legendary:
                    return CurrencyTypes.LegendaryChests;

                default:
                    throw new UnityException("Unhandled chest type!");
            }
        }
    }
}
