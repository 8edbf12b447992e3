/*
 * Resets the world rotation to identity every frame, cancelling any rotation inherited from
 * parents.
 */
using UnityEngine;

public class ZeroRotation : MonoBehaviour
{
    #region Methods (1) 

    // Private Methods (1) 

    private void Update()
    {
        transform.rotation = Quaternion.identity;
    }

    #endregion Methods 
}
