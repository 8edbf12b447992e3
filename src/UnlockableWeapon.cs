using System;
using UnityEngine;

/// <summary>
/// The left hand prefab is optional.
/// </summary>
[Serializable]
public class UnlockableWeapon : UnlockableBase
{
    public GameObject weaponPrefab;
    public GameObject leftHandPrefab;
}
