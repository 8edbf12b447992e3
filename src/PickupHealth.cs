/*
 * Health pickup whose type is set in the Inspector; that type selects the stats entry, and Awake
 * reads the healing amount from it and converts it to an int.
 */
using UnityEngine;

/// <summary>
/// Responsible for health pickup data
/// </summary>
public class PickupHealth : Pickup
{
    [SerializeField]
    private Types healthType;

    internal int healthAmount;

    public override Types pickupType { get { return healthType; } }

    #region MonoBehaviour
    protected override void Awake()
    {
        base.Awake();

        PickupStats.PickupInfo info = dalratra.Singleton<PickupStats>.Instance.allPickupStats[pickupType];
        healthAmount = (int)info.amount;
    }
    #endregion
}
