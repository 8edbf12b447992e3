/*
 * Boots the game's local account and data layer as a persistent singleton, then serves reward,
 * store and save operations against local save data. Control runs Initialise, LoginAnonymous,
 * OnLoginSuccess, which marks the login and loads the config singletons and map arrays, then the
 * save games; LoadNext then reads player data, sets each readiness flag and initialises managers.
 * Once loadPercent reaches 1, WaitForAllData waits briefly and either loads the game scene or
 * shows a quit popup when there is no network. Later calls for purchases, achievements, level-ups
 * and end-of-game rewards read and write the SaveGameBase singletons directly. SetPlayerData only
 * writes after a completed login with player data loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using dalratra;

/// <summary>
/// Kept alive across scene loads; the first instance to run Awake becomes the static instance and
/// any later copy destroys its own GameObject.
/// </summary>
public class PlayfabManager : UnityEngine.MonoBehaviour
{
	// Types of PlayFab login (sorted into "recoverable" and not)
	public enum PlayfabLoginType
	{
		NOT_LOGGED_IN = 0,
		ANONYMOUS = 1,     // An unrecoverable login
		RECOVERABLE = 2,
		FACEBOOK = 3,
	}

	/// <summary>
	/// Holds the type requested by the login in progress; it is copied into loginType only in
	/// OnLoginSuccess, so the public value changes only once a login completes.
	/// </summary>
	private PlayfabLoginType attemptedLoginType;

	public static PlayfabManager instance;

	/// <summary>
	/// Starts from the integer stored under "PlayFabLoginType" in Awake, then is replaced on login
	/// and by AddDetailsToAccount.
	/// </summary>
	public PlayfabLoginType loginType { get; private set; }
	/// <summary>
	/// Private, and within this class never set back to NOT_LOGGED_IN, so LoginAnonymous can start
	/// the load sequence at most once per instance; SetPlayerData also requires LOGGED_IN.
	/// </summary>
	private LoginState loginState;

	public string UserID { get; private set; }
	public string UserDisplayName { get; private set; }
	private string m_userAvatar = "";
	public string UserAvatar
	{
		get
		{
			// Never hands out null: a missing avatar reads as an empty string.
			return !string.IsNullOrEmpty( m_userAvatar ) ? m_userAvatar : "";
		}
		private set
		{
			m_userAvatar = value;
		}
	}
	public string playFabName = "";

	// Possible login states
	public enum LoginState
	{
		NOT_LOGGED_IN = 0,
		LOGGING_IN = 1,
		MAKING_ACCOUNT = 2,
		LOGGED_IN = 3,
	}

	// "flags" - safety measures to make sure all required data is here before the game starts
	private bool hasCatalogueData = false;
	private bool hasTitleData = false;
	private bool hasInventoryData = false;
	private bool hasPlayerStats = false;
	private bool hasPlayerData = false;
	private bool hasAccountInfo = false;
	private bool hasplayerData = false;
	private bool hasManagersData = false;
	public bool LoginPopupShow = false;
	/// <summary>
	/// A positive SeasonOverride stat wins; zero or below falls back to the season read in
	/// LoadGameConfigs. For example, an override of 3 gives 3, while an override of 0 with a loaded
	/// season of 7 gives 7, and before configs load it gives -1.
	/// </summary>
	public int Season => PlayerProfile.GetStatInt( PlayerProfileStats.SeasonOverride, 0 ) > 0
		? PlayerProfile.GetStatInt( PlayerProfileStats.SeasonOverride, 0 )
		: season;
	private string savedTitleDataVersions;

	private string savedLastDailyStore;
	private int season = -1;
	/// <summary>
	/// Null means no known leaderboard rank; OnHasPlayerStatsAndTitleData clears it whenever the
	/// player isn't ranked or has no RankedElo stat.
	/// </summary>
	internal int? leaderboardPosition = null;
	/// <summary>
	/// Filled from the PlayersToGiveLeaderPodiumTo config in LoadGameConfigs.
	/// </summary>
	public int playersToGiveLeaderPodiumTo { get; private set; }
	/// <summary>
	/// Only the time of day carries meaning; LoadNext fixes the date part at year, month and day 1.
	/// </summary>
	internal System.DateTime storeUpdateTime;
	public bool isUpdatingTitleData { get; private set; }

	private DebugLogging logger = new DebugLogging( DebugLogging.DebugTypes.ConsoleErrorsOnly );

	/// <summary>
	/// Percentage of loading completed, so our loading screen doesn't go blank.
	/// </summary>
	public float loadPercent
	{
		get
		{
			// Login is worth 2 points and each of the eight flag checks below 1, out of 10. For
			// example, logged in with only title and catalogue data gives 4 / 10 = 0.4, and
			// everything set gives 1.0.
			int outputCount = 0;

			if( loginState == LoginState.LOGGED_IN )
			{
				outputCount += 2;
			}

			if( hasCatalogueData )
			{
				outputCount += 1;
			}
			if( hasTitleData )
			{
				outputCount += 1;
			}
			if( hasInventoryData )
			{
				outputCount += 1;
			}
			if( hasPlayerStats )
			{
				outputCount += 1;
			}
			if( hasPlayerData )
			{
				outputCount += 1;
			}
			if( hasAccountInfo )
			{
				outputCount += 1;
			}

			if( hasPlayerData )
			{
				outputCount += 1;
			}
			if( hasManagersData )
			{
				outputCount++;
			}

			// The 10f divisor forces float division; integer division would read 0 until every
			// point was in.
			return outputCount / 10f;
		}
	}

	public bool isSetNickName
	{
		get
		{
			// Becomes true once AttemptSetNickname or AddDetailsToAccount stores a non-empty
			// DisplayName.
			return !string.IsNullOrEmpty( SaveGameBase<SaveGameAccountInfo>.Instance.DisplayName );
		}
	}

	/// <summary>
	/// Set in InitPlayerData through ConvertTime: current UTC time when no stored value exists,
	/// DateTime.MinValue when the stored text doesn't parse.
	/// </summary>
	public DateTime nextFreeChestTime;

	public const int SET_PLAYERDATA_MAX_ATTEMPTS = 5;
	int currentSetPlayerDataAttempts = 0;

	private Dictionary<string, string> lastPlayerDataUpdate = null;

	/// <summary>
	/// Set while SetPlayerData is writing its keys, so a call arriving during that loop buffers
	/// instead of writing.
	/// </summary>
	private bool settingPlayerData = false;

	/// <summary>
	/// Collects updates that arrive while settingPlayerData is true, merged with
	/// Helpers.MergeDictionaries.
	/// </summary>
	private Dictionary<string, string> bufferedDataToSet = new Dictionary<string, string>();

	/// <summary>
	/// Resource names read by InitPipRiverConfig in order, so MapArrayList[i] holds the map built
	/// from fileName[i].
	/// </summary>
	public string[] fileName =
	{
		"csv", "csv1",
	};
	/// <summary>
	/// Appended to and never cleared here, so each InitPipRiverConfig call adds another set of
	/// entries.
	/// </summary>
	public List<short[]> MapArrayList = new List<short[]>();

	private readonly List<string> dailyStoreString = new List<string>
	{
		"TodaysDailyStore",
		"TodaysDailyStore_" + CurrentBundleVersion.Version,
	};

	private System.Action onDailyStoreUpdateComplete = null;

	private float timeToCheckUntil = -1f;

	// This prepares values, should only run a single time
	private void Awake()
	{
		// Make Singleton and stick around
		if(instance != null)
		{
			// Destroys the duplicate's whole GameObject; the early return skips the prefs read, so
			// the surviving instance keeps its state.
			Destroy( gameObject );
			return;
		}
		else
		{
			instance = this;
			DontDestroyOnLoad( this );
		}

		// Casts the stored integer back to the enum, defaulting to NOT_LOGGED_IN when nothing is
		// stored.
		loginType = (PlayfabLoginType)PlayfabPrefs.GetInt( "PlayFabLoginType", (int)PlayfabLoginType.NOT_LOGGED_IN );
	}

	/// <summary>
	/// Public entry point; starts the anonymous login and with it the whole load sequence.
	/// </summary>
	public void Initialise()
	{
		LoginAnonymous();
	}
	
	/// <summary>
	/// Writes straight into the account save singleton without going through SetPlayerData, so it
	/// works whatever the login state; the login type changes in memory only, then the login and
	/// settings panels close.
	/// </summary>
	public void AddDetailsToAccount( string a_username, string a_displayName, string a_password, string a_email )
	{
		// we can save them directly to SaveGameAccountInfo
		var accountInfo = SaveGameBase<SaveGameAccountInfo>.Instance;
		accountInfo.UserName = a_username;
		accountInfo.DisplayName = a_displayName;
		accountInfo.PassWord = a_password;
		accountInfo.Email = a_email;
		
		loginType = PlayfabLoginType.RECOVERABLE;
		PanelManager.Instance.DisableScreen( PanelID.AccountLogin );
		PanelManager.Instance.DisableScreen( PanelID.Settings );
	}

	public void LoginAnonymous()
	{
		// A call while already logging in or logged in does nothing, which keeps the load sequence
		// from running twice.
		if(loginState != LoginState.NOT_LOGGED_IN)
		{
			return;
		}

		attemptedLoginType = PlayfabLoginType.ANONYMOUS;
		loginState = LoginState.LOGGING_IN;

		// No remote call is made, so OnLoginSuccess runs synchronously and the load sequence is
		// done, up to starting WaitForAllData, before this returns.
		OnLoginSuccess();
	}

	/// <summary>
	/// Depends on OnLoginSuccess having already loaded configs and save games; each readiness flag
	/// is set just before its matching step, and only the final loadPercent check decides whether
	/// loading proceeds.
	/// </summary>
	private void LoadNext()
	{
		OnHasPlayerStatsAndTitleData();
		hasPlayerStats = true;
		DecideUserType();
		hasPlayerData = true;
		InitPlayerData();
		hasAccountInfo = true;
		InitAccountInfo();
		RuneManager.SetCurrentRunesBasedOnSaveGame();
		hasInventoryData = true;
		// The store reset time is fixed text; splitting "00:00:00" gives three parts, of which
		// hours and minutes parse to 0 and seconds are ignored, so storeUpdateTime is midnight
		// UTC.
		var store = "00:00:00";
		var storeTimeString = store.Split( ':' );
		storeUpdateTime = new System.DateTime(
			1,
			1,
			1,
			int.Parse( storeTimeString[0] ),
			int.Parse( storeTimeString[1] ),
			0,
			System.DateTimeKind.Utc
		);
		savedLastDailyStore = "TodaysDailyStore";
		// hasPlayerStats was set above, so this second call always runs.
		if( hasPlayerStats )
		{
			OnHasPlayerStatsAndTitleData();
		}
		// Runs before ResetPlayerData, which reads the first entries of the Global.settings lists.
		Global.instance.InitAllSystems();
		hasCatalogueData = true;
		hasplayerData = true;
		ResetPlayerData();
		hasManagersData = true;
		LoadManagersData();

		// Compares against 0.99 rather than testing a float for exactly 1; with login done and
		// every flag set, loadPercent is 1.0 here and the wait coroutine starts.
		if ( loadPercent >= 0.99f )
		{
			StartCoroutine( WaitForAllData() );
		}
	}

	// Called once we've logged in
	// Get the information we need
	private void OnLoginSuccess()
	{
		logger.Log( "Logged in!" );
		loginState = LoginState.LOGGED_IN;
		// The attempted type becomes the public loginType only now that login has succeeded.
		loginType = attemptedLoginType;

		// Login finished, move to next stage of loadup!
		PlayerProfile.AddStat( PlayerProfileStats.LoginDays, 1 );
		// Configs load before save games, and both must precede LoadNext, which reads config
		// singletons and save data.
		LoadGameConfigs();
		LoadSaveGame();
		// The ability levels are read from the loaded inventory.
		MetaAbilitiesStats.ReadFromPlayFab();

		LoadNext();

		// Login panels close only when the active scene has build index 1.
		if( SceneManager.GetActiveScene().buildIndex == 1 )
		{
			PanelManager.Instance.DisableScreen( PanelID.AccountLogin );
			if(PanelManager.Instance.panels[23] != null)
			{
				PanelManager.Instance.DisableScreen( PanelID.SpinningAnimator );
			}
		}
		// The fixed-width 14-digit UTC timestamp keeps stored values in time order when compared
		// as plain strings.
		PlayfabPrefs.SetString( "JN_lastLoginTime", DateTime.UtcNow.ToString( "yyyyMMddHHmmss" ), true );
	}

	public enum PlayerTypeAB
	{
		PlayerType_None = -1,
		PlayerType_A = 0,
		PlayerType_B = 1
	};

	private PlayerTypeAB m_PlayerType = PlayerTypeAB.PlayerType_None;
	public PlayerTypeAB PlayerType
	{
		get
		{
			return PlayerTypeAB.PlayerType_A;
		}
	}
	/// <summary>
	/// Reads the stored choice, where the default -1 maps to PlayerType_None. Only when none is
	/// stored does it pick one: a random value above 0.5 gives A and anything else, including
	/// exactly 0.5, gives B. The pick is saved, so later runs keep the same type.
	/// </summary>
	private void DecideUserType()
	{
		m_PlayerType = (PlayerTypeAB)PlayerProfile.GetStatInt( PlayerProfileStats.PlayerTypeAB, -1 );
		if( m_PlayerType == PlayerTypeAB.PlayerType_None )
		{
			float ranValue = UnityEngine.Random.Range( 0f, 1f );
			m_PlayerType = ranValue > 0.5f ? PlayerTypeAB.PlayerType_A : PlayerTypeAB.PlayerType_B;

			PlayerProfile.SetStat( PlayerProfileStats.PlayerTypeAB, (int)m_PlayerType );
		}
	}

	/// <summary>
	/// Three independent one-time migrations, each guarded by its own prefs flag that reads 0 until
	/// set. The first two set their flag before doing the work. The first resets the Elo stats to
	/// the configured starting Elo and TotalGames to 1 only if the fake game was played. The second
	/// sets default ability choices. The third equips the first entry of each cosmetic list.
	/// </summary>
	private void ResetPlayerData()
	{
		if( PlayfabPrefs.GetInt( StaticStrings.PlayerPrefsKeys.hasResetElo, 0 ) == 0 )
		{
			PlayfabPrefs.SetInt( StaticStrings.PlayerPrefsKeys.hasResetElo, 1, true );

			PlayerProfile.SetStat( PlayerProfileStats.Elo, dalratra.Singleton<DefaultVariables>.Instance.GetInt( StaticStrings.VariablesKeys.startingElo ) );
			PlayerProfile.SetStat( PlayerProfileStats.RankedElo, dalratra.Singleton<DefaultVariables>.Instance.GetInt( StaticStrings.VariablesKeys.startingElo ) );
			PlayerProfile.SetStat( PlayerProfileStats.PlacementRankedElo, dalratra.Singleton<DefaultVariables>.Instance.GetInt( StaticStrings.VariablesKeys.startingElo ) );
			PlayerProfile.SetStat( PlayerProfileStats.TotalGames, PlayerProfile.GetIsInTutorialState( PlayerProfile.TutorialStates.HasPlayedFakeGame ) ? 1 : 0 );
			PlayerProfile.SetStat( PlayerProfileStats.Game5v5Win, 0 );

			PlayerProfile.SetStat( PlayerProfileStats.GamesFFAPositiveElo, 0 );
			PlayerProfile.SetStat( PlayerProfileStats.RankedGamesFFAPositiveElo, 0 );
		}
		if( PlayfabPrefs.GetInt( StaticStrings.PlayerPrefsKeys.hasResetAbilities, 0 ) == 0 )
		{
			PlayfabPrefs.SetInt( StaticStrings.PlayerPrefsKeys.hasResetAbilities, 1, true );

			PlayfabPrefs.SetInt( "abilityChoice1", (int)MetaAbilityType.JumpAttack, true );
			PlayfabPrefs.SetInt( "abilityChoice2", (int)MetaAbilityType.SpinAttack, true );
		}
		if( PlayfabPrefs.GetInt( StaticStrings.PlayerPrefsKeys.hasSwitchedEquipmentToPlayerPrefs, 0 ) == 0 )
		{
			PlayfabPrefs.SetString( StaticStrings.PlayerPrefsKeys.colourChoice, Global.settings.colours[0].id, true );
			PlayfabPrefs.SetString( StaticStrings.PlayerPrefsKeys.weaponChoice, Global.settings.weaponsSingleHanded[0].id, true );
			PlayfabPrefs.SetString( StaticStrings.PlayerPrefsKeys.hatChoice, Global.settings.hats[0].id, true );
			PlayfabPrefs.SetString( StaticStrings.PlayerPrefsKeys.faceChoice, Global.settings.faces[0].id, true );
			PlayfabPrefs.SetString( StaticStrings.PlayerPrefsKeys.tailChoice, Global.settings.tails[0].id, true );
			PlayfabPrefs.SetString( StaticStrings.PlayerPrefsKeys.podiumChoice, Global.settings.podiums[0].id, true );
			PlayerProfile.SetStat( PlayerProfileStats.HasPlayedTutorial, (int)CharacterBodyTypes.NUMBER_OF_TYPES );
			// Rewrites each equippedRune key with its current value, or an empty string when
			// absent, so every body type index from 0 to NUMBER_OF_TYPES - 1 ends up with a stored
			// entry.
			for( int i = 0; i < (int)CharacterBodyTypes.NUMBER_OF_TYPES; i++ )
			{
				PlayfabPrefs.SetString( StaticStrings.PlayerPrefsKeys.equippedRune + i.ToString(), PlayfabPrefs.GetString( StaticStrings.PlayerPrefsKeys.equippedRune + i.ToString(), "" ), true );
			}
			PlayfabPrefs.SetInt( StaticStrings.PlayerPrefsKeys.hasSwitchedEquipmentToPlayerPrefs, 1, true );

			// Reads the pack choice, defaulting to an empty string, and writes it back, so the key
			// exists after the migration.
			string packID = PlayfabPrefs.GetString( StaticStrings.PlayerPrefsKeys.packChoice, "" );
			PlayfabPrefs.SetString( StaticStrings.PlayerPrefsKeys.packChoice, packID, true );
			var tempPackStat = dalratra.Singleton<PackItemStats>.Instance.GetStatByID( packID );
		}
	}

	/// <summary>
	/// Without network it yields CoroutineManager.oneSecondWait twice, otherwise waits 0.5 seconds,
	/// then creates KTManager, requests TTAnalytics configs and hands over to OnAllDataReady.
	/// </summary>
	private IEnumerator WaitForAllData()
	{
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			yield return CoroutineManager.oneSecondWait;
			yield return CoroutineManager.oneSecondWait;
		}
		else
		{
			yield return new WaitForSeconds( 0.5f );
		}

		KTManager.CreateInstance();
		TTAnalytics.GetAbTestConfigs();

		OnAllDataReady();
	}

	/// <summary>
	/// Checks reachability again. Offline, it shows a single-option popup whose button quits the
	/// application, only if a SplashScreen exists, and returns either way without loading a scene.
	/// Online, it starts the async scene load for the current game mode with a 0.1 value.
	/// </summary>
	private void OnAllDataReady()
	{
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			PopupMessageBase.PopupInfo popup = new PopupMessageBase.PopupInfo( GUIUtils.GetTermTranslation( "NETWORK_DISABLE" ),
				null,
				GUIUtils.GetTermTranslation( "NEIWORK_DES" ),
				GUIUtils.GetTermTranslation( "YES" ),
				PopupWindowContainer.PopupIDs.SingleOption,
				() => { Application.Quit(); },
				null,
				null );

			if( SplashScreen.instance )
			{
				SplashScreen.instance.popupUI.PopupOrQueue( popup, true );
			}
			return;
		}

		StartCoroutine( GameModeManager.instance.AsyncLoadScene( 0.1f, null, GameModeManager.instance.gameMode ) );
	}

	/// <summary>
	/// Called from LoadNext after the save games are loaded, so each manager initialises from
	/// loaded data.
	/// </summary>
	public void LoadManagersData()
	{
		MedalsManager.instance.Init();
		RewardTaskManager.Instance.Init();
		ForgeManager.Instance.Init();
	}

	private int CloudScriptVersion { get { return 314; } }
	private string CatalogVersion { get { return "1.1.5"; } }
	/// <summary>
	/// Every config singleton loads with false. ReleaseNotes, SeasonStats and
	/// PlayersToGiveLeaderPodiumTo are read straight after their own Load, so each read must stay
	/// after its Load call. hasTitleData is set only at the end.
	/// </summary>
	void LoadGameConfigs()
	{
		dalratra.Singleton<CameraShakeStats>.Instance.Load( false );
		dalratra.Singleton<RewardsPerRoundStats>.Instance.Load( false );
		dalratra.Singleton<OutOfGameXPStats>.Instance.Load( false );
		dalratra.Singleton<AchievementStats>.Instance.Load( false );
		dalratra.Singleton<DefaultVariables>.Instance.Load( false );
		dalratra.Singleton<StringVariables>.Instance.Load( false );
		dalratra.Singleton<PickupStats>.Instance.Load( false );
		dalratra.Singleton<DashAbilityStats>.Instance.Load( false );
		dalratra.Singleton<FireballAbilityStats>.Instance.Load( false );
		dalratra.Singleton<HookAbilityStats>.Instance.Load( false );
		dalratra.Singleton<SlamAbilityStats>.Instance.Load( false );
		dalratra.Singleton<PlayerStats>.Instance.Load( false );
		dalratra.Singleton<BotControllerStats>.Instance.Load( false );
		dalratra.Singleton<DialoguePopupData>.Instance.Load( false );
		dalratra.Singleton<ChestRewardCardTransformStats>.Instance.Load( false );
		dalratra.Singleton<AbilityDescriptionTextStats>.Instance.Load( false );
		dalratra.Singleton<PackItemStats>.Instance.Load( false );
		dalratra.Singleton<LevelIconStats>.Instance.Load( false );
		dalratra.Singleton<AbilityUnlockLevelsStats>.Instance.Load( false );
		dalratra.Singleton<MedalTypesStats>.Instance.Load( false );
		dalratra.Singleton<KillChainPopupsStats>.Instance.Load( false );
		dalratra.Singleton<WinrateEloMultiplierStats>.Instance.Load( false );
		dalratra.Singleton<ReleaseNotes>.Instance.Load( false );
		PopulateTextFromFile.SetText( dalratra.Singleton<ReleaseNotes>.Instance.GetReleaseNote() );
		dalratra.Singleton<GameModeHelpPopupsStats>.Instance.Load( false );
		dalratra.Singleton<GenericPopupTextStats>.Instance.Load( false );
		dalratra.Singleton<SeasonRewardsStats>.Instance.Load( false );
		dalratra.Singleton<SeasonStats>.Instance.Load( false );
		season = dalratra.Singleton<SeasonStats>.Instance.GetSeason();
		dalratra.Singleton<PlayersToGiveLeaderPodiumTo>.Instance.Load( false );
		playersToGiveLeaderPodiumTo = dalratra.Singleton<PlayersToGiveLeaderPodiumTo>.Instance.GetPlayersToGiveLeaderPodiumTo();
		dalratra.Singleton<TutorialChestRewards>.Instance.Load( false );
		dalratra.Singleton<ItemsNotInChestsStats>.Instance.Load( false );
		dalratra.Singleton<ShopItems>.Instance.Load( false );
		dalratra.Singleton<ShopBundles>.Instance.Load( false );
		dalratra.Singleton<ChestStats>.Instance.Load( false );
		dalratra.Singleton<RuneStats>.Instance.Load( false );
		dalratra.Singleton<DailyStoreStats>.Instance.Load( false );
		dalratra.Singleton<JumpAttackAbilityStats>.Instance.Load( false );
		dalratra.Singleton<SpinAttackAbilityStats>.Instance.Load( false );
		dalratra.Singleton<CameraScaleStats>.Instance.Load( false );
		dalratra.Singleton<BotEquipmentStats>.Instance.Load( false );
		dalratra.Singleton<DailyReward>.Instance.Load( false );
		dalratra.Singleton<ChestDrop>.Instance.Load( false );
		dalratra.Singleton<InfinitiModeStats>.Instance.Load( false );
		dalratra.Singleton<SkillEffects>.Instance.Load( false );
		dalratra.Singleton<RewardChest>.Instance.Load( false );
		dalratra.Singleton<RewardTaskLevel>.Instance.Load( false );
		dalratra.Singleton<RewardTaskDetails>.Instance.Load( false );

		InitPipRiverConfig();

		hasTitleData = true;
	}

	void LoadSaveGame()
	{
		// The save manager is initialised first, then six save singletons are registered before
		// the single Load call.
		dalratra.SingletonMonoBehaviourInit<SaveGameManager>.Init();
		SaveGameManager.Register( SaveGameBase<SaveGamePlayerData>.Instance );
		SaveGameManager.Register( SaveGameBase<SaveGameAccountInfo>.Instance );
		SaveGameManager.Register( SaveGameBase<SaveGameInventory>.Instance );
		SaveGameManager.Register( SaveGameBase<SaveGamePlayerStats>.Instance );
		SaveGameManager.Register( SaveGameBase<SavePlayerObtainEquipeCount>.Instance );
		SaveGameManager.Register( SaveGameBase<SaveDailyRwardInfo>.Instance );
		SaveGameManager.Load();
	}

	/// <summary>
	/// Add a certain amount of a currency to the player's total, even when we're offline.
	/// </summary>
	public void AddCurrency( CurrencyTypes a_type, int a_amount )
	{
		// Writes the inventory directly, with no login check, so it works offline.
		SaveGameBase<SaveGameInventory>.Instance.AddCurrency( a_type, a_amount );
	}

	public void AreYouSureYouWantToSubtractCurrencyYoureProbablyDoingThingsWrongIfYouUseThis( CurrencyTypes a_type, int a_amount )
	{
		// Adds the negated amount, so a negative a_amount increases the balance.
		SaveGameBase<SaveGameInventory>.Instance.AddCurrency( a_type, -a_amount );
	}

	/// <summary>
	/// Refreshes the max sub-level progress, then clears the leaderboard position when the player
	/// is unranked or has no RankedElo; the ranked podium preview refreshes only if a Menu exists.
	/// </summary>
	private void OnHasPlayerStatsAndTitleData()
	{
		PlayerProfile.SetMaxSubLevelProgressFromPlayfab();

		if( !PlayerProfile.GetIsRanked() || !PlayerProfile.GetIsStatDefined( PlayerProfileStats.RankedElo ) )
		{
			leaderboardPosition = null;
			if( Menu.instance )
			{
				Menu.instance.UpdateRankedPodiumPreview();
			}
		}
	}

	/// <summary>
	/// Resets achievements first, so they stay empty when no saved achievement data exists. Each
	/// optional block then reads only when its key is present, apart from the prefs and free-chest
	/// entries, which are read unconditionally.
	/// </summary>
	public void InitPlayerData()
	{
		logger.Log("Successful get player data");

		string achievementsResult = null;
		string achievementProgressResult = null;

		SaveGamePlayerData saveGamePlayerData = SaveGameBase<SaveGamePlayerData>.Instance;

		AchievementManager.ResetAchievements();

		if( saveGamePlayerData.HasData( PlayerDataKeys.achievements ) )
		{
			achievementsResult = saveGamePlayerData.GetData( PlayerDataKeys.achievements );

			// Progress is optional; achievements are restored with a null progress string when
			// that key is missing.
			if( saveGamePlayerData.HasData( PlayerDataKeys.achievementProgress ) )
			{
				achievementProgressResult = saveGamePlayerData.GetData( PlayerDataKeys.achievementProgress );
			}

			if( achievementsResult != null )
			{
				AchievementManager.SetAchievementStatesFromPlayfab( achievementsResult, achievementProgressResult );
			}
		}

		if( saveGamePlayerData.HasData( PlayerDataKeys.medals ) )
		{
			MedalsManager.ReadFromPlayfab( saveGamePlayerData.GetData( PlayerDataKeys.medals ) );
		}

		if( saveGamePlayerData.HasData( PlayerDataKeys.productPurchase ) )
		{
			string a_jsonData = saveGamePlayerData.GetData( PlayerDataKeys.productPurchase );
			Yodo1SdkManager.Instance.ReadFromPlayfab( a_jsonData );
		}

		if( saveGamePlayerData.HasData( PlayerDataKeys.DailyAnalyticsData ) )
		{
			string jsonData = saveGamePlayerData.GetData( PlayerDataKeys.DailyAnalyticsData );
		}

		if( saveGamePlayerData.HasData( PlayerDataKeys.activityTaskState ) )
		{
			string activityTaskState = saveGamePlayerData.GetData( PlayerDataKeys.activityTaskState );
			// The progress key is read without its own HasData check; only a non-null task state
			// triggers loading.
			string activityTaskProgress = saveGamePlayerData.GetData( PlayerDataKeys.activityTaskProgress );
			if( activityTaskState != null )
			{
				ActivityTaskManager.Load( activityTaskState, activityTaskProgress );
			}
		}

		PlayfabPrefs.SetStatesFromPlayfab(
			saveGamePlayerData.GetData( "PrefsInt" ),
			saveGamePlayerData.GetData( "PrefsString" )
		);
		NotiIcon.DeserializeItemsNotYetSelected();

		// A missing value yields the current UTC time, so the next free chest counts as available
		// now.
		nextFreeChestTime = ConvertTime( saveGamePlayerData.GetData( "FreeOpenChestTime" ) );
	}

	/// <summary>
	/// Ignored unless login is complete and player data has been read. Otherwise each key is
	/// written into the player-data save singleton. Updates that arrive while a write is in
	/// progress are merged into bufferedDataToSet instead of being written.
	/// </summary>
	public void SetPlayerData( Dictionary<string, string> a_dataUpdates )
	{
		if( loginState != LoginState.LOGGED_IN )
		{
			return;
		}
		if( !hasPlayerData )
		{
			return;
		}

		if( !settingPlayerData )
		{
			settingPlayerData = true;
			lastPlayerDataUpdate = a_dataUpdates;

			foreach( var item in a_dataUpdates )
			{
				SaveGameBase<SaveGamePlayerData>.Instance.SetData( item.Key, item.Value );
			}

			settingPlayerData = false;
			if( bufferedDataToSet.Count > 0 )
			{
				SetPlayerData( bufferedDataToSet );
				bufferedDataToSet.Clear();
			}
		}
		else
		{
			bufferedDataToSet = Helpers.MergeDictionaries( bufferedDataToSet, a_dataUpdates );
		}
	}

	public void InitAccountInfo()
	{
		logger.Log( "Successful get account info" );
		// UserID comes from the device ID, not from any account.
		UserID = Yodo1U3dUtils.getDeviceId();
	}

	public void LogEvent( string a_eventName, params KeyValuePair<string, object>[] a_eventData )
	{
	}

	public void LoginWithFacebook()
	{
	}

	private void LoginplayfabWithFacebook( string accessToken )
	{
	}

	public void LinkToFacebook()
	{
	}

	/// <summary>
	/// Null or empty input returns the current UTC time. A trailing Z is appended when missing, so
	/// text without it still matches the format, for example "…T12:30:00" becomes "…T12:30:00Z". On
	/// a parse failure the error is logged and the out value from TryParseExact, DateTime.MinValue,
	/// is returned. On success the result is marked UTC with SpecifyKind.
	/// </summary>
	private DateTime ConvertTime( string date )
	{
		var now = DateTime.UtcNow;
		if( !string.IsNullOrEmpty( date ) )
		{
			// make sure we could actually parse as UTC
			if( !date.EndsWith( "Z" ) )
			{
				date += "Z";
			}

			if( !DateTime.TryParseExact( date, "yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out now ) )
			{
				Debug.LogError( "Cannot convert time" );
			}
			else
			{
				now = DateTime.SpecifyKind( now, DateTimeKind.Utc );
			}
		}
		return now;
	}

	/// <summary>
	/// Always accepts the nickname and stores it, then invokes the callback synchronously with
	/// success true, false and 0; the callback must not be null.
	/// </summary>
	public void AttemptSetNickname( string nicknameAttempt, Action<string, bool, bool, int> resultCallback )
	{
		SaveGameBase<SaveGameAccountInfo>.Instance.DisplayName = nicknameAttempt;
		resultCallback.Invoke( nicknameAttempt, true, false, 0 );
	}

	/// <summary>
	/// First checks the price against gems for PACK and GEM and against coins for COIN; any other
	/// type skips the check. Next, every item not yet owned is added, but only if the price check
	/// passed. If nothing was missing, including when the element lists no items, the purchase
	/// fails. For example, a 50-gem pack with 60 gems and one of two items owned adds the missing
	/// item and then deducts the full 50.
	/// </summary>
	public void DailyStorePurchase( DailyStore.DailyStorePurchaseType a_purchaseType, Action<List<ItemInfo>, string> a_onSuccessfulUse = null, Action a_onFailedUse = null )
	{
		bool purchaseSuccess = true;
		DailyStoreStats.DailyStoreElementStat storedDailyStore = dalratra.Singleton<DailyStoreStats>.Instance.todaysStore.GetStatByType( a_purchaseType );
		switch( a_purchaseType )
		{
			case DailyStore.DailyStorePurchaseType.PACK:
				if( SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount( CurrencyTypes.Gems ) < storedDailyStore.price )
				{
					Debug.LogError( "Not enough gems to purchase the pack!" );
					purchaseSuccess = false;
				}
				break;
			case DailyStore.DailyStorePurchaseType.COIN:
				if( SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount( CurrencyTypes.Coins ) < storedDailyStore.price )
				{
					Debug.LogError( "Not enough coins to purchase the coin item!" );
					purchaseSuccess = false;
				}
				break;
			case DailyStore.DailyStorePurchaseType.GEM:
				if( SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount( CurrencyTypes.Gems ) < storedDailyStore.price )
				{
					Debug.LogError( "Not enough gems to purchase the gem item!" );
					purchaseSuccess = false;
				}
				break;
		}

		//Check if the player already holds the daily store item
		bool alreadyHasItem = true;
		foreach( ShopItemInfo item in storedDailyStore.items )
		{
			var itemInfo = SaveGameBase<SaveGameInventory>.Instance.GetItem( item.itemID );
			if( itemInfo == null )
			{
				alreadyHasItem = false;
				if( purchaseSuccess ) SaveGameBase<SaveGameInventory>.Instance.AddItem( item );
			}
		}
		if( alreadyHasItem )
		{
			Debug.LogError( "We already have all of the items that this purchase would give!" );
			purchaseSuccess = false;
		}
		//write purchase
		if( purchaseSuccess )
		switch( a_purchaseType )
		{
			case DailyStore.DailyStorePurchaseType.PACK:
				SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.Gems, -storedDailyStore.price );
				break;
			case DailyStore.DailyStorePurchaseType.COIN:
				SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.Coins, -storedDailyStore.price );
				break;
			case DailyStore.DailyStorePurchaseType.GEM:
				SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.Gems, -storedDailyStore.price );
				break;
		}

		if( purchaseSuccess )
		{
			logger.Log( "Successful Daily Store Purchase" );

			// Built from every item in the store element, including ones already owned; IDs
			// starting with "RUNE" are also registered with RuneManager.
			List<ItemInfo> newItems = GetItemInstancesFromDailyStorePurchaseDictionary( storedDailyStore );

			for( int i = 0; i < newItems.Count; i++ )
			{
				if( newItems[i].ItemId.StartsWith( "RUNE" ) )
				{
					RuneManager.AddOwnedRune( newItems[i] );
				}
			}
			if( a_onSuccessfulUse != null )
			{
				a_onSuccessfulUse( newItems, storedDailyStore.name );
			}
		}
		else
		{
			logger.LogError( "Failed to purchase daily store item!" );
			if( a_onFailedUse != null )
			{
				a_onFailedUse();
			}
		}
	}

	/// <summary>
	/// Creates a fresh ItemInfo per store entry, copying ID, class and display name, without
	/// touching the inventory.
	/// </summary>
	public List<ItemInfo> GetItemInstancesFromDailyStorePurchaseDictionary( DailyStoreStats.DailyStoreElementStat a_dailyStoreElementStat )
	{
		List<ItemInfo> returnList = new List<ItemInfo>();
		foreach( ShopItemInfo item in a_dailyStoreElementStat.items )
		{
			ItemInfo newItem = new ItemInfo();
			newItem.ItemId = item.itemID;
			newItem.ItemClass = item.itemClass;
			newItem.DisplayName = item.displayName;
			returnList.Add( newItem );
		}
		return returnList;
	}

	public void UpdateDailyStore( Action a_onComplete, float a_timeToCheckUntil )
	{
		// The store is local (the sheet's row) and ready at once; it answers a frame later, after the
		// caller has shown its restocking view.
		StartCoroutine( AnswerNextFrame() );
		// The local coroutine yields one frame and then calls a_onComplete, which must not be
		// null.
		IEnumerator AnswerNextFrame() { yield return null; a_onComplete(); }
	}
	
	/// <summary>
	/// The achievements data is newline-separated lines of "id&lt;TAB&gt;state", and state 2 means
	/// claimed. A matching line already at 2 fails through the callback and returns early, with no
	/// reward. Otherwise every AchievementStat with this ID grants its gems and coins plus one
	/// Epic, Legendary or Rare chest; a Common chest grants nothing here. The stored data must
	/// exist, and a matching line needs a tab.
	/// </summary>
	public void CompleteAchievement( string _achievementID, Action<bool, int, ChestTypes, string> callback )
	{
		var tempAchievements = SaveGameBase<SaveGamePlayerData>.Instance.GetData( PlayerDataKeys.achievements ).Split( '\n' );
		for( int i = 0; i < tempAchievements.Length; i++ )
		{
			string result = tempAchievements[i].Trim();
			if( !string.IsNullOrEmpty( result ) )
			{
				var tempTitle = result.Split( '\t' );
				if( _achievementID == tempTitle[0] )
				{
					//achievement already claimed, error!
					if( tempTitle[1] == 2.ToString() )
					{
						callback( false, 0, ChestTypes.Common, "Reward had already claimed!" );
						Debug.LogError( "Reward had already claimed!" );
						return;
					}
				}
			}
		}

		for( int i = 0; i < dalratra.Singleton<AchievementStats>.Instance.achievementArray.Length; i++ )
		{
			AchievementStat achievement = dalratra.Singleton<AchievementStats>.Instance.achievementArray[i];
			if( achievement.achievementID == _achievementID )
			{
				int gemCount = achievement.rewardGems;
				ChestTypes? chestReward = achievement.rewardChest;
				int coinCount = achievement.rewardCoins;
				if( gemCount > 0 )
				{
					SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.Gems, gemCount );
				}
				if( coinCount > 0 )
				{
					SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.Coins, coinCount );
				}
				if( chestReward != null )
				{
					switch( chestReward )
					{
						case ChestTypes.Epic:
							Yodo1SdkManager.Instance.ToutiaoAnalyticsData( "get_virtual_items", new string[] { "item_type", "chest", "item_name", "epic_chest", "item_amount", "1", "get_from", "achievment_reward" } );
							SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.EpicChests, 1 );
							break;
						case ChestTypes.Legendary:
							Yodo1SdkManager.Instance.ToutiaoAnalyticsData( "get_virtual_items", new string[] { "item_type", "chest", "item_name", "legendary_chest", "item_amount", "1", "get_from", "achievment_reward" } );
							SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.LegendaryChests, 1 );
							break;
						case ChestTypes.Rare:
							Yodo1SdkManager.Instance.ToutiaoAnalyticsData( "get_virtual_items", new string[] { "item_type", "chest", "item_name", "rare_chest", "item_amount", "1", "get_from", "achievment_reward" } );
							SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.RareChests, 1 );
							break;
					}
				}
			}
		}

		//update the achivement status
		string result2 = "";
		for( int i = 0; i < tempAchievements.Length; i++ )
		{
			// Rebuilds the data with blank lines dropped and each kept line ending in a newline.
			string result = tempAchievements[i].Trim();
			if( !string.IsNullOrEmpty( result ) )
			{
				var tempTitle = result.Split( '\t' );
				if( _achievementID == tempTitle[0] )
				{
					// String plus char plus int concatenates, so the ID "A1" becomes "A1\t2",
					// marking the achievement claimed.
					result = tempTitle[0] + '\t' + 2;
				}
				result2 += result + '\n';
			}
		}

		SaveGameBase<SaveGamePlayerData>.Instance.SetData( PlayerDataKeys.achievements, result2 );

		// Always reports 0 and ChestTypes.Common, whatever rewards were granted.
		callback( true, 0, ChestTypes.Common, "" );
	}

	public void LevelUp( int a_newLevel, int a_addXP, Action<bool, string> callback )
	{
		int currentLevelProgress = SaveGameBase<SaveGamePlayerStats>.Instance.GetInt( PlayerProfileStats.SubLevelProgress, 0 );

		// Starts at index 1, so statsArray[0] is never matched; every entry whose level equals
		// a_newLevel grants its gems, coins and one chest, Common included.
		for( int i = 1; i < dalratra.Singleton<OutOfGameXPStats>.Instance.statsArray.Length; i++ )
		{
			OutOfGameLevelStats a_dataID = dalratra.Singleton<OutOfGameXPStats>.Instance.statsArray[i];

			if( a_dataID.level == a_newLevel )
			{
				int gemCount = a_dataID.gemReward;
				int coinCount = a_dataID.coinReward;
				ChestTypes? chestReward = a_dataID.chestType;

				if( gemCount > 0 )
				{
					SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.Gems, gemCount );
				}
				if( coinCount > 0 )
				{
					SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.Coins, coinCount );
				}
				if( chestReward != null )
				{
					switch( chestReward )
					{
						case ChestTypes.Common:
							SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.CommonChests,1 );
							break;
						case ChestTypes.Epic:
							SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.EpicChests, 1 );
							break;
						case ChestTypes.Legendary:
							SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.LegendaryChests, 1 );
							break;
						case ChestTypes.Rare:
							SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.RareChests, 1 );
							break;
					}
				}
			}
		}

		Debug.Log( "level up success" );
		// The callback is optional here, unlike in EndGameReward.
		callback?.Invoke( true, "" );
	}

	public void EndGameReward( GameModeManager.GameMode gameMode, int placing, bool win, Action<bool, string> callback )
	{
		// Holds coins despite its name. In 5v5, the finishing coins are paid, plus the win bonus
		// on a win. In the FFA-family modes, the finishing coins are added to the coins at index
		// placing. Both are doubled when DoubleSteriousChestAndSettleGold is set; for example, 10
		// for finishing plus 5 for a position, doubled, gives 30. Battle royale is never doubled,
		// and other modes pay nothing.
		int rewardOutOfGameXPEarned = 0;
		switch( gameMode )
		{
			case GameModeManager.GameMode.TEAM_5V5:
				rewardOutOfGameXPEarned += dalratra.Singleton<RewardsPerRoundStats>.Instance.coinsForFinishing5v5;
				if( win )
				{
					rewardOutOfGameXPEarned += dalratra.Singleton<RewardsPerRoundStats>.Instance.coinsForWinning5v5;
				}
				if( RewardTaskSaveGameData.DoubleSteriousChestAndSettleGold )
				{
					rewardOutOfGameXPEarned *= 2;
				}
				break;
			case GameModeManager.GameMode.FREE_FOR_ALL:
			case GameModeManager.GameMode.FFA_TUTORIAL:
			case GameModeManager.GameMode.INFINITI:
				rewardOutOfGameXPEarned += dalratra.Singleton<RewardsPerRoundStats>.Instance.coinsForFinishingFFA;
				// placing is used directly as an index, so it must lie within the position table.
				rewardOutOfGameXPEarned += dalratra.Singleton<RewardsPerRoundStats>.Instance.coinsForFFAPositions[placing];
				if( RewardTaskSaveGameData.DoubleSteriousChestAndSettleGold )
				{
					rewardOutOfGameXPEarned *= 2;
				}
				break;
			case GameModeManager.GameMode.BATTLE_ROYALE:

				rewardOutOfGameXPEarned += dalratra.Singleton<RewardsPerRoundStats>.Instance.coinsForFinishingBR;
				rewardOutOfGameXPEarned += dalratra.Singleton<RewardsPerRoundStats>.Instance.coinsForBRPositions[placing];
				break;
			default:
				break;
		}

		if( rewardOutOfGameXPEarned > 0 )
		{
			SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.Coins, rewardOutOfGameXPEarned );
		}

		logger.Log( "rewardCoins: " + rewardOutOfGameXPEarned );
		callback( true, "" );
	}

	public void AddKTReward( string messageId )
	{
	}

	/// <summary>
	/// Records one order with PayFail status and the current UTC time; the price is looked up only
	/// when productId isn't null. The one-line text is written under BackupOrderID through
	/// SetPlayerData, so it is dropped unless login is complete and player data has been read.
	/// </summary>
	void BackupOrderID( string productId, string orderId )
	{
		Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();

		List<Yodo1SdkManager.OrderData> orderDatalist = new List<Yodo1SdkManager.OrderData>();
		Yodo1SdkManager.OrderData orderData = new Yodo1SdkManager.OrderData();
		orderData.orderId = orderId;
		orderData.productId = productId;
		orderData.dateTime = DateTime.UtcNow.ToString();
		orderData.status = Yodo1U3dConstants.PayEvent.PayFail;
		if( productId != null )
		{
			orderData.price = dalratra.Singleton<ShopBundles>.Instance.bunldesDic[productId].currencyAmount;
		}
		orderDatalist.Add( orderData );
		string result = string.Empty;
		foreach( var item in orderDatalist )
		{
			result += item.ToString() + '\n';
		}
		keyValuePairs.Add( PlayerDataKeys.BackupOrderID, result );
		instance.SetPlayerData( keyValuePairs );
	}

	public void IAPVerify( string productID, string orderID, Action<bool, string> callback )
	{
		// Grants the shop item found for productID straight into the inventory.
		SaveGameBase<SaveGameInventory>.Instance.AddItem( dalratra.Singleton<ShopItems>.Instance.GetShopItemInfo( productID ) );
	}
	
	public void AddSurveyReward()
	{
		// Each call adds three legendary chests.
		SaveGameBase<SaveGameInventory>.Instance.AddCurrency( CurrencyTypes.LegendaryChests, 3 );
	}

	/// <summary>
	/// Splits the CSV resource on carriage returns and skips the first row and first column. Each
	/// cell's parsed short goes into a grid at row * gridBlobWidth + column, with unparsable cells
	/// marked -1. The grid is then inverted so output[value] holds that cell's grid index; for
	/// example, with gridBlobWidth 10, the value 5 at row 2, column 3 gives output[5] = 23. Values
	/// absent from the file stay 0, and a repeated value keeps its last cell.
	/// </summary>
	public short[] ReadMapArray( string fileName )
	{
		TextAsset thisData = Resources.Load( fileName, typeof( TextAsset ) ) as TextAsset;

		string[] lines = thisData.text.Split( '\r' );

		long gridSize = ( NPCSpawner.gridBlobWidth + 1 ) * ( NPCSpawner.gridBlobWidth + 1 );
		short[] grid = new short[gridSize];
		Array.Clear( grid, 0, grid.Length );
		short maxIndex = 0;
		for( int i = 1; i < lines.Length; ++i )
		{
			string[] row = lines[i].Split( ',' );
			for( int j = 1; j < row.Length; ++j )
			{
				short res;
				int gridIndex = ( i * NPCSpawner.gridBlobWidth ) + j;
				if( short.TryParse( row[j], out res ) )
				{
					grid[gridIndex] = res;
					if( maxIndex < res )
					{
						maxIndex = res;
					}
				}
				else
				{
					grid[gridIndex] = -1;
				}
			}
		}

		// Sized from the largest parsed value, so every non-negative value in the grid has a slot.
		short[] output = new short[maxIndex + 1];
		Array.Clear( output, 0, output.Length );
		for( short i = 0; i < grid.Length; i++ )
		{
			if( grid[i] != -1 )
			{
				output[grid[i]] = i;
			}
		}

		return output;
	}

	/// <summary>
	/// Called from LoadGameConfigs; appends one inverted map per name in fileName, in the same
	/// order.
	/// </summary>
	public void InitPipRiverConfig()
	{
		for( int i = 0; i < fileName.Length; i++ )
		{
			MapArrayList.Add( ReadMapArray( fileName[i] ) );
		}
	}
}
