/*
 * Spawns one prefab instance per component, at Awake or after delay seconds. It is made either as
 * a child of parent or, with networkSpawn, loaded from Resources by the prefab's name at parent's
 * position and rotation without parenting.
 */
using System.Collections;
using UnityEngine;

public class SpawnObjectOnCreate : MonoBehaviour
{
    #region Fields (4) 

    public float delay = -1;

    public GameObject prefab;

    public Transform parent;

    internal GameObject spawnedObject;

    public bool useParentLayer;

    public bool networkSpawn;

    public bool trailSpawn;

    #endregion Fields 

    #region Methods (5) 

    // Private Methods (5) 

    private void Awake()
    {
        if (delay <= 0)
            Spawn();
        else
            StartCoroutine(DelayedSpawn());
    }

    private IEnumerator DelayedSpawn()
    {
        yield return new WaitForSeconds(delay);
        Spawn();
    }

    /// <summary>
    /// Lets callers get the instance before a delayed spawn fires; the delayed Spawn then does
    /// nothing.
    /// </summary>
    public GameObject GetSpawnedObjectOrSpawnIfNotYetSpawned()
    {
        if (spawnedObject)
            return spawnedObject;

        return Spawn();
    }

    private GameObject Spawn()
    {
        // Spawning happens at most once; later calls return null, not the existing object.
        if (spawnedObject != null)
        {
            return null;
        }

        if (networkSpawn)
        {
            spawnedObject = (GameObject)Instantiate(Resources.Load(prefab.name), parent.position, parent.rotation);
        }
        else
        {
            spawnedObject = Instantiate(prefab, parent);
        }

        if (useParentLayer && spawnedObject != null)
        {
            // useParentLayer copies the parent's layer onto the spawned hierarchy.
            Helpers.SetLayerRecursively(spawnedObject, parent.gameObject.layer, true);
        }

        return spawnedObject;
    }

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position, 0.5f);
        }
    }

    #endregion Methods 
}
