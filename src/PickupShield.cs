using UnityEngine;

/// <summary>
/// Responsible for shield pickup data
/// </summary>
public class PickupShield : Pickup
{
    public override Types pickupType { get { return Types.Shield; } }
    #region MonoBehaviour

    #endregion
}
