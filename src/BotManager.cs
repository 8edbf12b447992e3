/*
 * Tops up a match with locally spawned bot controllers and trims them as real players come and go.
 * FillGameWithBots asks the AddBot coroutine, run on CoroutineManager, for the mode's minimum room
 * size minus the one local player, or for a configured count in the tutorial. AddBot spawns them
 * one per frame. OnPlayerLeft prunes destroyed entries from Controller.instances and adds one bot
 * when the count drops below that minimum. OnPlayerJoined removes one bot when the count rises
 * above it. No bot is spawned or removed while the pre-game flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotManager : MonoBehaviour
{
    public static BotManager instance;

    /// <summary>
    /// Its object name is the Resources path that AddBot loads the bot prefab from.
    /// </summary>
    public BotController botController;

    [SerializeField]
    private float timeToSpawnBotsOver;


    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        randBotNames.Clear();
    }

    public void FillGameWithBots()
    {
        // Example: a mode whose minimum is 6 players asks AddBot for 5 bots.
        int localPlayersInRoom = 1;
        int botsToSpawn = PhotonNetworkManager.instance.playersPerModeSorted[GameModeManager.instance.gameMode].minPlayersPerRoom - localPlayersInRoom;
        if (GameModeManager.instance.inTutorial)
        {
            botsToSpawn = dalratra.Singleton<DefaultVariables>.Instance.GetInt("BotsInTutorialGame");
        }
        // The coroutine is owned by CoroutineManager rather than this component, so it keeps
        // running as long as that object does.
        CoroutineManager.instance.StartCoroutine(AddBot(botsToSpawn));

        if (GameModeManager.instance.inTutorial)
        {
            for (int i = 0; i < Controller.instances.Count; i++)
            {
                if (Controller.instances[i].isBot == true)
                {
                    Controller.instances[i].disableInitialSpawn = true;
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Exits without spawning in pre-game or when no local player exists. It loads the prefab once
    /// and then instantiates each bot at the origin.
    /// </summary>
    IEnumerator AddBot(int noOfBotsToSpawn)
    {

        if(PhotonGameController.instance.isInPreGame)
        {
            yield break;
        }

        if (PlayerController.localInstance == null)
        {
            yield break;
        }

        if (GameModeManager.instance.inSkillTryPlay)
        {
            yield return new WaitForSeconds(0.5f);
        }

        var t_botObj = Resources.Load(botController.name);

        for (int i = 0; i < noOfBotsToSpawn; i++)
        {
            GameObject bot = Instantiate(t_botObj, Vector3.zero, Quaternion.identity) as GameObject;
            if (GameModeManager.instance.inTutorial)
            {
                // As FillGameWithBots does for the bots there at its call, so later ones too hold their first spawn.
                bot.GetComponent<Controller>().disableInitialSpawn = true;
            }
            // Waiting one frame between bots spreads the instantiation cost over several frames.
            yield return null;
        }
    }

    public void OnPlayerLeft()
    {

        if (PhotonGameController.instance.isInPreGame)
        {
            return;
        }

        if (GameModeManager.instance.inBattleRoyale)
        {
            return;
        }
        // Destroyed controllers compare as null in Unity. After each removal, i is stepped back so
        // that the entry shifted into slot i is still checked.
        for (int i = 0; i < Controller.instances.Count; i++)
        {
            if (!Controller.instances[i])
            {
                Controller.instances.RemoveAt(i);
                i--;
            }
        }


        // Example: with a minimum of 6 and 5 live controllers after pruning, one bot is added.
        // Only one bot is added per call, however large the shortfall.
        if (Controller.instances.Count < PhotonNetworkManager.instance.playersPerModeSorted[GameModeManager.instance.gameMode].minPlayersPerRoom)
        {
            CoroutineManager.instance.StartCoroutine(AddBot(1));
        }
        
    }

    public void OnPlayerJoined()
    {
        if (PhotonGameController.instance.isInPreGame)
        {
            return;
        }

        // Acts only when the count is above the minimum, and removes at most one bot per call.
        if (Controller.instances.Count > PhotonNetworkManager.instance.playersPerModeSorted[GameModeManager.instance.gameMode].minPlayersPerRoom)
        {
            List<Controller> bots = new List<Controller>();
            // Bots are collected from the back, so bots[0] is the bot that comes last in
            // Controller.instances.
            for (int i = Controller.instances.Count - 1; i >= 0; i--)
            {
                var l_player = Controller.instances[i];
                if (l_player.isBot)
                {
                    bots.Add(l_player);
                }
            }

            // The returned value is compared with each bot's team, so the first bot found on that
            // team is the one removed.
            int numOfTeamPlayers = Controller.GetTeamWithMostPlayers();
            for (int i = 0; i < bots.Count; i++)
            {
                if (bots[i].team == numOfTeamPlayers)
                {
                    // The player object driven by the bot is destroyed along with the bot itself.
                    if (bots[i].controlledPlayer != null)
                    {
                        Destroy(bots[i].controlledPlayer.gameObject);
                    }
                    Destroy(bots[i].gameObject);
                    return;
                }
            }

            // No bot is on that team, so the bot latest in Controller.instances is removed
            // instead.
            if (bots.Count > 0)
            {
                if (bots[0].controlledPlayer != null)
                {
                    Destroy(bots[0].controlledPlayer.gameObject);
                }
                Destroy(bots[0].gameObject);
            }
          
        }
    }
    public List<int> randBotNames = new List<int>();
}
