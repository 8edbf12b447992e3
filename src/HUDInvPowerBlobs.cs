/*
 * Shows the power blob balance by binding the shared currency label to CurrencyTypes.PowerBlobs.
 */
using UnityEngine;

public class HUDInvPowerBlobs : HUDInvCurrency
{
    protected override CurrencyTypes currencyType
    {
        get { return CurrencyTypes.PowerBlobs; }
    }
}
