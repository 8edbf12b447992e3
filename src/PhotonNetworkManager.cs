/*
 * Starts matches for a chosen game mode. It records the mode, picks a scene for that mode, loads
 * the scene asynchronously, and once loading finishes spawns the local player and calls Init on
 * PhotonGameController.instance. StartOrFindGame and StartTutorialGame both reach
 * LoadLevelBasedOnLastMode through CreateRoom, and that method reads lastMode, so lastMode must be
 * set before CreateRoom runs. Player limits per mode come from the inspector array, and several
 * modes are overwritten from Yodo1OnlineManager values the first time playersPerModeSorted is
 * read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using dalratra;

public class PhotonNetworkManager : MonoBehaviour
{
    /// <summary>
    /// One inspector entry giving the room size limits for one mode; the Range attribute limits the
    /// inspector sliders to 0–50.
    /// </summary>
    [Serializable]
    public struct PlayersPerMode
    {
        [SerializeField]
        public GameModeManager.GameMode mode;

        [SerializeField]
        [Range(0f, 50f)]
        public byte minPlayersPerRoom;

        [SerializeField]
        [Range(0f, 50f)]
        public byte maxPlayersPerRoom;
    }

    [SerializeField]
    private PlayersPerMode[] playersPerMode;

    /// <summary>
    /// Lazy cache built from playersPerMode on first read and never rebuilt, so later edits to the
    /// array are not reflected.
    /// </summary>
    private Dictionary<GameModeManager.GameMode, PlayersPerModeWithoutMode> m_playersPerModeSorted;

    private const string deviceGameVersion = "NotEditor";

    [NonSerialized]
    public bool isSearchingForGame;

    [NonSerialized]
    public GameModeManager.GameMode lastMode;

    public static PhotonNetworkManager instance;

    [SerializeField]
    private string[] room2v2;

    [SerializeField]
    private string[] room5v5;

    [SerializeField]
    private string[] roomFFA;

    [SerializeField]
    private string[] roomBattleRoyale;

    [SerializeField]
    private string roomTutorial;

    [SerializeField]
    private string roomFFATutorial;

    private float hostTime;

    private float joinTime;

    private WaitForSeconds minJoinRandomGameWait;

    private int currentSearchEloRange;

    private DateTime beginSearchiTime;

    private bool lastIsRanked;

    private bool lastForceNoBots;

    public string PhotonCustomAuthenticationToken;

    internal Dictionary<GameModeManager.GameMode, PlayersPerModeWithoutMode> playersPerModeSorted
	{
		get
		{
			// The switch writes the overridden limits back into the serialized array before
			// copying them. Modes without a case, and CHALLENGE_BOSS, keep their inspector values.
			// The byte casts are unchecked, so a config value of 300 would become 44.
			if (m_playersPerModeSorted == null)
			{
				m_playersPerModeSorted = new Dictionary<GameModeManager.GameMode, PlayersPerModeWithoutMode>();
				for (int i = 0; i < playersPerMode.Length; i++)
				{
					switch (playersPerMode[i].mode)
					{
						case GameModeManager.GameMode.FREE_FOR_ALL:
							playersPerMode[i].minPlayersPerRoom = (byte)Yodo1OnlineManager.MinPlayersperRoomConfig;
							playersPerMode[i].maxPlayersPerRoom = (byte)Yodo1OnlineManager.MaxPlayersperRoomConfig;
							break;
						case GameModeManager.GameMode.INFINITI:
							playersPerMode[i].minPlayersPerRoom = (byte)Yodo1OnlineManager.PlayersperRoomInfiniti;
							playersPerMode[i].maxPlayersPerRoom = (byte)Yodo1OnlineManager.PlayersperRoomInfiniti;
							break;
						case GameModeManager.GameMode.NOVICETUTORIAL:
							playersPerMode[i].minPlayersPerRoom = (byte)Yodo1OnlineManager.MinPlayersperRoomConfig;
							playersPerMode[i].maxPlayersPerRoom = (byte)Yodo1OnlineManager.MinPlayersperRoomConfig;
							break;
						case GameModeManager.GameMode.TEAM_5V5:
							playersPerMode[i].minPlayersPerRoom = (byte)Yodo1OnlineManager.PlayersperRoomTeamConfig;
							playersPerMode[i].maxPlayersPerRoom = (byte)Yodo1OnlineManager.PlayersperRoomTeamConfig;
							break;
						case GameModeManager.GameMode.SKILLTRYPLAY:
							playersPerMode[i].minPlayersPerRoom = 10;
							playersPerMode[i].maxPlayersPerRoom = 10;
							break;
						case GameModeManager.GameMode.CHALLENGE_BOSS:
							break;
					}
					// Add throws if the array lists the same mode twice.
					m_playersPerModeSorted.Add(playersPerMode[i].mode, new PlayersPerModeWithoutMode(playersPerMode[i].minPlayersPerRoom, playersPerMode[i].maxPlayersPerRoom));
				}
			}
			return m_playersPerModeSorted;
		}
	}

	/// <summary>
	/// Keeps the first instance alive across scene loads; any later copy, such as one placed in a
	/// newly loaded scene, destroys its own GameObject.
	/// </summary>
	private void Awake()
	{
		if (instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// joinTime and hostTime are absolute times, e.g. Time.time 12 with MinGameSearchTime 3 gives
	/// joinTime 15. isSearchingForGame is set after CreateRoom, but the scene load is a coroutine,
	/// so CreatePlayer clears the flag only later, once loading is done.
	/// </summary>
	public void StartOrFindGame(GameModeManager.GameMode a_mode, bool a_ranked, bool a_forceNoBots = false)
	{
		beginSearchiTime = DateTime.UtcNow;
		lastMode = a_mode;
		lastIsRanked = a_ranked;
		lastForceNoBots = a_forceNoBots;
		joinTime = Time.time + DefaultVariables.Instance.GetFloat("MinGameSearchTime");
		hostTime = Time.time + DefaultVariables.Instance.GetFloat("MaxGameSearchTime");
		if (!PanelManager.Instance.panels[15].gameObject.activeSelf)
		{
			PanelManager.Instance.EnableScreen(PanelID.SearchingForGame);
		}
		currentSearchEloRange = DefaultVariables.Instance.GetInt("StartingAcceptedEloRange");
		CreateRoom();
		isSearchingForGame = true;
	}

	/// <summary>
	/// Loads no scene; it runs in whatever scene is current. The indexer throws
	/// KeyNotFoundException if FREE_FOR_ALL has no entry.
	/// </summary>
	public void StartSinglePlayerGame()
    {
        lastMode = GameModeManager.GameMode.FREE_FOR_ALL;
        PlayersPerModeWithoutMode playersPerModeWithoutMode = playersPerModeSorted[GameModeManager.GameMode.FREE_FOR_ALL];
        
        PhotonGameController.instance.Init();
    }

	/// <summary>
	/// Unlike the scene-loading path, Init runs here before the player is created.
	/// </summary>
	public void TutorialPlayerGame()
    {
        lastMode = GameModeManager.GameMode.NOVICETUTORIAL;
        PlayersPerModeWithoutMode playersPerModeWithoutMode = playersPerModeSorted[GameModeManager.GameMode.NOVICETUTORIAL];

        PhotonGameController.instance.Init();
        CreatePlayer();
    }

    public void SkillTryPlayerGame()
	{
        lastMode = GameModeManager.GameMode.SKILLTRYPLAY;
        PlayersPerModeWithoutMode playersPerModeWithoutMode = playersPerModeSorted[GameModeManager.GameMode.SKILLTRYPLAY];

        PhotonGameController.instance.Init();
    }

	/// <summary>
	/// When a_waitForLoadScreen is true, the coroutine waits and then calls back with false. a_5v5
	/// true selects TEAM_5V5, false selects FFA_TUTORIAL.
	/// </summary>
	public void StartTutorialGame(bool a_5v5, bool a_waitForLoadScreen)
	{
		if (a_waitForLoadScreen)
		{
			StartCoroutine(DelayedStartTutorialGame(a_5v5));
			return;
		}
		lastMode = ((!a_5v5) ? GameModeManager.GameMode.FFA_TUTORIAL : GameModeManager.GameMode.TEAM_5V5);
		PlayersPerModeWithoutMode playersPerModeWithoutMode = playersPerModeSorted[lastMode];
		CreateRoom();
	}

	/// <summary>
	/// Throws KeyNotFoundException if lastMode has no entry in playersPerMode.
	/// </summary>
	public int MaxPlayer(){
		int player = playersPerModeSorted[lastMode].maxPlayersPerRoom;
		return player;
    }
		
	public IEnumerator DelayedStartTutorialGame(bool a_5v5)
	{
		// The wait object is cached on first use, so a later change to the configured time is not
		// picked up.
		if (minJoinRandomGameWait == null)
		{
			minJoinRandomGameWait = new WaitForSeconds(DefaultVariables.Instance.GetFloat(StaticStrings.VariablesKeys.minGameSearchTime));
		}
		yield return minJoinRandomGameWait;
		StartTutorialGame(a_5v5, false);
	}

	public void CreateRoom()
	{
		LoadLevelBasedOnLastMode();
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
	/// Length-1. An empty array gives index 0 and throws. SKILLTRYPLAY reuses the novice tutorial
	/// scene, and modes without a case, such as INFINITI, throw.
	/// </summary>
	private void LoadLevelBasedOnLastMode()
	{
		switch (lastMode)
		{
			case GameModeManager.GameMode.TEAM_2V2:
				{
					int mapIndex = UnityEngine.Random.Range(0, room2v2.Length);
					StartCoroutine(LoadScene(room2v2[mapIndex]));
					break;
				}
			case GameModeManager.GameMode.TEAM_5V5:
				{
					int mapIndex = UnityEngine.Random.Range(0, room5v5.Length);
					StartCoroutine(LoadScene(room5v5[mapIndex]));
					break;
				}
			case GameModeManager.GameMode.FREE_FOR_ALL:
				{
					int mapIndex = UnityEngine.Random.Range(0, roomFFA.Length);
					StartCoroutine(LoadScene(roomFFA[mapIndex]));
					break;
				}
			case GameModeManager.GameMode.BATTLE_ROYALE:
				{
					int mapIndex = UnityEngine.Random.Range(0, roomBattleRoyale.Length);
					StartCoroutine(LoadScene(roomBattleRoyale[mapIndex]));
					break;
				}
			case GameModeManager.GameMode.NOVICETUTORIAL:
				StartCoroutine(LoadScene(roomTutorial));
				break;
			case GameModeManager.GameMode.FFA_TUTORIAL:
				StartCoroutine(LoadScene(roomFFATutorial));
				break;
            case GameModeManager.GameMode.SKILLTRYPLAY:
                StartCoroutine(LoadScene(roomTutorial));
                break;
            default:
				throw new UnityException("Invalid game mode!");
		}
	}

	/// <summary>
	/// The player is created before Init runs. The trailing loop only returns once
	/// PanelManager.Instance compares as a live Unity object.
	/// </summary>
	private IEnumerator LoadScene(string name)
	{
		AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
		while (!async.isDone)
		{
			yield return null;
		}

        CreatePlayer();
        PhotonGameController.instance.Init();
        while (!PanelManager.Instance)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Clears the search flag and spawns the "PlayerController" prefab from Resources at
    /// Helpers.Vec3Zero with no rotation.
    /// </summary>
    public void CreatePlayer()
	{
		isSearchingForGame = false;
		UnityEngine.Object.Instantiate(Resources.Load("PlayerController"), Helpers.Vec3Zero, Quaternion.identity);
	}
}
