/*
 * Slides a wall in a fixed direction at a configured speed once a match starts, and stops after a
 * configured distance. Each instance is in a shared static list while it is alive. Start times
 * past the threshold are shifted, and the clock in Update is shifted to match, to handle wrap.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathWall : MonoBehaviour
{
    #region Fields (9) 

    [SerializeField]
    private Vector3 moveDirection;

    private Vector3 initialPosition;

    private float moveSpeed;

    private float distanceToMove;

    private float? startTime;

    private bool timeWrapsAround;
    private const float TIME_TO_REMOVE_IF_WRAPS_AROUND = 2000000;
    private void Awake()
    {
        this.initialPosition = transform.position;
        // Only the direction is used; the speed comes from configuration.
        this.moveDirection.Normalize();
        this.moveSpeed = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.deathWallMoveSpeed);
        this.distanceToMove = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.deathWallMoveDistance);

        instances.Add(this);
    }

    private void OnDestroy()
    {
        instances.Remove(this);
    }

    public static List<DeathWall> instances = new List<DeathWall>();

    public void OnGameStarted(float a_photonStartTime)
    {
        this.startTime = a_photonStartTime;

        //photon wraps around every 4294967.295 seconds, so our time will roll over 
        if (startTime > TIME_TO_REMOVE_IF_WRAPS_AROUND)
        {
            startTime -= TIME_TO_REMOVE_IF_WRAPS_AROUND;
            timeWrapsAround = true;
        }
    }

    private void Update()
    {
        if (!startTime.HasValue)
        {
            return;
        }

        double currentTime = Time.realtimeSinceStartup;
        if (timeWrapsAround)
        {
            currentTime -= TIME_TO_REMOVE_IF_WRAPS_AROUND;

            if (currentTime < 0)
            {
                currentTime = 4294967.295 + currentTime;
            }
        }

        float distanceMoved = this.moveSpeed * ((float)currentTime - startTime.Value);

        // Clamp to the configured distance and disable Update: speed 2 for 3 seconds gives 6,
        // which is cut to 5 if the distance is 5.
        if (distanceMoved > this.distanceToMove)
        {
            distanceMoved = this.distanceToMove;
            base.enabled = false;
        }

        // The position is recomputed from the start point each frame, so errors do not add up
        // across frames.
        this.transform.position = this.initialPosition + this.moveDirection * distanceMoved;
    }
    #endregion Methods 
}
