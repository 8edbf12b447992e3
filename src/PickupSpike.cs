/*
 * Pickup subclass whose only behaviour is reporting its type as Spike.
 */
using UnityEngine;

public class PickupSpike : Pickup
{
    public override Types pickupType
    {
        get
        {
            return Types.Spike;
        }
    }
}
