/*
 * Chooses spawn points for players and NPCs. In random mode, it picks a team's box zone, samples a
 * point inside it, and retries so the point stays a minimum distance from players and from
 * recorded NPC points, then sets y to zero. In fixed mode, it claims a slot in fixedSpawnZonesUsed
 * keyed by player id, resending the claim every second until a response clears
 * waitingOnSpawnPositionResponse. Results are delivered through onGetSpawnPositionCompleted
 * together with a slot byte.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.SceneManagement;

/// <summary>
/// 各游戏模式生成坐标
/// </summary>
public class SpawnPosManager : MonoBehaviour
{
    public BoxCollider[] playerSpawnZones;
    public BoxCollider[] teamASpawnZones;
    public BoxCollider[] teamBSpawnZones;
    public BoxCollider[] npcSpawnZones;
    public Transform[] fixedSpawnZones;

    public static SpawnPosManager instance;

    public float minDistanceFromPlayerToSpawn;
    /// <summary>
    /// Squared once here so distance checks can compare sqrMagnitude values without a square root.
    /// </summary>
    float sqrMinDistanceFromPlayerToSpawn;

    /// <summary>
    /// Slot i holds the id of the player occupying it, or null when it is free.
    /// </summary>
    int?[] fixedSpawnZonesUsed;

    List<Vector3> NPCSpawnPosition = new List<Vector3>();

    public bool isPlayerInTop = true; 

    void Awake()
    {
        if (instance != null)
        {
            instance = null;
        }
        // Any earlier instance is replaced by the newest one.
        instance = this;
        sqrMinDistanceFromPlayerToSpawn = minDistanceFromPlayerToSpawn * minDistanceFromPlayerToSpawn;

        // The slot array is created only when fixed zones exist, and the fixed-slot methods depend
        // on it.
        if (fixedSpawnZones.Length > 0)
        {
            fixedSpawnZonesUsed = new int?[fixedSpawnZones.Length];
            for (int i = 0; i < fixedSpawnZonesUsed.Length; i++)
            {
                fixedSpawnZonesUsed[i] = null;
            }
        }
    }

    void OnEvent(byte a_eventCode, object a_content, int a_senderId)
    {
        if (a_eventCode == StaticStrings.PhotonEvents.getFixedSpawnPositionMasterClient)
        {
            GetFixedSpawnPositionMasterClient((int)a_content);

        }
        else if (a_eventCode == StaticStrings.PhotonEvents.respondToClientWithSpawnPosition)
        {
            object[] parseContent = (object[])a_content;
            // The payload is object[] { int playerId, byte slot }.
            RespondToClientWithSpawnPosition((int)parseContent[0], (byte)parseContent[1]);
        }
    }

    /// <summary>
    /// Holds a single callback, so a new request overwrites one that is still pending.
    /// </summary>
    internal Action<byte, Vector3> onGetSpawnPositionCompleted;
    public void GetSpawnPosition(Controller a_player, Action<byte, Vector3> a_onComplete)
    {
        onGetSpawnPositionCompleted = a_onComplete;
        if (fixedSpawnZones.Length > 0)
        {
            GetFixedSpawnPosition(a_player);
        }
        else
        {
            GetRandomSpawnPosition(a_player);
        }
    }

    public void GetRandomSpawnPosition(Controller a_player)
    {
        // A team of -1 means free-for-all; with teams enabled, an unassigned player gets a random
        // team, 0 or 1, written back to the player.
        int _team = GameModeManager.instance.teamsEnabled ? a_player.team : -1;
        if (GameModeManager.instance.teamsEnabled && _team == -1)
        {
            _team = a_player.team = UnityEngine.Random.Range(0, 2);
        }
        if (GameModeManager.instance.inTutorial)
        {
            // In the tutorial, bots are always on team 1 and the player on team 0.
            _team = a_player.isBot ? 1 : 0;
        }
        BoxCollider[] spawnZones;
        if (_team < 0)
        {
            spawnZones = playerSpawnZones;
        }
        else if (_team == 0)
        {
            spawnZones = teamASpawnZones;
        }
        else if (_team == 1)
        {
            spawnZones = teamBSpawnZones;
        }
        else
        {
            throw (new UnityException("Unhandled team " + _team + " for finding spawn zone"));
        }

        // Records whether the local player in 5v5 is on team 0, the top side.
        if (GameModeManager.instance.inTEAM_5V5 && a_player.isMe)
        {
            if (_team == 0)
            {
                isPlayerInTop = true;
            }
            else
            {
                isPlayerInTop = false;
            }
        }

        // Each zone is tried once in random order before the loop falls back to fully random
        // picks.
        List<int> zoneIndexActions = new List<int>();
        for (int i = 0; i < spawnZones.Length; i++)
        {
            zoneIndexActions.Add(i);
        }

        Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);

        // The tutorial flag, or having no zones, uses the fixed point (0, 0, -14).
        if (!SaveGameManager.showTutorial && spawnZones.Length > 0)
        {
            int totalAttempts = 0;
            do
            {
                int zoneIndex;
                if (zoneIndexActions.Count > 0)
                {
                    int debugGetIndex = UnityEngine.Random.Range(0, zoneIndexActions.Count);
                    zoneIndex = zoneIndexActions[debugGetIndex];
                    zoneIndexActions.RemoveAt(debugGetIndex);
                }
                else
                {
                    zoneIndex = UnityEngine.Random.Range(0, spawnZones.Length);
                }

                if (GameModeManager.instance.inTutorial && a_player.isBot)
                {
                    // Particular tutorial steps pin bots to zone 0 or 1.
                    if (TutorialManager.instance.step is TutorialStep_KillBotWithAttack)
                    {
                        zoneIndex = 0;
                    }
                    else if (TutorialManager.instance.step is TutorialStep_BlockBot)
                    {
                        zoneIndex = 1;
                    }
                }

                BoxCollider zone = spawnZones[zoneIndex];
                // Picks a uniform point in the box's local extent, then converts it to world
                // space.
                pos = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f) * zone.size.x, UnityEngine.Random.Range(-0.5f, 0.5f) * zone.size.y, UnityEngine.Random.Range(-0.5f, 0.5f) * zone.size.z);
                pos = zone.transform.TransformPoint(pos);
                totalAttempts++;
            } while (totalAttempts <= 20 && GetIfSpawnPosIsCollidingWithPlayer(pos));
            pos = new Vector3(pos.x, 0.0f, pos.z);
        }
        else
        {
            pos = new Vector3(0, 0.0f, -14.0f);
        }

        if (onGetSpawnPositionCompleted != null)
        {
            // Random mode always reports slot 0.
            onGetSpawnPositionCompleted.Invoke(0, pos);
        }
    }

    public void GetFixedSpawnPosition(Controller a_player)
    {
        // The flag keeps the coroutine resending once per second until
        // RespondToClientWithSpawnPosition clears it.
        waitingOnSpawnPositionResponse = true;
        StartCoroutine(RepeatSendGetFixedSpawnPosition(a_player.PlayerId));
    }

    bool waitingOnSpawnPositionResponse = false;
    IEnumerator RepeatSendGetFixedSpawnPosition(int a_playerId)
    {
        while (waitingOnSpawnPositionResponse)
        {
            GetFixedSpawnPositionMasterClient(a_playerId);

            yield return CoroutineManager.oneSecondWait;
        }

    }

    void GetFixedSpawnPositionMasterClient(int a_playerId)
    {
        if (!Controller.GetControllerFromIndex(a_playerId))
        {
            return;
        }

        // Starts at a random slot and scans once around the ring. For example, with 4 slots and a
        // start of 2, it checks 2, 3, 0, 1. If every slot is taken, nothing happens and the
        // coroutine tries again.
        int i = UnityEngine.Random.Range(0, fixedSpawnZonesUsed.Length);
        int total = i;
        do
        {
            if (!fixedSpawnZonesUsed[i].HasValue)
            {
                // The player's previous slot is freed first, so a player holds at most one slot.
                FreeSpawnPosition(a_playerId);
                fixedSpawnZonesUsed[i] = a_playerId;

                RespondToClientWithSpawnPosition(a_playerId, (byte)i);

                return;
            }

            if (i == fixedSpawnZonesUsed.Length - 1)
            {
                i = 0;
            }
            else
            {
                i++;
            }

        } while (i != total);
    }

    void RespondToClientWithSpawnPosition(int a_playerId, byte a_spawnPos)
    {
        // The claim is recorded even when the controller is gone, but waiting is cleared only
        // while the controller exists.
        FreeSpawnPosition(a_playerId);
        fixedSpawnZonesUsed[a_spawnPos] = a_playerId;

        if (!Controller.GetControllerFromIndex(a_playerId))
        {
            return;
        }

        waitingOnSpawnPositionResponse = false;
        if (onGetSpawnPositionCompleted != null)
        {
            onGetSpawnPositionCompleted.Invoke(a_spawnPos, fixedSpawnZones[a_spawnPos].position.RemoveYComponent());
        }
    }

    public void FreeSpawnPosition(int a_playerId)
    {
        for (int i = 0; i < fixedSpawnZones.Length; i++)
        {
            // Frees only the first slot the player holds, which is enough because claims free the
            // old slot first.
            if (fixedSpawnZonesUsed[i] == a_playerId)
            {
                fixedSpawnZonesUsed[i] = null;
                return;
            }
        }
    }

    public Vector3 GetRandomNPCSpawnPosition()
    {
        Vector3 pos;
        int totalAttempts = 0;
        bool invalidPosition = false;
        do
        {
            int zoneIndex = UnityEngine.Random.Range(0, npcSpawnZones.Length);
            BoxCollider zone = npcSpawnZones[zoneIndex];
            pos = new Vector3(
                UnityEngine.Random.Range(-0.5f, 0.5f) * zone.size.x,
                UnityEngine.Random.Range(-0.5f, 0.5f) * zone.size.y,
                UnityEngine.Random.Range(-0.5f, 0.5f) * zone.size.z);

            pos = zone.transform.TransformPoint(pos);

            totalAttempts++;
            // Breaks before snapping, so the 21st sample is returned without a NavMesh check.
            if (totalAttempts > 20)
            {
                break;
            }

            invalidPosition = false;
            UnityEngine.AI.NavMeshHit navMeshHit;
            // Snaps the sample to the NavMesh within 2 units on area mask 1; a failed sample keeps
            // the loop going.
            invalidPosition = !UnityEngine.AI.NavMesh.SamplePosition(pos, out navMeshHit, 2, 1);
            pos = navMeshHit.position;
        } while (GetIfSpawnPosIsCollidingWithPlayer(pos) || invalidPosition);
        pos = new Vector3(pos.x, 0.0f, pos.z);

        // Points recorded during the countdown keep later NPCs apart from each other; ClearStuff
        // empties the list.
        if (PhotonGameController.instance.isInGameStartCountdown)
        {
            NPCSpawnPosition.Add(pos);
        }

        return pos;
    }

    bool GetIfSpawnPosIsCollidingWithPlayer(Vector3 a_pos)
    {
        // Skips null entries and also checks the recorded NPC points, not only live players.
        if (Player.instances == null)
        {
            return false;
        }

        for (int i = 0; i < Player.instances.Count; i++)
        {
            if (Player.instances[i] == null)
                continue;
            if ((Player.instances[i].transform.position - a_pos).sqrMagnitude < sqrMinDistanceFromPlayerToSpawn)
            {
                return true;
            }
        }

        foreach (var item in NPCSpawnPosition)
        {
            if ((item - a_pos).sqrMagnitude < sqrMinDistanceFromPlayerToSpawn)
            {
                return true;
            }
        }
        return false;
    }

    public void ClearStuff()
    {
        NPCSpawnPosition.Clear();
    }

}
