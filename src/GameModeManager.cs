/*
 * Tracks the current game mode, persisting it through PlayfabPrefs, and turns a mode choice into a
 * level map, score limit and team setting. ChangeGameMode stores the mode and configures those
 * fields. When the map differs from the one last loaded, it destroys the spawned map and the
 * PickupSpawner instances before instantiating the new map prefab from Resources. AsyncLoadScene
 * loads the fight scene first and only then calls ChangeGameMode, so the map is spawned into the
 * new scene. While SaveGameManager.showTutorial is set, the mode always reads as NOVICETUTORIAL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameModeManager : MonoBehaviour
{
    /// <summary>
    /// Values are saved through PlayfabPrefs as ints, so they must stay stable; Max (10000) is the
    /// "no mode" sentinel used by currentMode and PregameMode.
    /// </summary>
    public enum GameMode
    {
        TEAM_2V2 = 0,
        TEAM_5V5 = 1,
        FREE_FOR_ALL = 2,
        OFFLINE_BOTS = 3,
        TUTORIAL = 4,
        FFA_TUTORIAL = 5,
        BATTLE_ROYALE = 6,
        INFINITI = 7,
        NOVICETUTORIAL = 8,
        CHALLENGE_BOSS = 9,
        SKILLTRYPLAY = 10,

        Max = 10000,
    }

    /// <summary>
    /// Each name except None is used verbatim as the Resources path of its map prefab, so renaming
    /// a member means renaming the prefab.
    /// </summary>
    public enum LevelMap
    {
        None = 0,
        Level_Map_02 = 1,
        Level_Map_Tutorial = 2,
        Level_Test = 3,
        Level_Map_5v5 = 4,
        Level_Map_BOSS = 5,
        Level_Map_SkillTryPlay=6,
    }

    const string SaveGameModeKey = "SaveGameModeKey";
    /// <summary>
    /// The first read, while currentMode still holds the Max sentinel, loads the saved value,
    /// defaulting to FREE_FOR_ALL; every assignment is written straight back to PlayfabPrefs.
    /// </summary>
    public GameMode gameMode
    {
        get
        {
            if (SaveGameManager.showTutorial)
            {
                return GameMode.NOVICETUTORIAL;
            }
            if (currentMode == GameMode.Max)
            {
                currentMode = (GameMode)PlayfabPrefs.GetInt(SaveGameModeKey, (int)GameMode.FREE_FOR_ALL);
            }
            return currentMode;
        }

        private set
        {
            currentMode = value;
            PlayfabPrefs.SetInt(SaveGameModeKey, (int)currentMode, true);
        }
    }

    GameMode currentMode = GameMode.Max;

    const string SavePreModeKey = "SavePreModeKey";

    /// <summary>
    /// Mode to return to after leaving SKILLTRYPLAY; 10000 is GameMode.Max, meaning nothing is
    /// stored, and AsyncLoadScene resets it to Max once used.
    /// </summary>
    public GameMode PregameMode
    {
        get
        {
            return (GameMode)PlayfabPrefs.GetInt(SavePreModeKey, 10000);
        }

        set
        {
            PlayfabPrefs.SetInt(SavePreModeKey, (int)value, true);
        }
    }

    /// <summary>
    /// Map loaded last; ChangeGameMode compares against it to skip reloading, and ClearAll resets
    /// it to None.
    /// </summary>
    LevelMap PrelevelMap;

    internal LevelMap levelMap = LevelMap.Level_Map_02;
    /// <summary>
    /// Stays -1 until a mode that sets a limit is chosen; modes that don't assign it keep the
    /// previous value.
    /// </summary>
    int scoreToWin = -1;
    internal bool teamsEnabled = false;
    internal bool ranked = false;

    /// <summary>
    /// The gameMode getter returns NOVICETUTORIAL whenever showTutorial is set, so this is true
    /// exactly when showTutorial is true.
    /// </summary>
    public bool inTutorial
    {
        get
        {
            return (gameMode == GameMode.NOVICETUTORIAL && SaveGameManager.showTutorial) == true;
        }
    }

    /// <summary>
    /// Also true for TUTORIAL, so code branching on this flag treats TUTORIAL like BATTLE_ROYALE.
    /// </summary>
    public bool inBattleRoyale
    {
        get
        {
            return (gameMode == GameMode.BATTLE_ROYALE || gameMode == GameMode.TUTORIAL) == true;
        }
    }

    public bool inInfiniti
    {
        get
        {
            return (gameMode == GameMode.INFINITI) == true;
        }
    }

    public bool inFreeForAll
    {
        get
        {
            return (gameMode == GameMode.FREE_FOR_ALL ) == true;
        }
    }

    public bool inChallengeBoss
    {
        get
        {
            return (gameMode == GameMode.CHALLENGE_BOSS) == true;
        }
    }

    public bool inTEAM_5V5
    {
        get
        {
            return (gameMode == GameMode.TEAM_5V5) == true;
        }
    }

    public bool inSkillTryPlay
    {
        get
        {
            return (gameMode == GameMode.SKILLTRYPLAY) == true;
        }
    }

    public static GameModeManager instance;

    private void Awake()
    {
        Menu.playedGameBefore = true;
        instance = this;
    }

    public void ChangeGameMode(GameMode _gameMode)
    {
        gameMode = _gameMode;

        // Switches on the getter, not the argument, so while showTutorial is set the
        // NOVICETUTORIAL branch runs whatever was passed. TEAM_2V2 leaves levelMap unchanged.
        switch (gameMode)
        {
            case GameMode.TEAM_2V2:
                scoreToWin = DefaultVariables.Instance.GetInt("ScoreLimit2v2");
                teamsEnabled = true;
                break;

            case GameMode.TEAM_5V5:
                levelMap = LevelMap.Level_Map_5v5;
                scoreToWin = DefaultVariables.Instance.GetInt("ScoreLimit5v5");
                teamsEnabled = true;
                break;

            case GameMode.FREE_FOR_ALL:
            case GameMode.FFA_TUTORIAL:
                levelMap = LevelMap.Level_Map_02;
                SmallBlobPool.instance.InitSmallBlob(150);
                teamsEnabled = false;
                break;

            case GameMode.TUTORIAL:
            case GameMode.NOVICETUTORIAL:
                levelMap = LevelMap.Level_Map_Tutorial;
                MenuManager.instance.gameObject.SetActive(false);
                HUDManager.instance.gameObject.SetActive(true);
                PhotonNetworkManager.instance.TutorialPlayerGame();
                SmallBlobPool.instance.InitSmallBlob(50);
                teamsEnabled = false;
                break;

            case GameMode.OFFLINE_BOTS:
                levelMap = LevelMap.Level_Map_02;
                teamsEnabled = false;
                break;
            case GameMode.BATTLE_ROYALE:
                levelMap = LevelMap.Level_Map_02;
                teamsEnabled = false;
                break;
            case GameMode.INFINITI:
                levelMap = LevelMap.Level_Map_02;
                teamsEnabled = false;
                break;
            case GameMode.SKILLTRYPLAY:
                levelMap = LevelMap.Level_Map_SkillTryPlay;
                teamsEnabled = false;
                MenuManager.instance.gameObject.SetActive(false);
                HUDManager.instance.gameObject.SetActive(true);
                break;
            case GameMode.CHALLENGE_BOSS:
                levelMap = LevelMap.Level_Map_BOSS;
                scoreToWin = DefaultVariables.Instance.GetInt("ScoreLimit5v5");
                teamsEnabled = true;
                break;
        }

        Debug.LogError("gameMode: " + gameMode);

        // Reloads only on a map change; for example, switching FREE_FOR_ALL to BATTLE_ROYALE keeps
        // Level_Map_02. Pickup spawners are destroyed only when a previous map object existed.
        if (PrelevelMap != levelMap)
        {
            if (spawnedLevelMap)
            {
                Destroy(spawnedLevelMap);

                if (PickupSpawner.instances.Count != 0)
                {
                    for (int i = 0; i < PickupSpawner.instances.Count; i++)
                    {
                        Destroy(PickupSpawner.instances[i].gameObject);
                    }
                }
            }

            LoadLevelMap(levelMap);
        }
    }

    private void LoadLevelMap(LevelMap _levelMap)
    {
        PrelevelMap = _levelMap;
        // The prefab name comes from levelMap.ToString(), which equals the argument at the call in
        // ChangeGameMode; the instance is kept so the next map change can destroy it.
        spawnedLevelMap = (GameObject)Instantiate(Resources.Load(levelMap.ToString()), Helpers.Vec3Zero, Quaternion.identity);
    }

    /// <summary>
    /// Drops the map reference without destroying the object, so the next ChangeGameMode destroys
    /// nothing and always loads a map.
    /// </summary>
    public void ClearAll()
    {
        spawnedLevelMap = null;
        PrelevelMap = LevelMap.None;
    }

    public IEnumerator AsyncLoadScene(float time = 0.0f, System.Action loadCompleted = null, GameMode _gameMode = GameMode.FREE_FOR_ALL)
    {
        // Leaving skill try-play with a saved mode restores that mode, overrides the _gameMode
        // argument with it and clears the saved value.
        if (gameMode == GameMode.SKILLTRYPLAY && PregameMode != GameMode.Max)
        {
            gameMode = PregameMode;
            _gameMode = gameMode;
            PregameMode = GameMode.Max;
        }

        AsyncOperation sceneAsync = SceneManager.LoadSceneAsync("Game Scene Fight");
        // With activation held back, Unity stops progress at 0.9; the loop then runs loadCompleted
        // and releases activation, and isDone turns true once the scene is active.
        sceneAsync.allowSceneActivation = false;
        yield return new WaitForSeconds(time);

        while (!sceneAsync.isDone)
        {
            if (sceneAsync.progress >= 0.9f)
            {
                if (loadCompleted != null)
                    loadCompleted();

                sceneAsync.allowSceneActivation = true;
            }

            yield return null;
        }

        // Runs after the new scene is active, so the map is instantiated into it.
        ChangeGameMode(_gameMode);
    }

    public int GetScoreToWin()
    {
        return scoreToWin;
    }

    GameObject spawnedLevelMap = null;
}
