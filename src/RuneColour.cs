using System;
using UnityEngine;

/// <summary>
/// The name is the RuneColour column of RuneStats and the key of GlobalSettings.sortedRuneColours.
/// </summary>
[Serializable]
public class RuneColour
{
    public string name;
    public Material mainColour;
    public Material symbolColour;
}
