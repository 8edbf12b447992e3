/*
 * Holds unlockable colours in one serialized, reorderable list.
 */
using System;
using Malee;

[Serializable]
public class UnlockableColourList : ReorderableArray<UnlockableColour>
{
}
