/*
 * Spawns the map's collectable blobs and the pips that players drop, with rules that vary by game
 * mode. SetUpSpawning reads the NPC cap for the current mode, and SpawnInitialXPPips does the
 * opening fill. In free-for-all, RespawnBlob rebuilds the blob map at fixed steps of the remaining
 * match time and records which seconds have already triggered a rebuild. SpawnMapBlob places a
 * map's stored grid indexes on an 80 by 80 grid through GetBlobPosition, taking objects from a
 * pool. Most public entry points return early in battle royale.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using dalratra;

/// <summary>
/// Serializable, so fields holding it appear in the Inspector; chanceEnd is hidden there.
/// </summary>
[Serializable]
public class SpawnType
{
    public GameObject NPC;
    public uint relativeProbability;
    [HideInInspector]
    public float chanceEnd;
}

public class NPCSpawner : MonoBehaviour
{
    /// <summary>
    /// Prefab passed to SmallBlob when RespawnBlob rebuilds the map, read through the static
    /// instance.
    /// </summary>
    public GameObject  npcPrefab;
    public GameObject  spawnFromPlayerNPC;
    public GameObject  spawnFromPlayerStatPip;
    /// <summary>
    /// Only the names of the pip prefabs are used, passed to PhotonWrapper.Instantiate.
    /// </summary>
    public GameObject  spawnFromPlayerNpcPip;
    public TextMesh    textMesh;
    /// <summary>
    /// SetUpSpawning sets this cap, and SpawnOverTime tops NPCs up to it outside free-for-all. A
    /// mode with no case in SetUpSpawning keeps the previous value, which starts at 0.
    /// </summary>
    uint maxNoOfNPCsForCurrentMode = 0;
    /// <summary>
    /// Radius passed to every pip launch in this class.
    /// </summary>
    [SerializeField] float playerDeathNPCSpawnRadius;
    //实例字段
    private int maxMapValue = 6400;
    /// <summary>
    /// The grid is 80 cells per side. The 0.5 offset puts positions at cell centres, so row 1,
    /// column 1 sits 39.5 units from the centre on each axis.
    /// </summary>
    public static int gridBlobWidth = 80;
    public static int gridBlobHalfWidth = 40;
    public static int gridBlobCellSize = 1;
    public static float gridOffset = 0.5f;
    /// <summary>
    /// -1 means the value has not been read yet, and the getter loads it once from
    /// DefaultVariables. A configured value of -1 would be read again on every access.
    /// </summary>
    private int a_blobChangeTime = -1;
    private int blobChangeTime
    {
        get
        {
            if (a_blobChangeTime == -1)
            {
                a_blobChangeTime = Singleton<DefaultVariables>.Instance.GetInt("BlobChangeTime");
            }
            return a_blobChangeTime;
        }
    }
    /// <summary>
    /// Same lazy load with the -1 marker, taking the match length from
    /// Yodo1OnlineManager.GameTotalTimeConfig.
    /// </summary>
    private int a_gameTimeFFA = -1;
    private int gameTimeFFA
    {
        get
        {
            if (a_gameTimeFFA == -1)
            {
                a_gameTimeFFA = Yodo1OnlineManager.GameTotalTimeConfig;
            }
            return a_gameTimeFFA;
        }
    }

    /// <summary>
    /// Static record of the remaining-time seconds at which a rebuild already ran, so the same
    /// second cannot trigger a second rebuild.
    /// </summary>
    public static Dictionary<int, bool> m_respawnedBlobSaving = new Dictionary<int, bool>();
    UnityEngine.Vector3 offsetV3 = new UnityEngine.Vector3(0.5f, 0, 0.3f);
    /// <summary>
    /// Starting point of printPosition's label walk, (-39.5, 39.5), which is the cell at row 1,
    /// column 1.
    /// </summary>
    float originalX = -(gridBlobHalfWidth - gridOffset);
    float originalZ = gridBlobHalfWidth - gridOffset;
    /// <summary>
    /// Set whenever a rebuild starts. The off-boundary branch of RespawnBlob builds only while this
    /// is false.
    /// </summary>
    public static bool isCreateBlob = false;

    public static NPCSpawner instance;
    #region Unity

    private void Awake()
    {
        // The most recently awakened spawner becomes the shared instance. RespawnBlob reads
        // npcPrefab through it rather than through this.
        instance = this;
    }

    public void Init()
    {
        SetUpSpawning();
    }

    #endregion
    #region Public Interface

    public void SetUpSpawning()
    {
        if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
            return;
        
        switch (GameModeManager.instance.gameMode)
        {
            case GameModeManager.GameMode.FREE_FOR_ALL:
                maxNoOfNPCsForCurrentMode = (uint)Singleton<DefaultVariables>.Instance.GetInt("FFAMaxNPCs");
                break;
            case GameModeManager.GameMode.FFA_TUTORIAL:
            case GameModeManager.GameMode.INFINITI:
                maxNoOfNPCsForCurrentMode = (uint)Singleton<DefaultVariables>.Instance.GetInt("FFAMaxNPCs");
                break;
            case GameModeManager.GameMode.TEAM_2V2:
                maxNoOfNPCsForCurrentMode = (uint)Singleton<DefaultVariables>.Instance.GetInt("2v2MaxNPCs");
                break;
            case GameModeManager.GameMode.TEAM_5V5:
                maxNoOfNPCsForCurrentMode = (uint)Singleton<DefaultVariables>.Instance.GetInt("5v5MaxNPCs");
                break;
            case GameModeManager.GameMode.TUTORIAL:
                maxNoOfNPCsForCurrentMode = (uint)Singleton<DefaultVariables>.Instance.GetInt("FFAMaxNPCs");
                break;
            case GameModeManager.GameMode.BATTLE_ROYALE:
            case GameModeManager.GameMode.CHALLENGE_BOSS:
                maxNoOfNPCsForCurrentMode = 0;
                break;
        }

        // Sizes NPC animation handling for the cap that was just chosen.
        NPCAnimationManager.instance.Initialise(maxNoOfNPCsForCurrentMode);
    }

    public void SpawnInitialXPPips()
    {
        if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
            return;

        uint initialNPCsToSpawn;
        
        // FREE_FOR_ALL, FFA_TUTORIAL and INFINITI share the FFA startup count. Any mode without a
        // case, such as TUTORIAL, gets 0.
        switch (GameModeManager.instance.gameMode)
        {
            case GameModeManager.GameMode.FREE_FOR_ALL:
            case GameModeManager.GameMode.FFA_TUTORIAL:
            case GameModeManager.GameMode.INFINITI:
                initialNPCsToSpawn = (uint)Singleton<DefaultVariables>.Instance.GetInt("FFAStartupNPCs");
                break;
            case GameModeManager.GameMode.TEAM_2V2:
                initialNPCsToSpawn = (uint)Singleton<DefaultVariables>.Instance.GetInt("2v2StartupNPCs");
                break;
            case GameModeManager.GameMode.TEAM_5V5:
                initialNPCsToSpawn = (uint)Singleton<DefaultVariables>.Instance.GetInt("5v5StartupNPCs");
                break;

            default:
                initialNPCsToSpawn = 0;
                break;
        }

        // if the game mode is replinished, we don't need to spawn pips when game begin
        if (GameModeManager.instance.gameMode != GameModeManager.GameMode.FREE_FOR_ALL 
            && GameModeManager.instance.gameMode != GameModeManager.GameMode.INFINITI)
        {
            // Only FFA_TUTORIAL and the team modes reach this loop with a count, because
            // free-for-all and INFINITI skip the opening spawn.
            for (int i = 0; i < initialNPCsToSpawn; i++)
            {
                Spawn();
            }
        }
    }

    #endregion

    #region Private Methods

    IEnumerator SpawnOverTime()
    {
        // The rate is read once and the same WaitForSeconds is reused on every tick, so later
        // changes to the setting do not affect a running loop.
        WaitForSeconds spawnWait = new WaitForSeconds(Singleton<DefaultVariables>.Instance.GetFloat("NPCSpawnRate"));

        while (true)
        {
            yield return spawnWait;

            // Free-for-all does not add NPCs one at a time here: once every NPC is gone, it forces
            // a full map rebuild. Other modes add one NPC per tick while below the cap, and a null
            // NPC.instances does nothing in either case.
            if (GameModeManager.instance.gameMode == GameModeManager.GameMode.FREE_FOR_ALL)
            {
                if (NPC.instances != null && NPC.instances.Count <= 0)
                {
                    Debug.Log("当豆豆吃光后产生新的地图");
                    RespawnBlob(true);
                }
            }
            else if (NPC.instances != null && NPC.instances.Count < maxNoOfNPCsForCurrentMode)
            {
                Spawn();
            }
        }
    }

    public void CheckRespawnBlob()
    {
        RespawnBlob();
    }

    private void RespawnBlob(bool a_force=false)
    {
        int timeLeft = PhotonGameController.instance.GameTimeLeft;

        if (timeLeft > 0)
        {
            if (GameModeManager.instance.gameMode == GameModeManager.GameMode.FREE_FOR_ALL)
            {
                if (timeLeft <= gameTimeFFA)
                {
                    // A rebuild runs when the remaining seconds are a whole multiple of
                    // blobChangeTime, or when forced. A blobChangeTime of 0 makes this modulo
                    // throw DivideByZeroException.
                    if (timeLeft % blobChangeTime == 0 || a_force)
                    {
                        bool respawned = false;
                        // TryGetValue leaves respawned false for a second not seen before, and
                        // this check keeps the Add below from hitting a duplicate key.
                        m_respawnedBlobSaving.TryGetValue(timeLeft, out respawned);
                        if (!respawned)
                        {
                            isCreateBlob = true;
                            m_respawnedBlobSaving.Add(timeLeft, true);

                            // There are three windows of elapsed steps. With gameTimeFFA 180 and
                            // blobChangeTime 60, the first covers 121 to 180 seconds left, the
                            // second 61 to 120, and the third 1 to 60.
                            if (timeLeft <= gameTimeFFA && timeLeft > gameTimeFFA - blobChangeTime)
                            {
                                // The flag is false only when timeLeft / blobChangeTime equals 3,
                                // for example at 180 seconds with a 60 second step. It is true
                                // otherwise, such as for a forced call at 150.
                                SmallBlob.Instance.createBlob(instance.npcPrefab, (((timeLeft) / blobChangeTime == 3) ? 0 : 1) == 1, 1, true);
                            }
                            else if (timeLeft <= gameTimeFFA - blobChangeTime && timeLeft > gameTimeFFA - blobChangeTime * 2)
                            {
                                SmallBlob.Instance.createBlob(instance.npcPrefab, true, 1, true);
                            }
                            else if (timeLeft <= gameTimeFFA - blobChangeTime * 2 && timeLeft  > 0)
                            {
                                SmallBlob.Instance.createBlob(instance.npcPrefab, true, 1, true);
                            }
                        }
                    }
                    else if (((timeLeft) / blobChangeTime) == (gameTimeFFA / blobChangeTime - 1) && !isCreateBlob)
                    {
                        isCreateBlob = true;
                        SmallBlob.Instance.createBlob(instance.npcPrefab, true, 1, true);
                    }
                }
            }
        }
    }

    private void Spawn()
    {
        // Picks a random spawn point and passes no instantiation data.
        SpawnAtPosition(SpawnPosManager.instance.GetRandomNPCSpawnPosition(), Helpers.emptyObjectArray);
    }

    public void SpawnAtPosition(UnityEngine.Vector3 a_position, object[] a_instantiationData)
    {
        // Each guard returns early: in battle royale, in pre-game outside battle royale, in a
        // tutorial that has not reached its gameplay step, and after the game has ended.
        if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
            return;

        //Not Allowed To Spawn Blobs During Pre-Game
        if (PhotonGameController.instance.isInPreGame && !GameModeManager.instance.inBattleRoyale)
            return;

        if (GameModeManager.instance.inTutorial)
        {
            if (!(TutorialManager.instance.step is TutorialStep_Gameplay))
                return;
        }

        if (PhotonGameController.instance.isGameEnded)
            return;
    }

    public void SpawnFromPlayer(Player a_player, byte a_pipsToSpawn)
    {
        if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
            return;

        // Pre-game and INFINITI drop nothing. A count of 0 reaches the loop below but runs no
        // iterations.
        if(PhotonGameController.instance.isInPreGame)
        {
            return;
        }
        
        if (GameModeManager.instance.inInfiniti)
        {
            return;
        }

        // drop xp pips around the players
        MasterClientSpawnFromPlayer(a_player.controller.PlayerId, a_pipsToSpawn);
    }

    private void MasterClientSpawnFromPlayer(int a_playerIndex, byte a_pipsToSpawn)
    {
        if (PhotonGameController.instance.isInPreGame)
        {
            return;
        }

        // Skill try-play and 5v5 matches drop no XP pips. The stat pip path below has no such
        // checks.
        if (GameModeManager.instance.inSkillTryPlay)
            return;

        if (GameModeManager.instance.inTEAM_5V5)
        {
            return;
        }

        Player  player = Player.GetPlayerFromIndex(a_playerIndex);

        if (player == null)
        {
            // A player index with no matching Player is treated as an error instead of being
            // skipped.
            throw new UnityException("Invalid player when spawning NPC from a player on the master client!");
        }

        for (int i = 0; i < a_pipsToSpawn; i++)
        {
            // Each pip spawns at the player's position, facing opposite to the player's forward
            // direction, and then launches using playerDeathNPCSpawnRadius.
            PhotonWrapper.Instantiate(spawnFromPlayerNpcPip.name, player.transform.position,
                                      Quaternion.LookRotation(-player.transform.forward), false)
                                              .GetComponent<NpcPip>().LaunchFromPlayer(playerDeathNPCSpawnRadius);
        }
    }

    public void SpawnStatPipFromPlayer(Player a_player, byte a_pipsToSpawn)
    {
        if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
            return;

        if (PhotonGameController.instance.isInPreGame)
        {
            return;
        }

        // Returning on zero also skips the player lookup and the exception it can throw.
        if (a_pipsToSpawn == 0)
            return;

        // drop stat pips around the players
        MasterClientSpawnStatPipFromPlayer(a_player.controller.PlayerId, a_pipsToSpawn);
    }

    private void MasterClientSpawnStatPipFromPlayer(int a_playerIndex, byte a_pipsToSpawn)
    {
        if (PhotonGameController.instance.isInPreGame)
        {
            return;
        }
        
        Player player = Player.GetPlayerFromIndex(a_playerIndex);
        
        if (player == null)
        {
            throw new UnityException("Invalid player when spawning NPC from a player on the master client!");
        }
        
        for (int i = 0; i < a_pipsToSpawn; i++)
        {
            PhotonWrapper.Instantiate(spawnFromPlayerStatPip.name, player.transform.position, Quaternion.LookRotation(-player.transform.forward),
                                              false).GetComponent<StatPip>().LaunchFromPlayer(playerDeathNPCSpawnRadius);
        }
    }

    public void MasterClientSpawnStatPipsAtPosition(UnityEngine.Vector3 a_pos, UnityEngine.Vector2[] a_launchDirs)
    {
        if (PhotonGameController.instance.isInPreGame)
        {
            return;
        }
        
        // Spawns one pip per launch direction, so an empty array spawns none.
        for (int i = 0; i < a_launchDirs.Length; i++)
        {
            PhotonWrapper.Instantiate(spawnFromPlayerStatPip.name, a_pos, Quaternion.identity, false).GetComponent<StatPip>()
                                              .LaunchFromPlayerInDirection(playerDeathNPCSpawnRadius, a_launchDirs[i]);
        }
    }
    #endregion

    #region private

    public static UnityEngine.Vector3 GetBlobPosition(short a_roadIndex)
    {
        // Uses integer division: the row is the index divided by 80 and the column is the index
        // modulo 80, so index 81 gives row 1, column 1.
        int x = a_roadIndex / gridBlobWidth;
        int z = a_roadIndex % gridBlobWidth;

        // The inner vector is printPosition's label position for that row and column, and the
        // leading minus mirrors it through the origin. Index 81 gives (39.5, 0, -39.5), the
        // opposite of the label at (-39.5, 0, 39.5).
        return -new UnityEngine.Vector3(-(gridBlobHalfWidth - gridOffset) + (x - gridBlobCellSize), 0, (gridBlobHalfWidth - gridOffset) - (z - gridBlobCellSize));
    }

    public void SpawnMapBlob(GameObject a_prefab, bool a_isChangeMap, UnityEngine.Vector3 a_offsetV3, short a_level)
    {
        Debug.Log("bbbbbbbbbbbbbbbb");
        if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
            return;

        // Map entries are grid indexes for GetBlobPosition. Zero marks an empty slot, so grid
        // index 0 itself cannot be placed.
        short[] mapBytes = PlayfabManager.instance.MapArrayList[SmallBlob.Instance.CurrentMap];
        if (SaveGameManager.showTutorial)
        {
            // The tutorial always lays out map 2 and tags its blobs with 2 instead of CurrentMap.
            mapBytes = PlayfabManager.instance.MapArrayList[2];
            for (short i = 0; i < mapBytes.Length; i++)
            {
                short blobV = mapBytes[i];
                if (blobV != 0)
                {
                    GameObject gameObject = SmallBlobPool.instance.GetObject();
                    gameObject.transform.position = GetBlobPosition(blobV) + a_offsetV3;
                    gameObject.transform.rotation = Quaternion.identity;
                    NPC npc = gameObject.GetComponent<NPC>();
                    npc.SetRandomColor();
                    // The init data is the map number, the position in the map array, the offset
                    // and the level.
                    npc.InitWithData(new object[] { 2, i, a_offsetV3, a_level });
                }

            }
        }
        else
        {
            for (short i = 0; i < mapBytes.Length; i++)
            {
                short blobV = mapBytes[i];
                if (blobV != 0)
                {
                    GameObject gameObject = SmallBlobPool.instance.GetObject();
                    gameObject.transform.position = GetBlobPosition(blobV) + a_offsetV3;
                    gameObject.transform.rotation = Quaternion.identity;
                    NPC npc = gameObject.GetComponent<NPC>();
                    npc.SetRandomColor();
                    npc.InitWithData(new object[] { SmallBlob.Instance.CurrentMap, i, a_offsetV3, a_level });
                }

            }
        }
    }

    //Debug use
    private void printPosition()
    {
        // Walks 80 columns of 80 labels, stepping z down for each label and resetting z for each
        // column. originalX is not reset, so a repeat call starts beyond the grid.
        for (int i = 1; i <= gridBlobWidth; i++)
        {
            for (int j = 1; j <= gridBlobWidth; j++)
            {
                string message = i + "*" + j;
                TextMesh TM = Instantiate(instance.textMesh, new UnityEngine.Vector3(originalX, 0, originalZ), UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(90, 0, 0)));
                TM.transform.parent = transform;
                TM.text = message;
                originalZ -= gridBlobCellSize;
            }
            originalX += gridBlobCellSize;
            originalZ = gridBlobHalfWidth - gridOffset;
        }
    }
    #endregion
}
