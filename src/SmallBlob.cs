/*
 * Persists the current map index and respawns the map's small blobs. createBlob picks a new map,
 * checks the game state, recycles every existing NPC into SmallBlobPool with the pool parent
 * deactivated, then waits a frame before reactivating the parent and asking NPCSpawner to spawn
 * the map's blobs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallBlob : MonoBehaviour
{

    /// <summary>
    /// The getter reads the stored value again from PlayfabPrefs on every access; the setter writes
    /// it back at once.
    /// </summary>
    public int CurrentMap
    {
        get
        {
            currentMap = PlayfabPrefs.GetInt("currentMap", 0);
            return currentMap;
        }
        set
        {
            currentMap = value;
            PlayfabPrefs.SetInt("currentMap", currentMap, true);
        }
    }
    private int currentMap = 0;

    private static SmallBlob instance;
    public static SmallBlob Instance
    {
        get { 
            instance = new SmallBlob();
            return instance; 
        }
    }


    /// <summary>
    /// Start of the debug label grid, half a grid width minus the offset from the centre on both
    /// axes.
    /// </summary>
    private float originalX = -(NPCSpawner.gridBlobHalfWidth - NPCSpawner.gridOffset);
    private float originalZ = NPCSpawner.gridBlobHalfWidth - NPCSpawner.gridOffset;
    void Start()
    {

    }

    /// <summary>
    /// The map index is rerolled before the state checks, so it changes even when the respawn is
    /// skipped.
    /// </summary>
    public void createBlob(GameObject objBlob, bool a_showTip, short a_level, bool isChangeMap = true, Vector3 offsetV3 = new Vector3())
    {
        // The upper bound of Random.Range with ints is exclusive, so every map index can be
        // chosen.
        if (isChangeMap) CurrentMap = Random.Range(0, PlayfabManager.instance.MapArrayList.Count);
        // Spawning is skipped in pre-game outside battle royale, in tutorial steps other than
        // gameplay, and once the game has ended.
        if (PhotonGameController.instance.isInPreGame && !GameModeManager.instance.inBattleRoyale)
        {
            return;
        }

        if (GameModeManager.instance.inTutorial && !(TutorialManager.instance.step is TutorialStep_Gameplay))
        {
            return;
        }
        if (PhotonGameController.instance.isGameEnded)
        {
            return;
        }
        // Only a map change recycles the current NPCs; otherwise new blobs are added alongside
        // them.
        if (isChangeMap)
            RecycleNPC();
        PhotonGameController.instance.StartCoroutine(DelayedSpawnMapBlob(objBlob, a_level, isChangeMap, offsetV3));

    }

    /// <summary>
    /// Waiting one frame lets the recycling settle before the parent that runs NPC updates is
    /// reactivated and spawning begins.
    /// </summary>
    public static IEnumerator DelayedSpawnMapBlob(GameObject objBlob, short a_level, bool isChangeMap = true, Vector3 offsetV3 = new Vector3())
    {
        yield return null;
        SmallBlobPool.instance.smallBlobParent.SetActive(true);
        NPCSpawner.instance.SpawnMapBlob(objBlob, isChangeMap, offsetV3, a_level);
    }

    
    /// <summary>
    /// The parent is deactivated first so that its Update and FixedUpdate stop driving NPCs while
    /// they return to the pool. Each live NPC is also removed from the level grid, and then the
    /// list is emptied.
    /// </summary>
    private void RecycleNPC()
    {
        SmallBlobPool.instance.smallBlobParent.SetActive(false);
        if (NPC.instances != null && NPC.instances.Count > 0)
        {
            for (int i = 0; i < NPC.instances.Count; i++)
            {
                if (NPC.instances[i])
                {
                    SmallBlobPool.instance.Recycle(NPC.instances[i].gameObject);
                    LevelManager.RemoveEntity(LevelManager.GridEntities.NPC, NPC.instances[i]);
                }
            }

            NPC.instances.Clear();
        }
    }

    /// <summary>
    /// Places a text label reading "column*row" on each grid cell. Z steps down by one cell per row
    /// and is reset for each column, while X moves by one cell per column.
    /// </summary>
    private void printPosition()
    {
        for (int i = 1; i <= NPCSpawner.gridBlobWidth; i++)
        {
            for (int j = 1; j <= NPCSpawner.gridBlobWidth; j++)
            {
                string Pos = i + "*" + j;
                TextMesh text = Instantiate(NPCSpawner.instance.textMesh, new Vector3(originalX, 0, originalZ), Quaternion.Euler(new Vector3(90, 0, 0)));
                text.text = Pos;
                originalZ -= NPCSpawner.gridBlobCellSize;
            }
            originalX += NPCSpawner.gridBlobCellSize;
            originalZ = NPCSpawner.gridBlobHalfWidth - NPCSpawner.gridOffset;
        }
    }
}
