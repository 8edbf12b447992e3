/*
 * On Start, instantiates the Resources asset named like the prefab at the parent's position and
 * rotation, without parenting it.
 */
using UnityEngine;

public class NetworkSpawnObjectOnCreate : MonoBehaviour
{
    #region Fields (2) 

    public GameObject prefab;

    public Transform parent;

    #endregion Fields 

    #region Methods (1) 

    // Private Methods (1) 

    private void Start()
    {
        Instantiate(Resources.Load(prefab.name), parent.position, parent.rotation);
    }

    #endregion Methods 
}
