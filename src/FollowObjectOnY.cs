/*
 * Keeps the X and Z captured at Awake and copies the target's world Y each frame, so the object
 * only follows its target vertically.
 */
using UnityEngine;

public class FollowObjectOnY : MonoBehaviour
{
    #region Properties (1) 

    public Transform target;

    #endregion Properties 

    #region Fields (1) 

    private Vector3 startPosition;

    #endregion Fields 

    #region Methods (2) 

    // Private Methods (2) 

    private void Awake()
    {
        startPosition = this.transform.position;
    }

    private void Update()
    {
        transform.position = new Vector3(startPosition.x, target.position.y, startPosition.z);
    }

    #endregion Methods 
}
