/*
 * Holds unlockable prefabs in one serialized, reorderable list.
 */
using System;
using Malee;

[Serializable]
public class UnlockablePrefabList : ReorderableArray<UnlockablePrefab>
{
}
