using UnityEngine;

/// <summary>
/// Points at another object, so code holding this one's prefab can reach a child part directly.
/// </summary>
public class GameObjectReference : MonoBehaviour
{
	public GameObject reference;
}
