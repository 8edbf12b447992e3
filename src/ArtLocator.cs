using UnityEngine;

/// <summary>
/// Attach point of an equipment slot: the item prefab is spawned under it.
/// </summary>
public class ArtLocator : MonoBehaviour
{
    public Transform EquipItem(GameObject a_prefab)
    {
        return Instantiate(a_prefab, transform, false).transform;
    }
}
