/*
 * Drives the pooled NPCs from one object: FixedUpdate moves each living, enabled NPC, and Update
 * handles a survival countdown. Deactivating this object, as the respawn flow does, stops both
 * loops, and both skip their work while the tutorial is shown.
 */
using UnityEngine;

public class SmallBlobParent : MonoBehaviour
{
    float survivalTime = -1;
    private float dTime;
    void Update()
    {
        if (SaveGameManager.showTutorial) return;
        dTime = Time.deltaTime;
        if (NPC.instances != null)
        {
            
            for (int i = 0; i < NPC.instances.Count; i++)
            {
                if (NPC.instances[i] && !NPC.instances[i].isDead)
                {
                    // The countdown only runs while survivalTime is positive. The NPC whose turn
                    // drops it below zero dies with killer id -1.
                    if(survivalTime > 0)
                    {
                        survivalTime -= dTime;
                        if(survivalTime < 0)
                        {
                            NPC.instances[i].RPCOwningPlayerOnDeath(-1, 0, 0);
                        }
                    }
                }
            }

            
        }
    }

    /// <summary>
    /// Pooled blobs have their NPC component disabled, so the enabled check leaves them out of
    /// movement.
    /// </summary>
    private void FixedUpdate()
    {
        if (SaveGameManager.showTutorial) return;
        if (NPC.instances != null)
        {
            for (int i = 0; i < NPC.instances.Count; i++)
            {
                if (NPC.instances[i] && !NPC.instances[i].isDead && NPC.instances[i].enabled)
                {
                    NPC.instances[i].UpdateMove();
                }
            }
        }
    }
}
