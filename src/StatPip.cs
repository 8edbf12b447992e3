/*
 * A collectible pip that registers on the level grid and can be launched along a bounce to a
 * point. During the flight it cannot be absorbed, and on landing it updates its grid position.
 * Collection hides the pip, plays a detached particle effect and credits the collecting
 * controller, waiting for that controller if it is not yet found. The object is then destroyed
 * five seconds later.
 */
using System.Collections;
using UnityEngine;

public class StatPip : MonoBehaviour, LevelManager.IGridItem
{
    [Header("Stat pip Launch from player settings")]
    [SerializeField] GameObject onHitGroundPFX = null;
    [SerializeField] GameObject collectedPFX = null;

    [SerializeField] float minAnimIdleSpeed = 0;
    [SerializeField] float maxAnimIdleSpeed = 0;

    [SerializeField] AnimationCurve bounceCurve = null;

    public SpawnObjectOnCreate artSpawner;

    LevelManager.GridCoords _gridCoords = new LevelManager.GridCoords();
    public LevelManager.GridCoords gridCoords => _gridCoords;

    public Vector3 position => transform.position;

    /// <summary>
    /// False during a launch, so a pip collected in flight is hidden without particles or credit.
    /// </summary>
    internal bool canBeAbsorbed = true;

    internal bool isCollected;

    void Start()
    {
        LevelManager.UpdatePos(LevelManager.GridEntities.STAT_PIP, this);
        collectedPFX.SetActive(false);
    }

    /// <summary>
    /// The collected effect is detached during collection, so it is destroyed here explicitly.
    /// </summary>
    void OnDestroy()
    {
        Destroy(collectedPFX);
        LevelManager.RemoveEntity(LevelManager.GridEntities.STAT_PIP, this);
    }

    public void CollectOnMasterClient(int a_collectorId)
    {
        RpcCollectOnMasterClient(a_collectorId);
    }

    /// <summary>
    /// The flag makes repeated calls credit the collector once. Each call still schedules the
    /// five-second destroy.
    /// </summary>
    private void RpcCollectOnMasterClient(int a_collectorId)
    {
        if (!isCollected)
        {
            isCollected = true;
            RpcOnCollected(a_collectorId);
        }

        Destroy(gameObject, 5f);
    }

    /// <summary>
    /// The object is deactivated before anything else runs, so the delayed credit cannot run as its
    /// own coroutine.
    /// </summary>
    private void RpcOnCollected(int a_collectorId)
    {
        gameObject.SetActive(false);
        isCollected = true;

        if (canBeAbsorbed)
        {
            SpawnDeathParticles();

            Controller collectedController = Controller.GetControllerFromIndex(a_collectorId);
            if (collectedController && collectedController.controlledPlayer)
            {
                collectedController.OnCollectedStatPip();
            }
            else
            {
                // Runs on CoroutineManager because coroutines do not run on the deactivated pip,
                // which is destroyed five seconds later.
                CoroutineManager.instance.StartCoroutine(OnCollectedDelayed(a_collectorId));
            }
        }
    }

    /// <summary>
    /// Polls once per wait until a controller with this index exists. It does not check whether
    /// that controller has a player.
    /// </summary>
    private IEnumerator OnCollectedDelayed(int a_collectorId)
    {
        Controller collectedController;
        do
        {
            yield return CoroutineManager.oneSecondWait;
            collectedController = Controller.GetControllerFromIndex(a_collectorId);
        } while (collectedController == null);
        
        collectedController.OnCollectedStatPip();
    }

    public void LaunchFromPlayer(float a_radius)
    {
        canBeAbsorbed = false;

        Vector3 endPoint;
        Vector2 randomPosition = UnityEngine.Random.insideUnitCircle;
        // Picks a random point on the XZ plane within a_radius. Example: radius 2 and circle
        // sample (0.5, -0.5) give an offset of (1, 0, -1).
        endPoint = transform.position + (new Vector3(randomPosition.x, 0, randomPosition.y) * a_radius);

        RpcLaunchFromPlayerCoroutine(endPoint.x, endPoint.y, endPoint.z);
    }

    public void LaunchFromPlayerInDirection(float a_radius, Vector2 a_direction)
    {
        canBeAbsorbed = false;

        Vector3 endPoint;
        endPoint = transform.position + (new Vector3(a_direction.x, 0, a_direction.y) * a_radius);

        RpcLaunchFromPlayerCoroutine(endPoint.x, endPoint.y, endPoint.z);
    }

    private void RpcLaunchFromPlayerCoroutine(float a_endPointX, float a_endPointY, float a_endPointZ)
    {
        StartCoroutine(LaunchFromPlayerCoroutine(new Vector3(a_endPointX, a_endPointY, a_endPointZ)));
    }

    /// <summary>
    /// The flight duration comes from DefaultVariables. Progress i/duration drives both the XZ lerp
    /// and the bounce curve.
    /// </summary>
    private IEnumerator LaunchFromPlayerCoroutine(Vector3 a_endPoint)
    {
        float launchDuration = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.NPCLaunchFromPlayerDuration);
        Vector3 startPos = transform.position;
        for (float i = 0; i < launchDuration; i += Time.deltaTime)
        {
            Vector3 currentPos = Vector3.Lerp(startPos, a_endPoint, i / launchDuration);
            float bounceInterp = bounceCurve.Evaluate(i / launchDuration);
            // Height comes straight from the bounce curve value, not from the start or end height.
            transform.position = new Vector3(currentPos.x, bounceInterp, currentPos.z);
            yield return null;
        }
        // Snapping to the end point covers the last partial frame before landing handling.
        transform.position = a_endPoint;
        RpcSpawnOnHitGroundPFX();
        canBeAbsorbed = true;
    }

    /// <summary>
    /// Updating the grid position after landing lets grid lookups find the pip where it now rests.
    /// </summary>
    private void RpcSpawnOnHitGroundPFX()
    {
        LevelManager.UpdatePos(LevelManager.GridEntities.STAT_PIP, this);

        if (onHitGroundPFX)
        {
            // Switching off then on restarts the effect even if it is still active from an earlier
            // landing.
            onHitGroundPFX.SetActive(false);
            onHitGroundPFX.SetActive(true);
        }
    }

    /// <summary>
    /// Detaching keeps the effect visible after the pip itself has been deactivated.
    /// </summary>
    private void SpawnDeathParticles()
    {
        collectedPFX.transform.parent = null;
        collectedPFX.SetActive(false);
        collectedPFX.SetActive(true);
    }
        
}
