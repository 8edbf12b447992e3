/*
 * Holds unlockable weapons in one serialized, reorderable list.
 */
using System;
using Malee;

[Serializable]
public class UnlockableWeaponList : ReorderableArray<UnlockableWeapon>
{
}
