/*
 * Holds rune colours, a name and two materials each, in one serialized list.
 */
using System;
using Malee;

[Serializable]
public class RuneColourList : ReorderableArray<RuneColour>
{
}
