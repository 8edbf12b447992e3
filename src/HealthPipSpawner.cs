/*
 * Respawns a pip at this spot whenever it has none, after a shared delay. Spawners are registered
 * by id in a static dictionary, and the id is passed to NPCSpawner as spawn data.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealthPipSpawner : MonoBehaviour
{
    #region Fields (5) 

    private static float spawnDuration = 0f;
    internal NPC spawnedPip;

    public static Dictionary<int, HealthPipSpawner> instances = new Dictionary<int, HealthPipSpawner>();
    private float? pipCollectedTime = default(float?);
    public int id;

    #endregion Fields 

    #region Methods (3) 

    // Private Methods (3) 

    void Awake()
    {
        // The delay is static and read from configuration once; zero means it has not been loaded
        // yet.
        if (spawnDuration == 0f)
        {
            spawnDuration = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.healthPipRespawnDuration);
        }

        // Dictionary.Add throws if two spawners share an id.
        instances.Add(id, this);
        // Setting the timer further back than the delay makes the first pip spawn on the first
        // Update.
        pipCollectedTime = Time.time - spawnDuration - 1;
    }

    void OnDestroy()
    {
        instances.Remove(id);
    }

    private void Update()
    {
        if (!spawnedPip)
        {
            if (!pipCollectedTime.HasValue)
            {
                pipCollectedTime = Time.time;
            }
            // The timer starts when the pip is found missing and is cleared after each spawn.
            if (Time.time > (pipCollectedTime + spawnDuration))
            {
                NPCSpawner.instance.SpawnAtPosition(this.transform.position, new System.Object[] { id });
                pipCollectedTime = default(float?);
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(transform.position, 0.1f);
        }
    }

    #endregion Methods 
}
