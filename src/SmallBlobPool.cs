/*
 * Pools NPC blob objects under one parent. InitSmallBlob creates the parent once, inactive, and a
 * coroutine fills the pool after a delay. GetObject hands out pooled or new blobs with their NPC
 * component enabled, and Recycle disables them and parks them at defaultPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallBlobPool : MonoBehaviour
{

    public Vector3 defaultPosition = new Vector3(-40, 0, 0);
    Queue<GameObject> pool;
    GameObject prefab;
    Transform prefabParent;
    int smallBlobCount = -1;

    public GameObject smallBlobParent;
    public static SmallBlobPool instance;

    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Only the first call with no parent does anything; later calls keep the existing parent and
    /// pool.
    /// </summary>
    public void InitSmallBlob(int count = 100)
    {
        if (smallBlobParent == null)
        {
            smallBlobParent = new GameObject("SmallBlobParent");
            smallBlobParent.AddComponent<SmallBlobParent>();
            smallBlobParent.SetActive(false);
            StartCoroutine(Smallblob(smallBlobParent, count));
        }
    }
    /// <summary>
    /// NPCSpawner.instance must exist by the time CoroutineManager.oneSecondWait completes.
    /// </summary>
    IEnumerator Smallblob(GameObject parent, int count = 100)
    {
        yield return CoroutineManager.oneSecondWait;
        CreateSmallBlobl(NPCSpawner.instance.npcPrefab, parent.transform, count);
    }
    void CreateSmallBlobl(GameObject obj, Transform parent, int count = 100)
    {
        // The pool is rebuilt when none exists, when its size differs from count, or when the
        // prefab changed. Names restart from "SmallBlob-1".
        if (pool == null || pool.Count != count || prefab != obj)
        {
            smallBlobCount = 1;
            pool = new Queue<GameObject>();
            prefab = obj;
            prefabParent = parent;
            GameObject currentObj = null;
            for (int i = 0; i < count; i++)
            {
                currentObj = Instantiate(prefab, prefabParent);
                currentObj.name = "SmallBlob-" + smallBlobCount;
                smallBlobCount++;
                currentObj.transform.position = defaultPosition;
                pool.Enqueue(currentObj);
            }
        }
    }

    /// <summary>
    /// Blobs taken from the pool move from defaultPosition to the origin. An empty pool
    /// instantiates a new blob, which needs the prefab from an earlier pool build.
    /// </summary>
    public GameObject GetObject()
    {
        GameObject obj = null;
        if (pool.Count > 0)
        {
            // Take blob out of pool
            obj = pool.Dequeue();
            obj.transform.position = Vector3.zero;
            obj.GetComponent<NPC>().enabled = true;
        }

        else
        {
            obj = Instantiate(prefab, prefabParent);
            obj.name = "SmallBlob-" + smallBlobCount;
            smallBlobCount++;
            obj.transform.position = Vector3.zero;
            obj.GetComponent<NPC>().enabled = true;
        }

        return obj;
    }

    /// <summary>
    /// Before any pool exists, objects are destroyed instead of being kept.
    /// </summary>
    public void Recycle(GameObject obj)
    {
        if (pool != null)
        {
            if (obj != null)
            {
                obj.GetComponent<NPC>().enabled = false;
                obj.transform.position = defaultPosition;
                pool.Enqueue(obj);
            }
        }
        else
            Destroy(obj);
    }

    /// <summary>
    /// References to pooled blobs are dropped without destroying them, and later GetObject calls
    /// instantiate new blobs.
    /// </summary>
    public void ClearAll()
    {
        pool = new Queue<GameObject>();
    }
}
