/*
 * Destroys a game object after a delay by running a WaitForSeconds coroutine on the shared
 * instance. The network and local entry points run identical coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedDestroyManager : MonoBehaviour
{
    public static DelayedDestroyManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The coroutine belongs to this manager, so disabling or destroying the manager stops every
    /// destroy still pending. The delay is in scaled game time.
    /// </summary>
    public void NetworkDestroyAfterDelay(GameObject a_object, float a_delay)
    {
        StartCoroutine(NetworkDestroyAfterDelayCoroutine(a_object, a_delay));
    }

    IEnumerator NetworkDestroyAfterDelayCoroutine(GameObject a_object, float a_delay)
    {
        yield return new WaitForSeconds(a_delay);
        Destroy(a_object);
    }

    public void LocalDestroyAfterDelay(GameObject a_object, float a_delay)
    {
        StartCoroutine(LocalDestroyAfterDelayCoroutine(a_object, a_delay));
    }

    IEnumerator LocalDestroyAfterDelayCoroutine(GameObject a_object, float a_delay)
    {
        yield return new WaitForSeconds(a_delay);
        Destroy(a_object);
    }
}
