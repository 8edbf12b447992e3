/*
 * When Randomize is called, keeps the assigned transform's X and Y Euler angles and sets Z to a
 * random angle from 0 to 360.
 */
using System;
using UnityEngine;

public class GiveRandomZRotation : MonoBehaviour
{
    #region Fields (1) 

    [SerializeField]
    private Transform transform;

    #endregion Fields 

    #region Methods (1) 

    // Public Methods (1) 

    public void Randomize()
    {
        Vector3 euler = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Euler(euler.x, euler.y, UnityEngine.Random.Range(0f, 360f));
    }

    #endregion Methods 
}
