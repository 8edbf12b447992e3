/*
 * Moves the camera toward a followed player in each LateUpdate with frame-rate independent
 * smoothing, shifts it toward nearby players, and eases every child camera's orthographic size
 * toward a level- or zone-based value. A coroutine rebuilds the nearby-player list ten times a
 * second, and LateUpdate only reads that list. Tuning values are read from DefaultVariables in
 * Start, so the smoothing relies on Start having run. After a battle royale death,
 * OnPlayerDeathBattleRoyale switches the followed player to the killer or to another living player
 * until ResetOverrideLerpTarget clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraLerp : MonoBehaviour
{
    private const float TIME_BETWEEN_INFREQUENT_UPDATES = 0.1f;

    [SerializeField] Camera[] childCameras = null;
    
    [SerializeField] float zoneOgpSize = 0;

    [SerializeField] bool isZoneCamera = false; // So the zone camera can ignore player updates if there is no netoworking.

    float enemyPositionImpact;
    float OrthoSizePerLevel;
    float enemyRadius;
    float cameraLerpSpeed;

    float initialOrthoSize;

    float sqrEnemyRadius;

    List<Player> enemies;

    /// <summary>
    /// When set, LateUpdate follows this player with no enemy offset instead of the local
    /// controlled player.
    /// </summary>
    internal Player overrideLerpTarget { get; private set; }

    /// <summary>
    /// Taken from the camera's scene position in Awake, so that starting placement becomes the
    /// fixed offset from whatever player is followed.
    /// </summary>
    Vector3 offset;

    public static CameraLerp instance;

    /// <summary>
    /// Level used for the last size lookup; -1 forces a new lookup on the next non-zone frame.
    /// </summary>
    int m_lastLevel;
    float m_currentSize;

    private void Awake()
    {
        instance = this;
        overrideLerpTarget = null;
        enemies = new List<Player>();
        offset = transform.position;
        m_lastLevel = -1;
        m_currentSize = 3f;
    }

    private void Start()
    {
        enemyPositionImpact = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.CameraEnemyPositionImpact);
        OrthoSizePerLevel = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.CameraOrthoSizePerLevel);
        initialOrthoSize = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.CameraInitialOrthoSize);
        enemyRadius = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.CameraEnemyRadius);
        cameraLerpSpeed = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.CameraLerpSpeed);

        sqrEnemyRadius = enemyRadius * enemyRadius;

        StartCoroutine(InfrequentUpdate());
    }

    /// <summary>
    /// Jumps straight to the local player plus offset, skipping the smoothing; does nothing while
    /// no player is controlled.
    /// </summary>
    public void SnapToPosition()
    {
        if (PlayerController.localInstance.controlledPlayer != null)
        {
            transform.position = PlayerController.localInstance.controlledPlayer.transform.position + offset;
        }
    }

    public void ResetOverrideLerpTarget()
    {
        overrideLerpTarget = null;
    }

    /// <summary>
    /// Marking the new target as the local player in its grass component makes grass visibility
    /// work from that player's point of view.
    /// </summary>
    private void SetOverrideLerpTarget(Player a_player)
    {
        overrideLerpTarget = a_player;
        overrideLerpTarget.grassHideable.isLocalPlayer = true;
        GrassHideable.UpdateVisibility();

        //hack because if player is invisible at camera follow transfer, we have to update grass to show
        if (overrideLerpTarget.grassHideable.visibleGrassIndices.Count > 0)
        {
            // Each grass patch whose patchIndex is a key in the target's visible set gets the same
            // enter call it would get if the local player walked in.
            for (int i = 0; i < Grass.instances.Count; i++)
            {
                if (overrideLerpTarget.grassHideable.visibleGrassIndices.ContainsKey(Grass.instances[i].patchIndex))
                    Grass.instances[i].OnLocalPlayerEnter();
            }
        }
    }

    /// <summary>
    /// Runs only when the dying controller is the local one or owns the player being followed. The
    /// camera moves to the killer's player, else to the killer's own killer (unless that is the
    /// dying controller), else to the first living entry in Player.instances. If no player is
    /// alive, the target stays as it was.
    /// </summary>
    public void OnPlayerDeathBattleRoyale(Controller a_dyingPlayer, Controller a_killingPlayer)
    {
        if (PlayerController.localInstance == a_dyingPlayer || overrideLerpTarget == a_dyingPlayer.controlledPlayer)
        {
            if (a_killingPlayer)
            {
                if (a_killingPlayer.controlledPlayer)
                {
                    SetOverrideLerpTarget(a_killingPlayer.controlledPlayer);
                }
                else if (a_killingPlayer.myKiller && a_killingPlayer.myKiller != a_dyingPlayer && a_killingPlayer.myKiller.controlledPlayer)
                {
                    SetOverrideLerpTarget(a_killingPlayer.myKiller.controlledPlayer);
                }
                else
                {
                    //killing player died for some reason

                    for (int i = 0; i < Player.instances.Count; i++)
                    {
                        if (!Player.instances[i].isDead)
                        {
                            SetOverrideLerpTarget(Player.instances[i]);
                            break;
                        }
                    }
                }
            }
            else //killing player left the game
            {
                for (int i = 0; i < Player.instances.Count; i++)
                {
                    if (!Player.instances[i].isDead)
                    {
                        SetOverrideLerpTarget(Player.instances[i]);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Positional updates that don't need to be performed every frame.
    /// </summary>
    /// <returns></returns>
    private IEnumerator InfrequentUpdate()
    {
        // One cached wait object is reused for every pass.
        WaitForSeconds wait = new WaitForSeconds(TIME_BETWEEN_INFREQUENT_UPDATES);

        while (true)
        {
            yield return wait;

            // The list is cleared before every check, so it stays empty while there is no local
            // controller or controlled player.
            enemies.Clear();
            if (Player.instances != null)
            {
                if (PlayerController.localInstance)
                {
                    if (PlayerController.localInstance.controlledPlayer != null)
                    {
                        for (int i = 0; i < Player.instances.Count; i++)
                        {
                            if (Player.instances[i] == null)
                            {continue;}
                            // Squared distances are compared with the squared radius from Start,
                            // which avoids a square root per player.
                            if ((Player.instances[i].transform.position - PlayerController.localInstance.controlledPlayer.transform.position).sqrMagnitude < sqrEnemyRadius)
                            {
                                enemies.Add(Player.instances[i]);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The followed player's position plus the offset plus the enemy pull is the goal, and the
    /// camera moves a frame-rate independent fraction of the remaining distance toward it.
    /// </summary>
    private void LateUpdate()
    {
        PlayerController localController = PlayerController.localInstance;
        if (!localController) { return; }

        Vector3 enemyDir = Helpers.Vec3Zero;
        Player targetPlayer;

        if (overrideLerpTarget)
        {
            targetPlayer = overrideLerpTarget;
        }
        else
        {
            if (localController.controlledPlayer == null) { return; }
            // With no override and no nearby players the method returns early, so neither position
            // nor size changes that frame.
            if (enemies.Count == 0) { return; }

            targetPlayer = localController.controlledPlayer;

            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i] == null)
                { continue; }
                // Each nearby player adds a scaled copy of its vector from the target. Example:
                // impact 0.1 and one player 5 units east shift the goal 0.5 units east.
                Vector3 enemyVector = enemies[i].transform.position - targetPlayer.position;

                enemyDir += enemyPositionImpact * enemyVector;
            }
        }

        // Begin target change code
        if (PhotonGameController.instance.isReadyForFight && isZoneCamera) // We're in the shrinking zone, we don't mind networking info
        {
            // Infiniti uses twice the zone size.
            if (GameModeManager.instance.inInfiniti)
            {
                m_currentSize = zoneOgpSize * 2;
            }
            else
            {
                m_currentSize = zoneOgpSize;
            }

            m_lastLevel = -1; // We want to rePoll for OGP size if the game zone ends
        }
        else // We should repoll if we're not network relevent or if we have leveled up
        {
            // Because m_lastLevel starts at -1, the first non-zone frame always reads a size from
            // CameraScaleStats.
            if (m_lastLevel != localController.level)
            {
                m_lastLevel = localController.level;
                m_currentSize = dalratra.Singleton<CameraScaleStats>.Instance.GetSize(m_lastLevel);
            }
        }
        // End target change code

        SetCameraOrthographicSize();
        // Example: speed 0.01 and deltaTime 0.016 give t ≈ 0.071. Any sequence of frames adding up
        // to one second leaves 1% of the distance, because the per-frame fractions multiply to
        // 0.01.
        transform.position = Vector3.LerpUnclamped(transform.position, targetPlayer.position + offset + enemyDir, 1.0f - Mathf.Pow(cameraLerpSpeed, Time.deltaTime));
    }

    /// <summary>
    /// Applies the same smoothing to the orthographic size of each non-null child camera, moving it
    /// toward m_currentSize.
    /// </summary>
    public void SetCameraOrthographicSize()
    {
        for (int i = 0; i < childCameras.Length; i++)
        {
            if (childCameras[i] == null)
            {
                continue;
            }
            childCameras[i].orthographicSize = Mathf.LerpUnclamped(childCameras[i].orthographicSize, m_currentSize, 1.0f - Mathf.Pow(cameraLerpSpeed, Time.deltaTime));
        }
    }
}
