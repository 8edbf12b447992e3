/*
 * Shows the coin balance by binding the shared currency label to CurrencyTypes.Coins.
 */
using UnityEngine;

public class HUDInvCoins : HUDInvCurrency
{
    protected override CurrencyTypes currencyType
    {
        get { return CurrencyTypes.Coins; }
    }
}
