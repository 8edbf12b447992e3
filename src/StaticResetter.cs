/*
 * Resets shared static registries. Player.instances becomes a new empty list, the NPC and
 * Controller lists become null, and spawner flags, saved blobs, medals, bot names and pools are
 * cleared.
 */
using System.Collections.Generic;
using dalratra;
using UnityEngine;

public class StaticResetter
{
    public static void ResetStaticReferences()
    {
        Player.instances = new List<Player>();
        NPC.instances = null;
        Controller.instances = null;
        NPCSpawner.isCreateBlob = false;
        NPCSpawner.m_respawnedBlobSaving.Clear();
        MedalsManager.instance.ClearAllData();
        BotManager.instance.randBotNames.Clear();
        SmallBlobPool.instance.ClearAll();
        GameModeManager.instance.ClearAll();
        ArtContainer.ResetRecyclePools();
        NPCArtContainer.ResetRecyclePools();

    }
}
