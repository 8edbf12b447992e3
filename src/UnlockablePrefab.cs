/*
 * Pairs an unlockable id with a single prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class UnlockablePrefab : UnlockableBase
{
    public GameObject prefab;
}
