/*
 * Shows the gem balance by binding the shared currency label to CurrencyTypes.Gems.
 */
using UnityEngine;

public class HUDInvGems : HUDInvCurrency
{
    protected override CurrencyTypes currencyType
    {
        get { return CurrencyTypes.Gems; }
    }
}
