/*
 * Places pickup spawners in a level. On Awake, each locator adds itself to a shared static list,
 * created on first use, and spawns a PickupSpawner at its own position and rotation, passing its
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Responsible for spawning the pickup spawner when the stage is loaded
/// </summary>
public class PickupLocator : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabToSpawn;

    public byte id;
    public static List<PickupLocator> instances = null;

    private void Awake()
    {
        if (instances == null)
        {
            instances = new List<PickupLocator>();
        }

        instances.Add(this);
        // The prefab is loaded again by its name, so a resource with that name has to exist.
        Object.Instantiate(Resources.Load<PickupSpawner>(prefabToSpawn.name), transform.position, transform.rotation).InitWithID(id);
    }

    private void OnDestroy()
    {
        if (instances.Contains(this))
        {
            instances.Remove(this);
        }
    }
}
