/*
 * Collectible pip that sits on the level grid and credits whoever collects it. Collection hides
 * the pip, plays its collected effect and gives stat-pip credit to the collector's controller,
 * either at once or when that controller exists. The object is destroyed five seconds later.
 * Launching sends the pip on an arc to a ground point. It cannot be absorbed in flight and is
 * destroyed if it lands off the navmesh.
 */
using GameObject = UnityEngine.GameObject;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using Color = UnityEngine.Color;
using Mathf = UnityEngine.Mathf;
using Vector3 = UnityEngine.Vector3;
using Color32 = UnityEngine.Color32;
using Time = UnityEngine.Time;
using System.Collections.Generic;
using UnityEngine;
using System;
using dalratra;
using System.Collections;

public class NpcPip : Killable, LevelManager.IGridItem
{
    #region Fields (9) 

    [HeaderAttribute("Npc pip Launch from player settings")]
    [SerializeField]
    private GameObject onHitGroundPFX;

    [SerializeField]
    private GameObject collectedPFX;

    [SerializeField]
    private float minAnimIdleSpeed;

    [SerializeField]
    private float maxAnimIdleSpeed;

    [SerializeField]
    private AnimationCurve bounceCurve;

    public SpawnObjectOnCreate artSpawner;

    public static List<NpcPip> instances;

    internal bool canBeAbsorbed = true;

    internal bool isCollected;

    internal int xpGain;

    #endregion Fields 

    public Vector3 position
    {
        get
        {
            return transform.position;
        }
    }

    private void Awake()
    {
        // The first pip to wake creates the static list.
        if (instances == null) instances = new List<NpcPip>();
        instances.Add(this);
    }

    void Start()
    {
        LevelManager.UpdatePos(LevelManager.GridEntities.NPC_PIP, this);

        collectedPFX.SetActive(false);

        // Zero means no XP was set before Start, so the configured PipXP value is used.
        if (xpGain == 0)
        {
            xpGain = DefaultVariables.Instance.GetInt("PipXP");
        }
    }

    void OnDestroy()
    {
        // The collected effect is unparented when it plays, so it is destroyed here and does not
        // outlive the pip.
        Destroy(collectedPFX);
        LevelManager.RemoveEntity(LevelManager.GridEntities.NPC_PIP, this);
    }


    #region Methods (4) 

    // Public Methods (4) 

    public void CollectOnMasterClient(int a_collectorId)
    {
        RpcCollectOnMasterClient(a_collectorId);
    }

    private void RpcCollectOnMasterClient(int a_collectorId)
    {
        // isCollected gives credit only once; the five-second destroy is scheduled on every call.
        if (!isCollected)
        {
            isCollected = true;

            RpcOnCollected(a_collectorId);
        }
        Destroy(this.gameObject, 5f);
    }

    void RpcOnCollected(int a_collectorId)
    {
        // Deactivating hides the pip at once; the object itself is destroyed later.
        base.gameObject.SetActive(false);

        isCollected = true;

        // A pip still in flight is consumed without particles or credit.
        if (!canBeAbsorbed)
            return;

        SpawnDeathParticles();

        // With no controlled player yet, credit waits in a coroutine hosted on CoroutineManager,
        // because this object was just deactivated and cannot run coroutines.
        Controller controller = Controller.GetControllerFromIndex(a_collectorId);

        //give experience for collecting this pip
        if (controller && controller.controlledPlayer)
        {
            controller.OnCollectedStatPip();
        }
        else
        {
            //needs to be done when controlled player exists
            CoroutineManager.instance.StartCoroutine(OnCollectedDelayed(a_collectorId));
        }
    }

    private IEnumerator OnCollectedDelayed(int a_collectorId)
    {
        Controller controller;

        //loop until the controller is spawned in
        do
        {
            // Polls at CoroutineManager's shared wait until a controller with this index exists.
            yield return CoroutineManager.oneSecondWait;
            controller = Controller.GetControllerFromIndex(a_collectorId);
        } while (controller == null);

        //only controller should add xp to self
        controller.OnCollectedStatPip();
    }

    public void LaunchFromPlayer(float a_radius)
    {
        canBeAbsorbed = false;
        Vector3 closestEndPoint;

        var endPointOffset = UnityEngine.Random.insideUnitCircle;
        // Random point in a disc of the given radius on the XZ plane: offset (0.5, -0.2) with
        // radius 4 lands 2 along X and -0.8 along Z.
        closestEndPoint = this.transform.position + new Vector3(endPointOffset.x, 0, endPointOffset.y) * a_radius;

        RpcLaunchFromPlayerCoroutine(closestEndPoint.x, closestEndPoint.y, closestEndPoint.z);
    }

    public void LaunchFromPlayerInDirection(float a_radius, Vector2 a_direction)
    {
        canBeAbsorbed = false;

        // The direction is not normalized, so its length scales the distance: (2, 0) with radius 3
        // moves 6 units along X.
        var endPos = this.transform.position + new Vector3(a_direction.x, 0, a_direction.y) * a_radius;
        
        RpcLaunchFromPlayerCoroutine(endPos.x, endPos.y, endPos.z);
    }

    private void RpcLaunchFromPlayerCoroutine(float a_endPointX, float a_endPointY, float a_endPointZ)
    {
        StartCoroutine(LaunchFromPlayerCoroutine(new Vector3(a_endPointX, a_endPointY, a_endPointZ)));
    }

    private IEnumerator LaunchFromPlayerCoroutine(Vector3 a_endPoint)
    {
        float launchDuration = DefaultVariables.Instance.GetFloat("NPCLaunchFromPlayerDuration");
        Vector3 startPos = transform.position;

        for (float i = 0; i < launchDuration; i += Time.deltaTime)
        {
            // XZ move linearly with progress while the curve supplies Y as an absolute height, not
            // as an offset from the start.
            var lerpPos = Vector3.Lerp(startPos, a_endPoint, i / launchDuration);
            float yMod = bounceCurve.Evaluate(i / launchDuration);

            transform.position = new Vector3(lerpPos.x, yMod, lerpPos.z);

            yield return null;
        }
        // The loop stops short of full progress, so the pip snaps to the exact end point, whose Y
        // is the launch height.
        transform.position = a_endPoint;


        //check if there is nav mesh to land on
        UnityEngine.AI.NavMeshHit navHit;
        // Lands only if the navmesh, with area mask 1, has a point within 0.2 units; otherwise the
        // pip is destroyed.
        if (!UnityEngine.AI.NavMesh.SamplePosition(transform.position, out navHit, 0.2f, 1))
        {
            UnityEngine.Object.Destroy(gameObject);
            yield break;
        }

        RpcSpawnOnHitGroundPFX();

        // Absorption is turned back on only after a successful landing.
        canBeAbsorbed = true;

    }

    private void RpcSpawnOnHitGroundPFX()
    {
        // Records the new position on the level grid before playing the landing effect.
        LevelManager.UpdatePos(LevelManager.GridEntities.NPC_PIP, this);

        if (onHitGroundPFX)
        {
            // Toggling off and then on restarts the effect even while it is still active.
            onHitGroundPFX.SetActive(false);
            onHitGroundPFX.SetActive(true);
        }
    }

    void SpawnDeathParticles()
    {
        // Detached so it keeps playing after the pip is deactivated.
        collectedPFX.transform.parent = null;
        collectedPFX.SetActive(false);
        collectedPFX.SetActive(true);
    }

    #endregion Methods 
}
