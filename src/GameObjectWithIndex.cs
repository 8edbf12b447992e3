using System;
using UnityEngine;

/// <summary>
/// A display object and the count it stands for.
/// </summary>
[Serializable]
public class GameObjectWithIndex
{
    public GameObject gameObject;
    public int index;
}
