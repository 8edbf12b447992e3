/*
 * Moves the object each frame along a normalized direction at a fixed speed. The step is scaled by
 * frame time, so speed in units per second does not depend on frame rate. It also adds up the time
 * spent moving.
 */
using System;
using UnityEngine;

public class MoveOverTime : MonoBehaviour
{
    #region Fields (3) 

    [SerializeField]
    private Vector3 moveDirection = default(Vector3);

    [SerializeField]
    private float moveSpeed;

    private float timeMoving;

    #endregion Fields 

    #region Methods (2) 

    // Private Methods (2) 

    private void Awake()
    {
        moveDirection.Normalize();
    }

    private void Update()
    {
        this.transform.position += moveDirection * moveSpeed * Time.deltaTime;
        this.timeMoving += Time.deltaTime;
    }

    #endregion Methods 
}
