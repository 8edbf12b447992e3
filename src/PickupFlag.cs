using UnityEngine;

/// <summary>
/// Responsible for flag pickup data
/// </summary>
public class PickupFlag : Pickup
{
    public override Types pickupType { get { return Types.Flag; } }
	#region MonoBehaviour
	#endregion

	#region RPCs
	#endregion
}
