using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    // J29 abilities, J31 runes, J33 profile/season/leaderboard, J34 settings, J42 debug tools: driven through the host as the player does.
    public class UpgradeTests : GameTest
    {
        // Taps the list entry at an index (the entries are copies of one prefab, so they share a name).
        static void TapEntry(string list, int index)
        {
            var entry = EngineHost.FindPath(list).transform.GetChild(index).gameObject;
            ExecuteEvents.Execute(entry, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            GameHost.Frames(3);
        }

        const string Debug = Main + "Settings/DebugPanel/";

        // Ten taps on the settings' music button open the debug panel (the remote ShowDebug set before the start).
        static void OpenDebugPanel()
        {
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            for (int i = 0; i < 9; i++) Assert.True(GameHost.Tap(Main + "Settings/MusicButton"));
            Assert.False(Shown(Debug));
            Assert.True(GameHost.Tap(Main + "Settings/MusicButton"));
        }

        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(target);
        }

        [Fact]
        public void J29_ChosenAbilityIsSavedAndTheControllerGetsItNextStart()
        {
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/Slot2Button"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/ChangeButton"));
            TapEntry(Main + "AbilitySelect/ListHierarchy", (int)MetaAbilityType.Dash);
            Assert.True(GameHost.Tap(Main + "AbilitySelect/Info/EquipButton"));
            Assert.Equal((int)MetaAbilityType.Dash, PlayfabPrefs.GetInt("abilityChoice2"));
            Assert.Contains(Main + "Upgrades/Abilities/Ability2Label: \"ABILITY_DASH_DISPLAYNAME\"", GameHost.Screen());
            Assert.False(Shown(Main + "AbilitySelect"));
            NoExceptions();
            GameHost.Quit();

            Restart();
            Launch();
            Assert.Equal(Warrior.Ability.EAbilityType.JumpAttack, Field(PlayerController.localInstance, "ability1"));
            Assert.Equal(Warrior.Ability.EAbilityType.Dash, Field(PlayerController.localInstance, "ability2"));
            NoExceptions();
        }

        [Fact]
        public void J29_UpgradeTakesItsPriceInPowerGelAndTooLittleIsRefused()
        {
            LaunchAndSkipTutorial();
            var jump = MetaAbilitiesStats.sortedStats[Warrior.Ability.EAbilityType.JumpAttack];
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.PowerBlobs, 19);
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/UpgradeButton"));
            Assert.Contains(Popups + "SingleOption/Title: \"PURCHASE_FAILED_TITLE\"", GameHost.Screen());
            Assert.True(GameHost.Tap(Popups + "SingleOption/ConfirmButton"));
            Assert.Equal(0, jump.level);
            Assert.Equal(19, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.PowerBlobs));

            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.PowerBlobs, 6);
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/UpgradeButton"));
            Assert.True(GameHost.Tap(Popups + "Default/ConfirmButton"));
            Assert.Equal(1, jump.level);
            Assert.Equal(5, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.PowerBlobs));
            Assert.Contains(Main + "Upgrades/Abilities/SelectedAbilityUpgradeLevelRequirementText: \"3\"", GameHost.Screen());
            NoExceptions();
        }

        [Fact]
        public void J29_TryingALockedAbilityStartsAMatchWithItAfterTheVideo()
        {
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/ChangeButton"));
            TapEntry(Main + "AbilitySelect/ListHierarchy", (int)MetaAbilityType.Hook);
            Assert.False(Shown(Main + "AbilitySelect/Info/EquipButton"));
            Assert.True(GameHost.Tap(Main + "AbilitySelect/Info/TrialButton"));
            GameHost.Wait(1);
            Assert.True(Shown("UIContainer/Canvas_HUD/GameTimer/TimerText"));
            Assert.False(EngineHost.FindPath("UIContainer/Canvas_Main").activeSelf);
            Assert.Equal(Warrior.Ability.EAbilityType.Hook, Field(PlayerController.localInstance, "ability1"));
            Assert.Equal((int)MetaAbilityType.JumpAttack, PlayfabPrefs.GetInt("abilityChoice1"));
            NoExceptions();
        }

        [Fact]
        public void J31_RuneIsEquippedUnequippedAndSoldForItsPriceOnce()
        {
            LaunchAndSkipTutorial();
            var item = SaveGameInventory.Instance.AddItem(ShopItems.Instance.GetShopItemInfo("RUNE_Red_Common"));
            RuneManager.AddOwnedRune(item);
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Runes/RuneButton0"));
            Assert.True(GameHost.Tap(Main + "RuneSelect/EquipRuneButton"));
            Assert.Equal(item.ItemInstanceId, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.equippedRune + 0));
            Assert.True(GameHost.Tap(Main + "RuneSelect/CloseButton"));
            Assert.Contains(Main + "Upgrades/Runes/DamagePercentText: \"+5%\"", GameHost.Screen());
            GameHost.Quit();

            Restart();
            Launch();
            Assert.Equal(item.ItemInstanceId, RuneManager.equippedRunes[0]);
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Runes/RuneButton0"));
            Assert.True(GameHost.Tap(Main + "RuneSelect/UnequipRuneButton"));
            Assert.Equal("", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.equippedRune + 0));
            Assert.Equal("", RuneManager.equippedRunes[0]);

            int gems = SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems);
            Assert.True(GameHost.Tap(Main + "RuneSelect/SellRuneButton"));
            Assert.True(GameHost.Tap(Popups + "Default/ConfirmButton"));
            Assert.Equal(gems + 20, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems));
            Assert.Null(SaveGameInventory.Instance.GetItem("RUNE_Red_Common"));
            Assert.Empty(RuneManager.ownedRunes);
            NoExceptions();
        }

        [Fact]
        public void J33_ProfileSeasonPodiumAndLeaderboardShowTheLocalData()
        {
            Yodo1U3dUtils.OnlineConfig["ShowDebug"] = "true";
            LaunchAndSkipTutorial();
            // The debug panel's rank and level steps: 1000 to 1100 (silver) to 1300 (gold), level 1 to 4.
            OpenDebugPanel();
            for (int i = 0; i < 2; i++) Assert.True(GameHost.Tap(Debug + "AddEloButton"));
            for (int i = 0; i < 3; i++) Assert.True(GameHost.Tap(Debug + "AddLevelButton"));
            // Nothing in this version counts kills of earlier games, ranked games or seasons: they stand for the server's.
            PlayerProfile.SetStat(PlayerProfileStats.TotalKills, 12);
            PlayerProfile.SetStat(PlayerProfileStats.GamesRankedCompleted, 5);
            PlayerProfile.SetStat(PlayerProfileStats.SeasonEndToShow, 1);
            PlayerProfile.SetStat(PlayerProfileStats.PreResetGamesRankedCompleted, 5);
            PlayerProfile.SetStat(PlayerProfileStats.PreResetRankedElo, 1100);
            SaveGameInventory.Instance.AddItem(ShopItems.Instance.GetShopItemInfo("PODIUM_Silver"));
            GameHost.Quit();

            Restart();
            Launch();
            var screen = GameHost.Screen();
            Assert.Contains(Main + "MainMenu/RankedPodium/PodiumName: \"PODIUM_Gold_DISPLAYNAME\"", screen);
            Assert.NotNull(EngineHost.FindPath(Main + "MainMenu/RankedPodium/Podium/PODIUM_Gold(Clone)"));
            Assert.True(GameHost.Tap(Main + "MainMenu/Profile/ProfileButton"));
            screen = GameHost.Screen();
            Assert.Contains(Main + "PlayerProfile/CurrentLevelText: \"4\"", screen);
            Assert.Contains(Main + "PlayerProfile/TotalKillsText: \"12\"", screen);
            Assert.Contains(Main + "PlayerProfile/RankIcon/LevelIcon(Clone)/RankName: \"PROFILE_GRADE_GOLD\"", screen);

            Assert.True(GameHost.Tap(Main + "PlayerProfile/SeasonButton"));
            screen = GameHost.Screen();
            Assert.Contains(Main + "SeasonEnd/SeasonNumberText: \"1\"", screen);
            Assert.Contains(Main + "SeasonEnd/RankParent/SeasonEndLevelIcon(Clone)/RankName: \"PROFILE_GRADE_SILVER\"", screen);
            Assert.Contains(Main + "SeasonEnd/RewardNameText: \"PODIUM_Silver_DISPLAYNAME\"", screen);
            Assert.Equal(0, PlayerProfile.GetStatInt(PlayerProfileStats.SeasonEndToShow));
            Assert.True(GameHost.Tap(Main + "SeasonEnd/OkButton"));

            Assert.True(GameHost.Tap(Main + "PlayerProfile/LeaderboardButton"));
            Assert.Contains(Main + "Leaderboard/Waiting: \"Loading the leaderboard...\"", GameHost.Screen());
            NoExceptions();
        }

        [Fact]
        public void J34_SettingsAreKeptAndAppliedAtTheNextStart()
        {
            const string Settings = Main + "Settings/";
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            foreach (var button in new[] { "EffectsButton", "SoundButton", "MusicButton", "HapticsButton", "ChineseButton", "PrivacyButton" })
                Assert.True(GameHost.Tap(Settings + button), button);
            Assert.Equal("Chinese", I2.Loc.LocalizationManager.CurrentLanguage);
            Assert.Equal("https://static.publisher-api.example/privacypolicy/en/privacypolicy.html", EngineHost.LastOpenedUrl);
            Assert.False((bool)Field(CameraShake.instance, "hapticFeedbackEnabled"));
            GameHost.Quit();

            Restart();
            Launch();
            var mixer = (UnityEngine.Audio.AudioMixer)Field(MusicManager.instance, "audioMixer");
            Assert.True(mixer.GetFloat("Music", out float music) && music <= -90f);
            Assert.True(mixer.GetFloat("Sfx", out float sfx) && sfx <= -90f);
            Assert.Equal(0f, AudioController.GetGlobalVolume());
            Vibration.Requests.Clear();
            CameraShake.instance.StartCameraShake("Bomb");
            Assert.Empty(Vibration.Requests);
            Assert.Equal(0, PlayfabPrefs.GetInt(StaticStrings.PlayerPrefsKeys.FxEnabled, 1));
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            Assert.True(EngineHost.FindPath(Settings + "EffectsButton/Off").activeSelf);
            Assert.True(EngineHost.FindPath(Settings + "HapticsButton/Off").activeSelf);
            Assert.True(GameHost.Tap(Settings + "EnglishButton"));
            Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
            NoExceptions();
        }

        [Fact]
        public void J42_TenMusicTapsOpenTheDebugPanelWhenSwitchedOnAndItsCommandsAct()
        {
            Yodo1U3dUtils.OnlineConfig["ShowDebug"] = "true";
            LaunchToMenu();
            OpenDebugPanel();
            Assert.True(Shown(Debug + "AddGemsButton"));

            int level = PlayerProfile.GetStatInt(PlayerProfileStats.Level);
            Assert.True(GameHost.Tap(Debug + "AddGemsButton"));
            Assert.True(GameHost.Tap(Debug + "AddLevelButton"));
            Assert.Equal(1000, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems));
            Assert.Contains(Main + "CurrencyBar/Currency/Gems: \"01000\"", GameHost.Screen());
            Assert.Equal(level + 1, PlayerProfile.GetStatInt(PlayerProfileStats.Level));

            // The round's end announces the next rank, and the menu shows the same rank.
            Assert.True(GameHost.Tap(Debug + "AddEloButton"));
            Assert.True(GameHost.Tap(Main + "Settings/CloseButton"));
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            for (float t = 0; t < 20 && !Shown(Hud + "GameEndedPopup/StartPanel/ContinueButton"); t += 0.5f) GameHost.Wait(0.5f);
            Assert.Contains(Hud + "GameEndedPopup/StartPanel/GameEndLevel/Text: \"RANK_UP\"", GameHost.Screen());
            GameHost.Quit();
            Restart();
            Launch();
            Assert.Contains(Main + "MainMenu/Profile/LevelIcon/LevelIcon(Clone)/RankName: \"PROFILE_GRADE_SILVER\"", GameHost.Screen());
            NoExceptions();
        }

        [Fact]
        public void J42_WithTheRemoteSwitchOffTheDebugPanelStaysHidden()
        {
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            for (int i = 0; i < 10; i++) Assert.True(GameHost.Tap(Main + "Settings/MusicButton"));
            Assert.False(Shown(Main + "Settings/DebugPanel"));
            NoExceptions();
        }
    }
}
