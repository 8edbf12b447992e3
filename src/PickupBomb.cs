/*
 * Bomb pickup that, after the base setup, reads its damage amount from the bomb entry of the
 * pickup stats and converts it to an int.
 */
using UnityEngine;

/// <summary>
/// Responsible for bomb pickup data
/// </summary>
public class PickupBomb : Pickup
{
    internal int damageAmount;

    public override Types pickupType { get { return Types.Bomb; } }
    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();
        PickupStats.PickupInfo info = dalratra.Singleton<PickupStats>.Instance.allPickupStats[pickupType];       
        damageAmount = (int)info.amount;
    }
    #endregion
}
