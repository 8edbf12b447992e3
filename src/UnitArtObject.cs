using UnityEngine;

/// <summary>
/// Root of a character model: its animator and the bones that equipment is attached to.
/// </summary>
public class UnitArtObject : MonoBehaviour
{
    public Animator playerAnimator;
    public Transform weaponLocator;
    public Transform leftHandLocator;
    public Transform hatLocator;
    public Transform faceLocator;
    public Transform tailLocator;
}
