/*
 * Reads tunable game settings from an online configuration service and exposes each one as a
 * static property. The nested class pairs every remote key with a default value, kept as a string
 * for numeric settings and as a bool for switches. Every getter calls Yodo1SdkManager.Instance
 * again on each read, passing the key, its default and a third value. Numeric getters parse the
 * returned string and put a hard-coded number in its place when parsing throws. Boolean getters
 * return GetOnlineBool's answer directly. Results go into static backing fields, but no getter
 * reads a field before fetching, so nothing is cached between reads.
 */
using System;
using System.Globalization;

/// <summary>
/// Holds only static members and one nested constant class, so an instance carries no state, and
/// callers use the type name directly.
/// </summary>
public class Yodo1OnlineManager {
	/// <summary>
	/// Each setting has a key constant X and a matching XDefaultValue constant. Because these are
	/// const, their values are compiled into any code that references them. Numeric defaults are
	/// strings, because the getters pass them to GetOnlineString and parse the result. Switch
	/// defaults are bools for GetOnlineBool.
	/// </summary>
	public class Yodo1OnlineConfig{
		public const string MinPlayersperRoomConfig="MinPlayersperRoomConfig";
		/// <summary>
		/// Every numeric default here must survive the matching getter's parse. For int getters,
		/// "10" parses to 10, while a string such as "10.0" would throw and trigger the getter's
		/// hard-coded fallback.
		/// </summary>
		public const string MinPlayersperRoomConfigDefaultValue="10";

		public const string MaxPlayersperRoomConfig="MaxPlayersperRoomConfig";
		public const string MaxPlayersperRoomConfigDefaultValue="10";

		public const string PlayersperRoomInfiniti="PlayersperRoomInfiniti";
		public const string PlayersperRoomInfinitiDefaultValue="10";

		public const string PlayersperRoomTEAM5V5="PlayersperRoomTEAM5V5";
		public const string PlayersperRoomTEAM5V5DefaultValue="10";

		/// <summary>
		/// This is the one key whose string differs from its constant name. The remote key looked
		/// up is "GameTotalTime", not "GameTotalTimeConfig", so renaming the constant does not
		/// change which remote entry is read.
		/// </summary>
		public const string GameTotalTimeConfig="GameTotalTime";
		public const string GameTotalTimeConfigDefaultValue="150";

		public const string GameTotalTimeInInfinitiMode="GameTotalTimeInInfinitiMode";
		public const string GameTotalTimeInInfinitiModeDefaultValue="120";

		public const string PlayerDeadGameOver="PlayerDeadGameOver";
		public const bool PlayerDeadGameOverDefaultValue=false;

		public const string GameEndDoubleCoinShowByVideo="GameEndDoubleCoinShowByVideo";
		public const bool GameEndDoubleCoinShowByVideoDefaultValue=false;

		public const string BuffVideo="BuffVideo";
		public const string BuffVideoDefaultValue="5";

		public const string GameEndShowRewardProbability="GameEndShowRewardProbability";
		/// <summary>
		/// Parsed as a float by GameEndShowRewardProbability rather than as an int, so fractional
		/// strings such as "0.25" are valid here.
		/// </summary>
		public const string GameEndShowRewardProbabilityDefaultValue="0";

		public const string GameEndShowInterstitial="GameEndShowInterstitial";
		public const string GameEndShowInterstitialDefaultValue="2";

		public const string TrialCountInDay="TrialCountInDay";
		public const string TrialCountInDayDefaultValue="5";

		public const string TrialSkipPop="TrialSkipPop";
		public const string TrialSkipPopDefaultValue="3";

		public const string TrialWatchVDPop="TrialWatchVDPop";
		public const string TrialWatchVDPopDefaultValue="1";

		public const string TimeRewardVideoButtonSwitch="TimeRewardVideoButtonSwitch";
		public const bool TimeRewardVideoButtonSwitchDefaultValue=false;

		public const string TimeRewardMaxTime="TimeRewardMaxTime";
		public const string TimeRewardMaxTimeDefaultValue="64800";

		public const string TimeRewardReceiveIntervalTime="TimeRewardReceiveIntervalTime";
		public const string TimeRewardReceiveIntervalTimeDefaultValue="360";

		public const string TimeRewardSingleRewardCount="TimeRewardSingleRewardCount";
		public const string TimeRewardSingleRewardCountDefaultValue="1";

		public const string MoreModeUnlockLevel="MoreModeUnlockLevel";
		public const string MoreModeUnlockLevelDefaultValue="5";

		public const string ShowSubscription="ShowSubscription";
		public const bool ShowSubscriptionDefaultValue=true;

		public const string GameEndShowInterstitialBeforePlacing="GameEndShowInterstitialBeforePlacing";
		public const string GameEndShowInterstitialBeforePlacingDefaultValue="5";

		public const string ShowDebug="ShowDebug";
		public const bool ShowDebugDefaultValue=false;

        public const string OpenSkipTutorial = "OpenSkipTutorial";
        public const bool OpenSkipTutorialDefaultValue = false;
        public const string achieveAndleveupVideoDouble = "achieveAndleveupVideoDouble";
        public const bool achieveAndleveupVideoDoubleDefaultValue = false;

        public const string delayExitButtonTime = "delayExitButtonTime";
        /// <summary>
        /// Parsed as a float under the invariant culture, so a replacement remote value needs a dot
        /// as its decimal separator.
        /// </summary>
        public const string delayExitButtonTimeDefaultValue = "1.5";

        public const string MysteriousGiftReceiveMaxCound="MysteriousGiftReceiveMaxCound";
        public const string MysteriousGiftReceiveMaxCoundDefaultValue="3";

        public const string MysteriousGiftFirstShowRound= "MysteriousGiftFirstShowRound";
        public const string MysteriousGiftFirstShowRoundDefaultValue= "2";

        public const string MysteriousGiftOtherShowRound= "MysteriousGiftOtherShowRound";
        public const string MysteriousGiftOtherShowRoundDefaultValue= "1";

        public const string MysteriousGiftSkipPassDaySwitch = "MysteriousGiftSkipPassDaySwitch";
        public const bool MysteriousGiftSkipPassDaySwitchDefaultValue = false;


        public const string GetRewardCount="GetRewardCount";
        public const string GetRewardCountDefaultValue="10";

        public const string GetRewardTime="GetRewardTime";
        public const string GetRewardTimeDefaultValue="240";

        public const string GetRewardNum="GetRewardNum";
        public const string GetRewardNumDefaultValue="50";

        public const string showTrySillTips="showTrySillTips";
        public const string showTrySillTipsDefaultValue="4";

        public const string GameTotalTimeInSkillTryPlayMode="GameTotalTimeInSkillTryPlayMode";
        public const string GameTotalTimeInSkillTryPlayModeDefaultValue="60";

        public const string KTPlaySwitch= "KTPlaySwitch";
        public const bool KTPlaySwitchDefaultValue= false;

        public const string MoreModePop= "MoreModePop";
        public const bool MoreModePopDefaultValue= false;


        public const string GameTotalTimeConfigABTest= "GameTotalTimeConfigABTest";
        public const string GameTotalTimeConfigABTestDefaultValue= "120";

        public const string DebugConsole= "DebugConsole";
        public const bool DebugConsoleDefaultValue= false;

        public const string RewardTaskUnlockLevel= "RewardTaskUnlockLevel";
        public const string RewardTaskUnlockLevelDefaultValue= "7";

        public const string RewardTaskPopSwitch="RewardTaskPopSwitch";
        public const bool RewardTaskPopSwitchDefaultValue=false;

        public const string RewardTaskDebugSwitch="RewardTaskDebugSwitch";
        public const bool RewardTaskDebugSwitchDefaultValue=false;

        public const string AngelsPowerShowRound="AngelsPowerShowRound";
        public const string AngelsPowerShowRoundDefaultValue= "7";

        public const string DevilsPowerShowRound= "DevilsPowerShowRound";
        public const string DevilsPowerShowRoundDefaultValue= "8";

        public const string InvincibleTime= "InvincibleTime";
        public const string InvincibleTimeDefaultValue= "20";

        public const string InvincibleVideo= "InvincibleVideo";
        public const bool InvincibleVideoDefaultValue= false;

        public const string RewardTaskCompleteImmediatelyShowRound= "RewardTaskCompleteImmediatelyShowRound";
        public const string RewardTaskCompleteImmediatelyShowRoundDefaultValue= "1";

        public const string RewardTaskCompleteImmediatelySwitch= "RewardTaskCompleteImmediatelySwitch";
        public const bool RewardTaskCompleteImmediatelySwitchDefaultValue= false;
        


        public const string LonelyDog= "LonelyDog";
        /// <summary>
        /// The only setting returned without any parsing, so this default is handed to callers
        /// exactly as written: two comma-separated timestamps in one string.
        /// </summary>
        public const string LonelyDogDefaultValue= "2019/8/5 14:00:00,2019/8/12 14:00:00";

        public const string LonelyDogBombTrigger="LonelyDogBombTrigger";
        public const string LonelyDogBombTriggerDefaultValue="5";

        public const string TauntProbability="TauntProbability";
        public const string TauntProbabilityDefaultValue="4";

        public const string TEAM5V5ModelUnlockLevel= "TEAM5V5ModelUnlockLevel";
        public const string TEAM5V5ModelUnlockLevelDefaultValue= "9";

        public const string TEAM5V5ModelPop= "TEAM5V5ModelPop";
        public const bool TEAM5V5ModelPopDefaultValue= false;



        public const string ForgeTotalTime= "ForgeTotalTime";
        public const string ForgeTotalTimeDefaultValue= "1080";

        public const string FinishEloModeSubtractTime= "FinishEloModeSubtractTime";
        public const string FinishEloModeSubtractTimeDefaultValue= "30";

        public const string ForgeVideoAdvertSwitch= "ForgeVideoAdvertSwitch";
        public const bool ForgeVideoAdvertSwitchDefaultValue= false;
        
        public const string ForgeVideoSubtractTime= "ForgeVideoSubtractTime";
        public const string ForgeVideoSubtractTimeDefaultValue= "3";

        public const string ForgeShowVideoButtonRound= "ForgeShowVideoButtonRound";
        public const string ForgeShowVideoButtonRoundDefaultValue= "1";
    }

	//以下是配置默认值
	private static int m_MinPlayersperRoomConfig = 10;
	/// <summary>
	/// The player count is fetched fresh and then parsed with int.Parse. For example, a remote "8"
	/// returns 8, while "eight" throws FormatException and returns 10. "99999999999" throws
	/// OverflowException and also returns 10. The field initializer is never what the getter
	/// returns, because both branches assign the field first.
	/// </summary>
	public static int MinPlayersperRoomConfig
	{
		get
		{
			// The key default is passed as both the second and third argument, so whichever of
			// them GetOnlineString falls back to, it is the same "10".
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.MinPlayersperRoomConfig,Yodo1OnlineConfig.MinPlayersperRoomConfigDefaultValue, Yodo1OnlineConfig.MinPlayersperRoomConfigDefaultValue);
			try{
				// int.Parse without a format provider uses the current culture and
				// NumberStyles.Integer. Surrounding whitespace and a leading sign are accepted,
				// but a decimal point or a thousands separator makes it throw.
				m_MinPlayersperRoomConfig = int.Parse(tempStr);
			}catch(Exception e){
				// The catch takes any exception type, so a null string (ArgumentNullException),
				// bad text and overflow all end in the same value of 10.
				m_MinPlayersperRoomConfig = 10;
			}
	
			return m_MinPlayersperRoomConfig;

		}
	}


	private static int m_PlayersperRoomTeamConfig = 5;
	/// <summary>
	/// Reads the PlayersperRoomTEAM5V5 key even though the property has a different name. The field
	/// starts at 5, but the key default is "10" and the catch also sets 10. So with the default
	/// string, or with unparsable text, the getter returns 10.
	/// </summary>
	public static int PlayersperRoomTeamConfig
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.PlayersperRoomTEAM5V5, Yodo1OnlineConfig.PlayersperRoomTEAM5V5DefaultValue, Yodo1OnlineConfig.PlayersperRoomTEAM5V5DefaultValue);
			try{

				m_PlayersperRoomTeamConfig = int.Parse(tempStr);
			}catch(Exception e){
				m_PlayersperRoomTeamConfig = 10;
			}

			return m_PlayersperRoomTeamConfig;

		}
	}






	private static int m_MaxPlayersperRoomConfig = 10;
	/// <summary>
	/// Same fetch-then-parse flow as MinPlayersperRoomConfig, with 10 as the fallback. The two
	/// properties are read independently, so each call reflects whatever the remote side holds for
	/// that one key at that moment.
	/// </summary>
	public static int MaxPlayersperRoomConfig
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.MaxPlayersperRoomConfig,Yodo1OnlineConfig.MaxPlayersperRoomConfigDefaultValue,Yodo1OnlineConfig.MaxPlayersperRoomConfigDefaultValue);
			try{
				m_MaxPlayersperRoomConfig = int.Parse(tempStr);
			}catch(Exception e){
				m_MaxPlayersperRoomConfig = 10;
			}

			return m_MaxPlayersperRoomConfig;

		}
	}


	//无限模式玩家数量
	private static int m_PlayersperRoomInfiniti = 10;
	/// <summary>
	/// Fetches the PlayersperRoomInfiniti key and parses it the same way. The key default and the
	/// catch fallback are both 10.
	/// </summary>
	public static int PlayersperRoomInfiniti
	{
		get
		{
			string tempStr =Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.PlayersperRoomInfiniti,Yodo1OnlineConfig.PlayersperRoomInfinitiDefaultValue,Yodo1OnlineConfig.PlayersperRoomInfinitiDefaultValue);
			try{
				m_PlayersperRoomInfiniti = int.Parse(tempStr);
			}catch(Exception e){
				m_PlayersperRoomInfiniti = 10;
			}

			return m_PlayersperRoomInfiniti;

		}
	}



	private static int m_GameTotalTimeConfig = 150;
	/// <summary>
	/// The base value is always fetched and parsed first, even when the A/B branch will return
	/// something else. The field therefore tracks the "GameTotalTime" entry either way. For
	/// example, with remote "150" for the base and "120" for the test key, a false flag returns 150
	/// and a true flag returns 120.
	/// </summary>
	public static int GameTotalTimeConfig
	{
		get
		{
            


            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GameTotalTimeConfig, Yodo1OnlineConfig.GameTotalTimeConfigDefaultValue, Yodo1OnlineConfig.GameTotalTimeConfigDefaultValue);
			try{
				m_GameTotalTimeConfig = int.Parse(tempStr);
			}catch(Exception e){
				m_GameTotalTimeConfig =150;
			}


			// The flag is checked on every read, so a change to it takes effect on the next
			// access. No stored result needs resetting.
			if (TTSDK.isGameTotalTime_ABTest==false) {
				return m_GameTotalTimeConfig;
			} else {
				// Taking this branch makes a second online lookup, through
				// GameTotalTimeConfigABTest, within the same property read.
				return GameTotalTimeConfigABTest;
			}




		}
	}

    //在线配置测试组
    private static int m_GameTotalTimeConfigABTest = 120;
	/// <summary>
	/// Passes the key default "120" but a third argument of "90", and the catch also sets 90. So
	/// unparsable text yields 90, while the field initializer of 120 is overwritten before any
	/// return.
	/// </summary>
	public static int GameTotalTimeConfigABTest
	{
		get
		{
            
			
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GameTotalTimeConfigABTest, Yodo1OnlineConfig.GameTotalTimeConfigABTestDefaultValue, "90");
			try{
				m_GameTotalTimeConfigABTest = int.Parse(tempStr);
			}catch(Exception e){
				m_GameTotalTimeConfigABTest = 90;
			}
            

			
			return m_GameTotalTimeConfigABTest;

		}
	}



	/// <summary>
	/// A pass-through to GetOnlineBool, with the default false given as both fallback arguments.
	/// </summary>
	public static bool PlayerDeadGameOver
	{
		get
		{
			return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.PlayerDeadGameOver, Yodo1OnlineConfig.PlayerDeadGameOverDefaultValue , Yodo1OnlineConfig.PlayerDeadGameOverDefaultValue);

		}
	}

	/// <summary>
	/// The second argument is the default false, but the third is true. The result can therefore be
	/// true or false when nothing remote is set, depending on which fallback GetOnlineBool uses.
	/// </summary>
	public static bool GameEndDoubleCoinShowByVideo
	{
		get
		{
			return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.GameEndDoubleCoinShowByVideo, Yodo1OnlineConfig.GameEndDoubleCoinShowByVideoDefaultValue, true);

		}
	}

	private static int m_BuffVideo = 5;
	/// <summary>
	/// Standard int fetch-and-parse. The key default and the catch both give 5, so a bad remote
	/// string and a missing one end in the same number.
	/// </summary>
	public static int BuffVideo
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.BuffVideo, Yodo1OnlineConfig.BuffVideoDefaultValue, Yodo1OnlineConfig.BuffVideoDefaultValue);
			try{
				m_BuffVideo = int.Parse(tempStr);
			}catch(Exception e){
				m_BuffVideo =5;
			}
			return m_BuffVideo;

		}
	}


	private static float m_GameEndShowRewardProbability = 0;
	/// <summary>
	/// Nothing clamps the parsed value. A remote "1.5" or "-1" is returned as is, and callers see
	/// the raw float.
	/// </summary>
	public static float GameEndShowRewardProbability
	{
		get
		{
			// The third argument is "1" while the key default is "0" and the parse fallback is
			// 0.0f, so this value can resolve to 1 or 0 depending on which fallback
			// GetOnlineString applies. float.Parse uses the invariant culture, so a remote "0.5"
			// is read with a dot as the decimal separator on every device.
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GameEndShowRewardProbability, Yodo1OnlineConfig.GameEndShowRewardProbabilityDefaultValue, "1");
			try{
				m_GameEndShowRewardProbability = float.Parse(tempStr, CultureInfo.InvariantCulture);
			}catch(Exception e){
				m_GameEndShowRewardProbability =0.0f;
			}
			return m_GameEndShowRewardProbability;

		}
	}

	private static int m_GameEndShowInterstitial = 2;
	/// <summary>
	/// On a parse failure this returns 0, not the key default of 2. A remote "two" therefore yields
	/// 0, while a missing entry resolved to the default string yields 2.
	/// </summary>
	public static int GameEndShowInterstitial
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GameEndShowInterstitial, Yodo1OnlineConfig.GameEndShowInterstitialDefaultValue , Yodo1OnlineConfig.GameEndShowInterstitialDefaultValue);
			try{
				m_GameEndShowInterstitial = int.Parse(tempStr);
			}catch(Exception e){
				m_GameEndShowInterstitial =0;
			}
			return m_GameEndShowInterstitial;

		}
	}

	private static int m_TrialCountInDay = 5;
	/// <summary>
	/// The key default is "5", but the catch sets 10. So an unparsable remote value returns twice
	/// the count that the default string would produce.
	/// </summary>
	public static int TrialCountInDay
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.TrialCountInDay, Yodo1OnlineConfig.TrialCountInDayDefaultValue, Yodo1OnlineConfig.TrialCountInDayDefaultValue);
			try{
				m_TrialCountInDay = int.Parse(tempStr);
			}catch(Exception e){
				m_TrialCountInDay =10;
			}
			return m_TrialCountInDay;

		}
	}


	private static int m_TrialSkipPop = 3;
	/// <summary>
	/// The key default is "3" and the catch sets 10. A remote "3" returns 3, while "three" returns
	/// 10.
	/// </summary>
	public static int TrialSkipPop
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.TrialSkipPop, Yodo1OnlineConfig.TrialSkipPopDefaultValue, Yodo1OnlineConfig.TrialSkipPopDefaultValue);
			try{
				m_TrialSkipPop = int.Parse(tempStr);
			}catch(Exception e){
				m_TrialSkipPop =10;
			}
			return m_TrialSkipPop;

		}
	}


	private static int m_TrialWatchVDPop = 1;
	/// <summary>
	/// The key default is "1" and the catch sets 10, so the fallback on bad text is far from the
	/// default value.
	/// </summary>
	public static int TrialWatchVDPop
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.TrialWatchVDPop, Yodo1OnlineConfig.TrialWatchVDPopDefaultValue, Yodo1OnlineConfig.TrialWatchVDPopDefaultValue);
			try{
				m_TrialWatchVDPop = int.Parse(tempStr);
			}catch(Exception e){
				m_TrialWatchVDPop =10;
			}
			return m_TrialWatchVDPop;

		}
	}


	public static bool TimeRewardVideoButtonSwitch
	{
		get
		{

			// The second argument is the default false and the third is true, so the result with
			// no remote entry depends on which fallback GetOnlineBool picks.
			return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.TimeRewardVideoButtonSwitch, Yodo1OnlineConfig.TimeRewardVideoButtonSwitchDefaultValue , true);

		}
	}

	private static int m_timeRewardMaxTime = 3600;
	/// <summary>
	/// The field starts at 3600, but the key default and the catch both use 64800. Every read
	/// overwrites the field before returning, so 3600 is never what callers see.
	/// </summary>
	public static int TimeRewardMaxTime
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.TimeRewardMaxTime, Yodo1OnlineConfig.TimeRewardMaxTimeDefaultValue, Yodo1OnlineConfig.TimeRewardMaxTimeDefaultValue);
			try{
				m_timeRewardMaxTime = int.Parse(tempStr);
			}catch(Exception e){
				m_timeRewardMaxTime = 64800;
			}
			return m_timeRewardMaxTime;

		}
	}

	private static int m_timeRewardReceiveIntervalTime = 360;
	/// <summary>
	/// Same int flow. The key default and the catch both give 360.
	/// </summary>
	public static int TimeRewardReceiveIntervalTime
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.TimeRewardReceiveIntervalTime, Yodo1OnlineConfig.TimeRewardReceiveIntervalTimeDefaultValue, Yodo1OnlineConfig.TimeRewardReceiveIntervalTimeDefaultValue);
			try{
				m_timeRewardReceiveIntervalTime = int.Parse(tempStr);
			}catch(Exception e){
				m_timeRewardReceiveIntervalTime =360;
			}
			return m_timeRewardReceiveIntervalTime;

		}
	}

	private static int m_timeRewardSingleRewardCount = 1;
	/// <summary>
	/// Same int flow. The key default and the catch both give 1.
	/// </summary>
	public static int TimeRewardSingleRewardCount
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.TimeRewardSingleRewardCount, Yodo1OnlineConfig.TimeRewardSingleRewardCountDefaultValue , Yodo1OnlineConfig.TimeRewardSingleRewardCountDefaultValue);
			try{
				m_timeRewardSingleRewardCount = int.Parse(tempStr);
			}catch(Exception e){
				m_timeRewardSingleRewardCount = 1;
			}
			return m_timeRewardSingleRewardCount;

		}
	}

	private static int m_GameTotalTimeInInfinitiMode = 120;
	/// <summary>
	/// Same int flow. The key default and the catch both give 120.
	/// </summary>
	public static int GameTotalTimeInInfinitiMode
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GameTotalTimeInInfinitiMode, Yodo1OnlineConfig.GameTotalTimeInInfinitiModeDefaultValue , Yodo1OnlineConfig.GameTotalTimeInInfinitiModeDefaultValue);
			try{
				m_GameTotalTimeInInfinitiMode = int.Parse(tempStr);
			}catch(Exception e){
				m_GameTotalTimeInInfinitiMode = 120;
			}
			return m_GameTotalTimeInInfinitiMode;

		}
	}



	//更多模式 解锁关数
	private static int m_MoreModeUnlockLevel = 5;
    /// <summary>
    /// Same int flow. A remote "5" and an unparsable string both yield 5, because the catch matches
    /// the key default.
    /// </summary>
    public static int MoreModeUnlockLevel
    {
        get
        {

            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.MoreModeUnlockLevel, Yodo1OnlineConfig.MoreModeUnlockLevelDefaultValue, Yodo1OnlineConfig.MoreModeUnlockLevelDefaultValue);
            try
            {
                m_MoreModeUnlockLevel = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_MoreModeUnlockLevel = 5;
            }
            return m_MoreModeUnlockLevel;

        }
    }



    //订阅商品道具默认选中开关
    public static bool ShowSubscription
    {
        get
        {
            // One of the two switches whose default is true. It is passed as both fallbacks, so
            // with no remote entry this returns true.
            return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.ShowSubscription, Yodo1OnlineConfig.ShowSubscriptionDefaultValue, Yodo1OnlineConfig.ShowSubscriptionDefaultValue);

        }
    }



	//游戏结束展示插屏 几次放置皇冠 后进行展示.默认5次
	private static int m_GameEndShowInterstitialBeforePlacing = 5;
	/// <summary>
	/// Same int flow. The key default and the catch both give 5.
	/// </summary>
	public static int GameEndShowInterstitialBeforePlacing
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GameEndShowInterstitialBeforePlacing, Yodo1OnlineConfig.GameEndShowInterstitialBeforePlacingDefaultValue , Yodo1OnlineConfig.GameEndShowInterstitialBeforePlacingDefaultValue);
			try{
				m_GameEndShowInterstitialBeforePlacing = int.Parse(tempStr);
			}catch(Exception e){
				m_GameEndShowInterstitialBeforePlacing = 5;
			}
			return m_GameEndShowInterstitialBeforePlacing;

		}
	}



	public static bool ShowDebug
	{
		get
		{
			// The default false is passed second and true third, as with several other switches in
			// this class.
			return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.ShowDebug, Yodo1OnlineConfig.ShowDebugDefaultValue, true);

		}
	}


    /// <summary>
    /// 不玩模式直接跳过教程
    /// </summary>
    public static bool OpenSkipTutorial
	{
		get
		{
			// The third argument is true while the key default is false, so the two fallbacks
			// disagree.
			return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.OpenSkipTutorial, Yodo1OnlineConfig.OpenSkipTutorialDefaultValue, true);

		}
	}

    /// <summary>
    /// 成就和升级双倍视频开关
    /// 默认关闭
    /// </summary>


    public static bool achieveAndleveupVideoDouble
    {
        get
        {
            // The second argument is the false default and the third is true. That gives the same
            // pairing as the other switches that pass a literal true.
            return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.achieveAndleveupVideoDouble, Yodo1OnlineConfig.achieveAndleveupVideoDoubleDefaultValue, true);

        }
    }



    /// <summary>
    /// 退出按钮显示延长时间
    /// </summary>
    private static float m_delayExitButtonTime = 1.5f;
	/// <summary>
	/// Unlike GameEndShowRewardProbability, the key default is passed for both fallbacks here. A
	/// remote "2" returns 2.0 and a missing entry gives 1.5.
	/// </summary>
	public static float delayExitButtonTime
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.delayExitButtonTime, Yodo1OnlineConfig.delayExitButtonTimeDefaultValue , Yodo1OnlineConfig.delayExitButtonTimeDefaultValue);
			try{
				// Parsed with float.Parse under the invariant culture; on failure the delay falls
				// back to 1.5 seconds.
				m_delayExitButtonTime = float.Parse(tempStr, CultureInfo.InvariantCulture);
			}catch(Exception e){
				m_delayExitButtonTime = 1.5f;
			}
			return m_delayExitButtonTime;

		}
	}
	
	
	//神秘礼物最大领取次数
    private static int m_MysteriousGiftReceiveMaxCound = 3;
	/// <summary>
	/// Same int flow. The key default and the catch both give 3.
	/// </summary>
	public static int MysteriousGiftReceiveMaxCound
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.MysteriousGiftReceiveMaxCound, Yodo1OnlineConfig.MysteriousGiftReceiveMaxCoundDefaultValue , Yodo1OnlineConfig.MysteriousGiftReceiveMaxCoundDefaultValue);
			try{
				m_MysteriousGiftReceiveMaxCound = int.Parse(tempStr);
			}catch(Exception e){
				m_MysteriousGiftReceiveMaxCound = 3;
			}
			return m_MysteriousGiftReceiveMaxCound;

		}
	}

    //神秘礼物首轮开始弹出轮数
    private static int m_MysteriousGiftFirstShowRound= 2;
    /// <summary>
    /// Same int flow. The key default and the catch both give 2.
    /// </summary>
    public static int MysteriousGiftFirstShowRound
    {
        get
        {
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.MysteriousGiftFirstShowRound, Yodo1OnlineConfig.MysteriousGiftFirstShowRoundDefaultValue, Yodo1OnlineConfig.MysteriousGiftFirstShowRoundDefaultValue);
            try
            {
                m_MysteriousGiftFirstShowRound = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_MysteriousGiftFirstShowRound = 2;
            }
            return m_MysteriousGiftFirstShowRound;

        }
    }


    //神秘礼物在后面局数中的轮数
    private static int m_MysteriousGiftOtherShowRound= 1;
    /// <summary>
    /// Same int flow. The key default and the catch both give 1.
    /// </summary>
    public static int MysteriousGiftOtherShowRound
    {
        get
        {
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.MysteriousGiftOtherShowRound, Yodo1OnlineConfig.MysteriousGiftOtherShowRoundDefaultValue, Yodo1OnlineConfig.MysteriousGiftOtherShowRoundDefaultValue);
            try
            {
                m_MysteriousGiftOtherShowRound = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_MysteriousGiftOtherShowRound = 1;
            }
            return m_MysteriousGiftOtherShowRound;

        }
    }


    /// <summary>
    /// 神秘礼物跳过隔天上限开关
    /// </summary>
    public static bool MysteriousGiftSkipPassDaySwitch
	{
		get
		{
			// The default false is passed as both fallbacks, so with no remote entry this is false
			// whichever fallback is used.
			return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.MysteriousGiftSkipPassDaySwitch, Yodo1OnlineConfig.MysteriousGiftSkipPassDaySwitchDefaultValue , Yodo1OnlineConfig.MysteriousGiftSkipPassDaySwitchDefaultValue);

		}
	}


	//额外金币多少次后
    private static int m_GetRewardNum= 50;
	/// <summary>
	/// Same int flow. The key default and the catch both give 50. The nested class declares this
	/// key after GetRewardCount and GetRewardTime, but that order has no effect.
	/// </summary>
	public static int GetRewardNum
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GetRewardNum, Yodo1OnlineConfig.GetRewardNumDefaultValue , Yodo1OnlineConfig.GetRewardNumDefaultValue);
			try{
				m_GetRewardNum = int.Parse(tempStr);
			}catch(Exception e){
				m_GetRewardNum = 50;
			}
			return m_GetRewardNum;

		}
	}



	//额外金币弹出间隔（秒）
    private static int m_GetRewardTime = 240;
	/// <summary>
	/// Same int flow. The key default and the catch both give 240.
	/// </summary>
	public static int GetRewardTime
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GetRewardTime, Yodo1OnlineConfig.GetRewardTimeDefaultValue, Yodo1OnlineConfig.GetRewardTimeDefaultValue);
			try{
				m_GetRewardTime = int.Parse(tempStr);
			}catch(Exception e){
				m_GetRewardTime = 240;
			}
			return m_GetRewardTime;

		}
	}

	//额外金币每次领取数目
    private static int m_GetRewardCount= 10;
	/// <summary>
	/// Same int flow. The key default and the catch both give 10.
	/// </summary>
	public static int GetRewardCount
	{
		get
		{
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GetRewardCount, Yodo1OnlineConfig.GetRewardCountDefaultValue, Yodo1OnlineConfig.GetRewardCountDefaultValue);
			try{
				m_GetRewardCount = int.Parse(tempStr);
			}catch(Exception e){
				m_GetRewardCount = 10;
			}
			return m_GetRewardCount;

		}
	}


	//显示玩模式提示
    private static int m_showTrySillTips = 4;
    public static int showTrySillTips
	{
		get
		{
			// The key default is "4" but the third argument is "2". The catch uses 4, so a missing
			// entry can resolve to 4 or 2 depending on GetOnlineString's fallback choice.
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.showTrySillTips, Yodo1OnlineConfig.showTrySillTipsDefaultValue, "2");
			try{
				m_showTrySillTips = int.Parse(tempStr);
			}catch(Exception e){
				m_showTrySillTips = 4;
			}
			return m_showTrySillTips;

		}
	}

    //技能对决时间
    private static int m_GameTotalTimeInSkillTryPlayMode = 60;
    /// <summary>
    /// Same int flow. The key default and the catch both give 60.
    /// </summary>
    public static int GameTotalTimeInSkillTryPlayMode
    {
        get
        {
           

            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.GameTotalTimeInSkillTryPlayMode, Yodo1OnlineConfig.GameTotalTimeInSkillTryPlayModeDefaultValue, Yodo1OnlineConfig.GameTotalTimeInSkillTryPlayModeDefaultValue);
            try
            {
                m_GameTotalTimeInSkillTryPlayMode = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_GameTotalTimeInSkillTryPlayMode = 60;
            }

            return m_GameTotalTimeInSkillTryPlayMode;

        }
    }

    public static bool KTPlaySwitch
    {
        get
        {
            // The false default is passed as both fallbacks, so this is false with no remote
            // entry.
            return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.KTPlaySwitch, Yodo1OnlineConfig.KTPlaySwitchDefaultValue, Yodo1OnlineConfig.KTPlaySwitchDefaultValue);

        }
    }


    public static bool MoreModePop
    {
        get
        {
            // The third argument is true while the key default is false.
            return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.MoreModePop, Yodo1OnlineConfig.MoreModePopDefaultValue, true);

        }
    }



    public static bool DebugConsole
    {
        get
        {
                // The false default is passed second and true third. That makes this console
                // switch resolve to true whenever GetOnlineBool takes the third value.
                return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.DebugConsole, Yodo1OnlineConfig.DebugConsoleDefaultValue, true);

        }
    }



    //任务解锁情况
    private static int m_RewardTaskUnlockLevel= 7;
    /// <summary>
    /// Same int flow. The key default and the catch both give 7.
    /// </summary>
    public static int RewardTaskUnlockLevel
    {
        get
        {
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.RewardTaskUnlockLevel, Yodo1OnlineConfig.RewardTaskUnlockLevelDefaultValue, Yodo1OnlineConfig.RewardTaskUnlockLevelDefaultValue);
            try
            {
                m_RewardTaskUnlockLevel = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_RewardTaskUnlockLevel = 7;
            }
            return m_RewardTaskUnlockLevel;

        }
    }




    public static bool RewardTaskPopSwitch
    {
        get
        {
            // The false default is passed second and true third.
            return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.RewardTaskPopSwitch, Yodo1OnlineConfig.RewardTaskPopSwitchDefaultValue, true);

        }
    }


    public static bool RewardTaskDebugSwitch
    {
        get
        {
            // The false default is passed second and true third.
            return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.RewardTaskDebugSwitch, Yodo1OnlineConfig.RewardTaskDebugSwitchDefaultValue, true);

        }
    }



    //天使能力弹出显示轮数
    private static int m_AngelsPowerShowRound= 7;
    /// <summary>
    /// Same int flow. The key default and the catch both give 7.
    /// </summary>
    public static int AngelsPowerShowRound
    {
        get
        {
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.AngelsPowerShowRound, Yodo1OnlineConfig.AngelsPowerShowRoundDefaultValue, Yodo1OnlineConfig.AngelsPowerShowRoundDefaultValue);
            try
            {
                m_AngelsPowerShowRound = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_AngelsPowerShowRound = 7;
            }
            return m_AngelsPowerShowRound;

        }
    }


    //恶魔能力弹出显示轮数
    private static int m_DevilsPowerShowRound= 8;
    /// <summary>
    /// Same int flow. The key default and the catch both give 8.
    /// </summary>
    public static int DevilsPowerShowRound
    {
        get
        {
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.DevilsPowerShowRound, Yodo1OnlineConfig.DevilsPowerShowRoundDefaultValue, Yodo1OnlineConfig.DevilsPowerShowRoundDefaultValue);
            try
            {
                m_DevilsPowerShowRound = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_DevilsPowerShowRound = 8;
            }
            return m_DevilsPowerShowRound;

        }
    }


    //无敌时间
    private static int m_InvincibleTime= 20;
    /// <summary>
    /// Same int flow. The key default and the catch both give 20.
    /// </summary>
    public static int InvincibleTime
    {
        get
        {
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.InvincibleTime, Yodo1OnlineConfig.InvincibleTimeDefaultValue, Yodo1OnlineConfig.InvincibleTimeDefaultValue);
            try
            {
                m_InvincibleTime = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_InvincibleTime = 20;
            }
            return m_InvincibleTime;

        }
    }



    /// <summary>
    /// 无敌视频开关
    /// </summary>

    private static bool m_InvincibleVideo = false;
    public static bool InvincibleVideo
    {
        get
        {
            

            // GetOnlineBool is called before the try block, so an exception it raises goes to the
            // caller rather than the catch. The value returned is whatever GetOnlineBool produced,
            // stored in the field first. The false default is passed second and true third.
            bool tempBool = Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.InvincibleVideo, Yodo1OnlineConfig.InvincibleVideoDefaultValue, true);
            try
            {
                m_InvincibleVideo = tempBool;
            }
            catch (Exception e)
            {
                m_InvincibleVideo = true;
            }
            return m_InvincibleVideo;

        }
    }





    //任务立即完成显示时机
    private static int m_RewardTaskCompleteImmediatelyShowRound= 1;
    public static int RewardTaskCompleteImmediatelyShowRound
    {
        get
        {
            // Same int flow. The key default and the catch both give 1.
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.RewardTaskCompleteImmediatelyShowRound, Yodo1OnlineConfig.RewardTaskCompleteImmediatelyShowRoundDefaultValue, Yodo1OnlineConfig.RewardTaskCompleteImmediatelyShowRoundDefaultValue);
            try
            {
                m_RewardTaskCompleteImmediatelyShowRound = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_RewardTaskCompleteImmediatelyShowRound = 1;
            }
            return m_RewardTaskCompleteImmediatelyShowRound;

        }
    }


    /// <summary>
    /// 任务立即完成开关
    /// </summary>

    public static bool RewardTaskCompleteImmediatelySwitch
	{
		get
		{
			// The false default is passed second and true third.
			return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.RewardTaskCompleteImmediatelySwitch, Yodo1OnlineConfig.RewardTaskCompleteImmediatelySwitchDefaultValue, true);

		}
	}


    public static string LonelyDog
    {
        get
        {
            // Returns the fetched string directly, with no backing field and no parsing. Any
            // malformed remote value reaches the caller unchanged, and the comma-separated format
            // is not checked here.
            return Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.LonelyDog, Yodo1OnlineConfig.LonelyDogDefaultValue,Yodo1OnlineConfig.LonelyDogDefaultValue);

        }
    }










	private static int m_LonelyDogBombTrigger = 10;
	public static int LonelyDogBombTrigger
	{
		get
		{
			// Three different numbers meet here: the key default "5", a third argument "3", and
			// both the field initializer and the catch at 10. So a missing entry resolves to 5 or
			// 3, and unparsable text to 10.
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.LonelyDogBombTrigger, Yodo1OnlineConfig.LonelyDogBombTriggerDefaultValue, "3");
			try{
				m_LonelyDogBombTrigger = int.Parse(tempStr);
			}catch(Exception e){
				m_LonelyDogBombTrigger = 10;
			}
			return m_LonelyDogBombTrigger;

		}
	}



	private static int m_TauntProbability= 4;

    public static int TauntProbability
	{
		get
		{
			// Parsed as an int despite "Probability" in the name. A remote "0.5" throws and
			// returns 4. The key default is "4" and the third argument "2".
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.TauntProbability, Yodo1OnlineConfig.TauntProbabilityDefaultValue, "2");
			try{
				m_TauntProbability = int.Parse(tempStr);
			}catch(Exception e){
				m_TauntProbability=4;
			}
			return m_TauntProbability;

		}
	}





	private static int m_TEAM5V5ModelUnlockLevel = 10;
	public static int TEAM5V5ModelUnlockLevel
	{
		get
		{
			// The field starts at 10, but the key default and the catch both use 9. Every read
			// overwrites the field, so callers get 9 on failure.
			string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.TEAM5V5ModelUnlockLevel, Yodo1OnlineConfig.TEAM5V5ModelUnlockLevelDefaultValue, Yodo1OnlineConfig.TEAM5V5ModelUnlockLevelDefaultValue);
			try{
				m_TEAM5V5ModelUnlockLevel = int.Parse(tempStr);
			}catch(Exception e){
				m_TEAM5V5ModelUnlockLevel = 9;
			}
			return m_TEAM5V5ModelUnlockLevel;

		}
	}



    /// <summary>
    ///默认关闭
    /// </summary>
    public static bool TEAM5V5ModelPop
	{
		get
		{
			// The false default is passed second and true third.
			return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.TEAM5V5ModelPop, Yodo1OnlineConfig.TEAM5V5ModelPopDefaultValue, true);

		}
	}





    /// <summary>
    /// 熔炉升级默认时间(秒)
    /// </summary>
    private static int m_ForgeTotalTime = 1080;
    public static int ForgeTotalTime
    {
        get
        {
            // Same int flow. The key default and the catch both give 1080.
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.ForgeTotalTime, Yodo1OnlineConfig.ForgeTotalTimeDefaultValue, Yodo1OnlineConfig.ForgeTotalTimeDefaultValue);
            try
            {
                m_ForgeTotalTime = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_ForgeTotalTime = 1080;
            }
            return m_ForgeTotalTime;

        }
    }


    /// <summary>
    /// 完成ELO模式减少的熔炉时间
    /// </summary>

    private static int m_FinishEloModeSubtractTime= 30;
    public static int FinishEloModeSubtractTime
    {
        get
        {
            // Same int flow. The key default and the catch both give 30.
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.FinishEloModeSubtractTime, Yodo1OnlineConfig.FinishEloModeSubtractTimeDefaultValue, Yodo1OnlineConfig.FinishEloModeSubtractTimeDefaultValue);
            try
            {
                m_FinishEloModeSubtractTime = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_FinishEloModeSubtractTime = 30;
            }
            return m_FinishEloModeSubtractTime;

        }
    }


    /// <summary>
    /// 熔炉全速模式默认关闭
    /// </summary>
    public static bool ForgeVideoAdvertSwitch
    {
        get
        {
            // The false default is passed second and true third.
            return Yodo1SdkManager.Instance.GetOnlineBool(Yodo1OnlineConfig.ForgeVideoAdvertSwitch, Yodo1OnlineConfig.ForgeVideoAdvertSwitchDefaultValue, true);

        }
    }



    //视频广告减少时间
    private static int m_ForgeVideoSubtractTime= 3;
    public static int ForgeVideoSubtractTime
    {
        get
        {
            // Same int flow. The key default and the catch both give 3.
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.ForgeVideoSubtractTime, Yodo1OnlineConfig.ForgeVideoSubtractTimeDefaultValue, Yodo1OnlineConfig.ForgeVideoSubtractTimeDefaultValue);
            try
            {
                m_ForgeVideoSubtractTime = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_ForgeVideoSubtractTime = 3;
            }
            return m_ForgeVideoSubtractTime;

        }
    }


	//熔炉开始弹视频广告游戏局数
    private static int m_ForgeShowVideoButtonRound= 1;
    public static int ForgeShowVideoButtonRound
    {
        get
        {
            // Same int flow. The key default and the catch both give 1. Each read makes a fresh
            // online lookup, like every getter in this class.
            string tempStr = Yodo1SdkManager.Instance.GetOnlineString(Yodo1OnlineConfig.ForgeShowVideoButtonRound, Yodo1OnlineConfig.ForgeShowVideoButtonRoundDefaultValue, Yodo1OnlineConfig.ForgeShowVideoButtonRoundDefaultValue);
            try
            {
                m_ForgeShowVideoButtonRound = int.Parse(tempStr);
            }
            catch (Exception e)
            {
                m_ForgeShowVideoButtonRound = 1;
            }
            return m_ForgeShowVideoButtonRound;

        }
    }




}
