using UnityEngine;

/// <summary>
/// Responsible for magic bomb pickup data
/// </summary>
public class PickupMagicBomb : Pickup
{
    public override Types pickupType { get { return Types.MagicBomb; } }
    #region MonoBehaviour

    #endregion
}
