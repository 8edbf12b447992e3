using System;
using UnityEngine;

/// <summary>
/// A rank icon prefab and the kind of icon it is.
/// </summary>
[Serializable]
public class LevelIconWithIconType
{
    public LevelIconTypes iconType;
    public GameObject icon;
}
