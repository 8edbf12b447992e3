/*
 * A serialisable list of GameObjects, shown as a reorderable array in the Inspector.
 */
using System;
using UnityEngine;
using Malee;

[Serializable]
public class GameObjectList : ReorderableArray<GameObject>
{
}
