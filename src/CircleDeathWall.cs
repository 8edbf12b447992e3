/*
 * Shrinks a circular hazard around the world origin once a match starts, and answers whether a
 * sphere reaches outside it. After OnGameStarted, Update shrinks the radius and scales this
 * transform on X and Z. It copies that scale onto extra transforms and lerps texture tiling with
 * the wall's size. It disables itself at the minimum radius. IsObjectInDeathWall reads the radius
 * Update last wrote, and the latest-awakened instance is published in the static field.
 */
using UnityEngine;

public class CircleDeathWall : MonoBehaviour
{
    #region Fields (12) 

    [SerializeField]
    private float deathWallMeshRadius;

    [SerializeField]
    private Transform[] otherTransformsToScale;

    [SerializeField]
    private Renderer[] uvsToAdjust;

    [SerializeField]
    private string[] uvTexturesToAdjust;

    [SerializeField]
    private Vector2 maxSizeUVTiling;

    [SerializeField]
    private Vector2 minSizeUVTiling;

    private float moveSpeed;

    private float minRadius;

    private float initialRadius;

    private float yScale;

    private float? startTime = default(float?);

    private bool timeWrapsAround;

    private Transform transform;
    private const float TIME_TO_REMOVE_IF_WRAPS_AROUND = 2000000;

    #endregion Fields 

    #region Methods (4) 

    // Private Methods (2) 

    private void Awake()
    {
        transform = this.gameObject.transform;
        // Radius in world units at full size: a local X scale of 2 on a mesh of radius 5 gives 10.
        this.initialRadius = transform.localScale.x * deathWallMeshRadius;
        this.moveSpeed = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.deathWallMoveSpeed);
        this.minRadius = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.deathWallMinSize);
        this.yScale = transform.localScale.y;

        instance = this;
    }

    public void OnGameStarted(float a_photonStartTime)
    {
        startTime = a_photonStartTime;

        //photon wraps around every 4294967.295 seconds, so our time will roll over 
        if (startTime > TIME_TO_REMOVE_IF_WRAPS_AROUND)
        {
            // In Update the clock is shifted down by the same amount, so the elapsed time stays
            // unchanged.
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

            // A shifted clock below zero is moved up by the wrap period so it stays comparable to
            // the shifted start.
            if (currentTime < 0)
            {
                currentTime = 4294967.295 + currentTime;
            }
        }

        // Linear shrink: speed 0.5 with 6 seconds elapsed removes 3 units.
        float distanceMoved = this.moveSpeed * ((float)currentTime - startTime.Value);

        // Clamp at the minimum radius and stop Update, leaving the wall at its final size.
        if (this.initialRadius - distanceMoved < this.minRadius)
        {
            distanceMoved = this.initialRadius - this.minRadius;
            base.enabled = false;
        }

        lastRadius = this.initialRadius - distanceMoved;
        // Mesh scale for the radius: radius 7 on a mesh of radius 5 gives 1.4 on X and Z, while Y
        // keeps its original scale.
        float xzMultiplier = lastRadius / deathWallMeshRadius;
        var localScaleVec = new Vector3(xzMultiplier, yScale, xzMultiplier);

        transform.localScale = localScaleVec;

        foreach (var t in otherTransformsToScale)
        {
            // Extra transforms take the X and Z factor on their local X and Y and keep their own
            // Z.
            t.localScale = new Vector3(localScaleVec.x, localScaleVec.z, t.localScale.z);
        }

        // 0 at the minimum radius, 1 at full size: radius 7 between 4 and 10 gives 0.5, halfway
        // between min and max tiling.
        deathWallNormalizedSize = (lastRadius - minRadius) / (initialRadius - minRadius);
        var tilingAmount = Vector2.Lerp(minSizeUVTiling, maxSizeUVTiling, deathWallNormalizedSize);

        for (int i = 0; i < uvsToAdjust.Length; i++)
        {
            for (int k = 0; k < uvTexturesToAdjust.Length; k++)
            {
                uvsToAdjust[i].material.SetTextureScale(uvTexturesToAdjust[k], tilingAmount);
            }
        }
    }

    // Public Methods (2) 

    private float lastRadius = float.PositiveInfinity;

    public bool IsObjectInDeathWall(Vector3 a_object, float a_objectRadius)
    {
        // Inside the hazard when distance from the world origin, Y included, plus the object's
        // radius exceeds the current radius; before the first Update the radius is infinite, so
        // this returns false.
        return a_object.magnitude + a_objectRadius > lastRadius;
    }

    #endregion Methods 

    #region Singelton

    public static CircleDeathWall instance;
    internal float deathWallNormalizedSize = 1.0f;

    #endregion Singelton
}
