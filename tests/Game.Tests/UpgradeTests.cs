/*
 * Tests that drive the game through the host the way a player would, tapping UI paths, reading the
 * rendered screen text and checking saved prefs, inventory and live controller state. Most tests
 * set up state, call Quit, then Restart and Launch, so the final asserts prove the value was saved
 * and read back at the next start rather than only held in memory. Remote config values are
 * written into the online config dictionary before launch, since debug features and mode unlocks
 * read them at start. The reflection helper reads private fields of game objects that expose no
 * public getter.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Abilities, runes, profile/season/leaderboard, settings and the debug tools: driven through the host as the player does.
    public class UpgradeTests : GameTest
    {
        /// <summary>
        /// Reads an instance field by name from the runtime type of the target and returns it
        /// boxed, so callers compare it with Assert.Equal or cast it. If no field of that name is
        /// found, GetField returns null and the GetValue call throws, which fails the test.
        /// </summary>
        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(target);
        }

        [Fact]
        public void ChosenAbilityIsSavedAndTheControllerGetsItNextStart()
        {
            // Only slot 2 is changed, so after the restart slot 1 must still hold its default of
            // JumpAttack while slot 2 holds Dash.
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/Slot2Button"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/ChangeButton"));
            Assert.True(GameHost.Tap(Abilities));
            Assert.True(GameHost.Tap(Main + "AbilitySelect/Info/EquipButton"));
            // The choice is stored as the integer value of the enum under the slot's own key, and
            // it is written as soon as Equip is tapped.
            Assert.Equal((int)MetaAbilityType.Dash, PlayfabPrefs.GetInt("abilityChoice2"));
            Assert.Contains(Main + "Upgrades/Abilities/Ability2Label: \"ABILITY_DASH_DISPLAYNAME\"", GameHost.Screen());
            Assert.False(Shown(Main + "AbilitySelect"));
            NoExceptions();
            GameHost.Quit();

            Restart();
            Launch();
            // After the restart the player controller reads the saved choices into its private
            // fields, which shows that the prefs reach gameplay and not only the menu label.
            Assert.Equal(Warrior.Ability.EAbilityType.JumpAttack, Field(PlayerController.localInstance, "ability1"));
            Assert.Equal(Warrior.Ability.EAbilityType.Dash, Field(PlayerController.localInstance, "ability2"));
            NoExceptions();
        }

        [Fact]
        public void UpgradeTakesItsPriceInPowerGelAndTooLittleIsRefused()
        {
            LaunchAndSkipTutorial();
            var jump = MetaAbilitiesStats.sortedStats[Warrior.Ability.EAbilityType.JumpAttack];
            // 19 gel is one short of the price: this tap shows the failure popup, and the level
            // and the gel count stay unchanged.
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.PowerBlobs, 19);
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/UpgradeButton"));
            Assert.Contains(Popups + "SingleOption/Title: \"PURCHASE_FAILED_TITLE\"", GameHost.Screen());
            Assert.True(GameHost.Tap(Popups + "SingleOption/ConfirmButton"));
            Assert.Equal(0, jump.level);
            Assert.Equal(19, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.PowerBlobs));

            // 19 + 6 = 25 gel. The upgrade costs 20, so 5 is left and the level goes from 0 to 1.
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.PowerBlobs, 6);
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/UpgradeButton"));
            Assert.True(GameHost.Tap(Popups + "Default/ConfirmButton"));
            Assert.Equal(1, jump.level);
            Assert.Equal(5, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.PowerBlobs));
            // Once level 1 is reached, the requirement text shows the player level needed for the
            // next upgrade.
            Assert.Contains(Main + "Upgrades/Abilities/SelectedAbilityUpgradeLevelRequirementText: \"3\"", GameHost.Screen());
            var items = SaveGameInventory.Instance.itemsList;
            // Exactly one upgrade item must be in the inventory, so the confirm tap must not add a
            // second copy.
            Assert.Equal(1, System.Linq.Enumerable.Count(System.Linq.Enumerable.Range(0, items.Count), i => items[i].ItemId == "ABILITY_JumpAttackUpgrade1"));
            NoExceptions();
            GameHost.Quit();

            Restart();
            Launch();
            Assert.Equal(1, MetaAbilitiesStats.sortedStats[Warrior.Ability.EAbilityType.JumpAttack].level);
            // The controller's meta level comes from the saved stats at start, and it matches the
            // level bought before the restart.
            Assert.Equal(1, Field(PlayerController.localInstance, "ability1MetaLevel"));
        }

        [Fact]
        public void TryingALockedAbilityStartsAMatchWithItAfterTheVideo()
        {
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/ChangeButton"));
            // The suffix picks a numbered match among the ability list entries; that entry is
            // locked, so only the trial button is offered.
            Assert.True(GameHost.Tap(Abilities + "#3"));
            Assert.False(Shown(Main + "AbilitySelect/Info/EquipButton"));
            Assert.True(GameHost.Tap(Main + "AbilitySelect/Info/TrialButton"));
            GameHost.Wait(1);
            Assert.True(Shown("UIContainer/Canvas_HUD/GameTimer/TimerText"));
            // A trial goes straight into a match: the HUD timer is up and the main canvas is
            // inactive.
            Assert.False(EngineHost.FindPath("UIContainer/Canvas_Main").activeSelf);
            Assert.Equal(Warrior.Ability.EAbilityType.Hook, Field(PlayerController.localInstance, "ability1"));
            // The trial puts Hook into the live controller only, and the saved slot 1 choice is
            // still JumpAttack.
            Assert.Equal((int)MetaAbilityType.JumpAttack, PlayfabPrefs.GetInt("abilityChoice1"));
            NoExceptions();
        }

        [Fact]
        public void ARuneFromAChestIsListedAtOnceEquippedUnequippedAndSoldForItsPriceOnce()
        {
            const string Chest = Main + "Chest/ChestScreen/";
            LaunchAndSkipTutorial();
            // The chests are added and then saved by the quit-and-restart, so the chest screen
            // opens with them at launch.
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.RareChests, 100);
            GameHost.Quit();

            Restart();
            Launch();
            Assert.True(GameHost.Tap(Main + "Nav/ChestButton"));
            // Rare chests are opened until both rare runes are owned and more rune cards have shown than runes are owned: a rune rolled
            // again, whose card shows it turned to gems.
            string open = Chest + "PreOpenButtons/OpenButton";
            // Example: once two runes are owned and two rune cards have been seen, 2 <= 2 keeps
            // the loop going. A third rune card that rolled an owned rune raises the count to 3
            // while the owned count stays 2, which ends the loop.
            int runeCards = 0;
            while (runeCards <= RuneManager.ownedRunes.Count || RuneManager.ownedRunes.Count < 2)
            {
                Assert.True(GameHost.Tap(open));
                GameHost.Wait(5);
                if (ShopTests.Cards().Exists(label => label.StartsWith("RUNE_"))) runeCards++;
                // After the first chest, the next chest is opened with the post-open button,
                // because the pre-open button is no longer on screen.
                open = Chest + "PostOpen/PostOpenButtons/NextChestButton";
            }
            NoExceptions();
            var rune = RuneManager.ownedRunes[1];
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Runes/RuneButton0"));
            // The second list item is expected to be the rune at index 1 of the owned list, whose
            // instance id is checked below.
            Assert.True(GameHost.Tap(Main + "RuneSelect/Scroll/Content/RuneListItem(Clone)#2"));
            Assert.True(GameHost.Tap(Main + "RuneSelect/EquipRuneButton"));
            // The equipped slot key is the base key with the slot index appended, so slot 0 here.
            // The saved value is the rune's instance id, not its item id.
            Assert.Equal(rune.instanceId, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.equippedRune + 0));
            Assert.True(GameHost.Tap(Main + "RuneSelect/CloseButton"));
            Assert.Contains(Main + "Upgrades/Runes/MagnetStrengthPercentText: \"+5%\"", GameHost.Screen());
            GameHost.Quit();

            Restart();
            Launch();
            // The equipped rune survives the restart, which proves the rune manager loads it from
            // prefs at start.
            Assert.Equal(rune.instanceId, RuneManager.equippedRunes[0]);
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            Assert.True(GameHost.Tap(Main + "Upgrades/Runes/RuneButton0"));
            Assert.True(GameHost.Tap(Main + "RuneSelect/UnequipRuneButton"));
            // Unequipping writes an empty string both to the pref and to the in-memory slot.
            Assert.Equal("", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.equippedRune + 0));
            Assert.Equal("", RuneManager.equippedRunes[0]);

            int gems = SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems);
            Assert.True(GameHost.Tap(Main + "RuneSelect/SellRuneButton"));
            Assert.True(GameHost.Tap(Popups + "Default/ConfirmButton"));
            // Selling the rune pays 50 gems once, and it removes both the inventory item and the
            // owned entry for that instance.
            Assert.Equal(gems + 50, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems));
            Assert.Null(SaveGameInventory.Instance.GetItem(rune.rune.itemId));
            Assert.DoesNotContain(RuneManager.ownedRunes, owned => owned.instanceId == rune.instanceId);
            NoExceptions();
        }

        [Fact]
        public void ProfileSeasonPodiumAndLeaderboardShowTheLocalData()
        {
            Yodo1U3dUtils.OnlineConfig["ShowDebug"] = "true";
            LaunchAndSkipTutorial();
            // The debug panel's rank and level steps: 1000 to 1100 (silver) to 1300 (gold), level 1 to 4.
            OpenDebugPanel();
            // Two rank steps and three level steps, applied through the same buttons a tester
            // would use.
            for (int i = 0; i < 2; i++) Assert.True(GameHost.Tap(Debug + "AddEloButton"));
            for (int i = 0; i < 3; i++) Assert.True(GameHost.Tap(Debug + "AddLevelButton"));
            // Nothing in this version counts kills of earlier games, ranked games or seasons: they stand for the server's.
            PlayerProfile.SetStat(PlayerProfileStats.TotalKills, 12);
            PlayerProfile.SetStat(PlayerProfileStats.GamesRankedCompleted, 5);
            PlayerProfile.SetStat(PlayerProfileStats.SeasonEndToShow, 1);
            PlayerProfile.SetStat(PlayerProfileStats.PreResetGamesRankedCompleted, 5);
            PlayerProfile.SetStat(PlayerProfileStats.PreResetRankedElo, 1100);
            // Only the silver podium is owned, yet the menu must show the gold podium, the one for
            // the current rank.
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
            // The season screen uses the pre-reset rating of 1100, so it shows silver while the
            // profile shows gold.
            Assert.Contains(Main + "SeasonEnd/RankParent/SeasonEndLevelIcon(Clone)/RankName: \"PROFILE_GRADE_SILVER\"", screen);
            Assert.Contains(Main + "SeasonEnd/RewardNameText: \"PODIUM_Silver_DISPLAYNAME\"", screen);
            // Opening the season screen clears the flag, so it is shown only once.
            Assert.Equal(0, PlayerProfile.GetStatInt(PlayerProfileStats.SeasonEndToShow));
            Assert.True(GameHost.Tap(Main + "SeasonEnd/OkButton"));

            Assert.True(GameHost.Tap(Main + "PlayerProfile/LeaderboardButton"));
            // The leaderboard shows its unavailable text and no waiting spinner, so it does not
            // wait on a server.
            Assert.Contains(Main + "Leaderboard/NotYetAvailable: \"Not yet available\"", GameHost.Screen());
            Assert.False(Shown(Main + "Leaderboard/Waiting"));
            NoExceptions();
        }

        [Fact]
        public void SettingsAreKeptAndAppliedAtTheNextStart()
        {
            const string Settings = Main + "Settings/";
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            // Each setting is tapped once from its default to switch it. The button name is passed
            // as the assert message to show which tap failed.
            foreach (var button in new[] { "EffectsButton", "SoundButton", "MusicButton", "HapticsButton", "ChineseButton", "PrivacyButton" })
                Assert.True(GameHost.Tap(Settings + button), button);
            Assert.Equal("Chinese", I2.Loc.LocalizationManager.CurrentLanguage);
            Assert.Equal("https://static.publisher-api.example/privacypolicy/en/privacypolicy.html", EngineHost.LastOpenedUrl);
            Assert.False((bool)Field(CameraShake.instance, "hapticFeedbackEnabled"));
            GameHost.Quit();

            Restart();
            Launch();
            var mixer = (UnityEngine.Audio.AudioMixer)Field(MusicManager.instance, "audioMixer");
            // A mixer level of -90 dB or lower counts as muted. Both exposed parameters must have
            // been restored from the saved settings at start.
            Assert.True(mixer.GetFloat("Music", out float music) && music <= -90f);
            Assert.True(mixer.GetFloat("Sfx", out float sfx) && sfx <= -90f);
            Assert.Equal(0f, AudioController.GetGlobalVolume());
            Vibration.Requests.Clear();
            // The request list is cleared first, so only requests made by this shake are counted,
            // and with haptics off there must be none.
            CameraShake.instance.StartCameraShake("Bomb");
            Assert.Empty(Vibration.Requests);
            // A default of 1 is passed, so a missing key would fail the test and only a saved 0
            // passes.
            Assert.Equal(0, PlayfabPrefs.GetInt(StaticStrings.PlayerPrefsKeys.FxEnabled, 1));
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            Assert.Contains(Settings + "EffectsButton/Off: \"Off\"", GameHost.Screen());
            Assert.Contains(Settings + "HapticsButton/Off: \"Off\"", GameHost.Screen());
            Assert.True(GameHost.Tap(Settings + "EnglishButton"));
            Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
            NoExceptions();
        }

        [Fact]
        public void TenMusicTapsOpenTheDebugPanelWhenSwitchedOnAndItsCommandsAct()
        {
            Yodo1U3dUtils.OnlineConfig["ShowDebug"] = "true";
            // The remote value lowers the 5v5 unlock level to 1, so the mode can be chosen on a
            // fresh profile.
            Yodo1U3dUtils.OnlineConfig["TEAM5V5ModelUnlockLevel"] = "1";
            LaunchAndSkipTutorial();
            OpenDebugPanel();
            Assert.True(Shown(Debug + "AddGemsButton"));

            int level = PlayerProfile.GetStatInt(PlayerProfileStats.Level);
            Assert.True(GameHost.Tap(Debug + "AddGemsButton"));
            Assert.True(GameHost.Tap(Debug + "AddLevelButton"));
            // The balance starts at zero on a fresh profile, so the one tap gives exactly 1000,
            // shown padded to five digits on the currency bar.
            Assert.Equal(1000, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems));
            Assert.Contains(Main + "CurrencyBar/Currency/Gems: \"01000\"", GameHost.Screen());
            Assert.Equal(level + 1, PlayerProfile.GetStatInt(PlayerProfileStats.Level));
            Assert.True(GameHost.Key("S"));
            // Pressing S writes exactly one screenshot into the persistent data folder.
            Assert.Single(System.IO.Directory.GetFiles(persistentPath, "Screenshot_*.png"));

            // Play offline starts a round of the chosen mode (5v5, with its pregame) under the menu; skip-pregame ends the pregame.
            Assert.True(GameHost.Tap(Main + "Settings/CloseButton"));
            Assert.True(GameHost.Tap(Main + "MainMenu/MoreModeButton"));
            Assert.True(GameHost.Tap(Main + "MoreModes/ModeList/Team5v5/SelectButton"));
            GameHost.Wait(1);
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            Assert.True(GameHost.Tap(Debug + "PlayOfflineButton"));
            GameHost.Wait(2);
            int roundTime = DefaultVariables.Instance.GetInt("GameTime5v5");
            // During the pregame the displayed time is more than the round length, and only one
            // controller exists.
            Assert.True(PhotonGameController.instance.GetDisplayTime() > roundTime);
            Assert.Single(Controller.instances);
            Assert.True(GameHost.Tap(Debug + "SkipPregameButton"));
            // Skipping the pregame starts the round clock at once, so at most one second has gone.
            // Further controllers have now been spawned.
            Assert.InRange(PhotonGameController.instance.GetDisplayTime(), roundTime - 1, roundTime);
            Assert.True(Controller.instances.Count > 1);
            NoExceptions();
        }

        [Fact]
        public void TheRoundsEndAndTheMenuShowTheSameRank()
        {
            Yodo1U3dUtils.OnlineConfig["ShowDebug"] = "true";
            LaunchToMenu();
            OpenDebugPanel();
            // The round's end announces the next rank, and the menu shows the same rank.
            Assert.True(GameHost.Tap(Debug + "AddEloButton"));
            Assert.True(GameHost.Tap(Main + "Settings/CloseButton"));
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            // Polls every half second for up to 20 seconds until the end-of-round continue button
            // appears.
            for (float t = 0; t < 20 && !Shown(Hud + "GameEndedPopup/StartPanel/ContinueButton"); t += 0.5f) GameHost.Wait(0.5f);
            Assert.Contains(Hud + "GameEndedPopup/StartPanel/GameEndLevel/Text: \"RANK_UP\"", GameHost.Screen());
            GameHost.Quit();
            Restart();
            Launch();
            Assert.Contains(Main + "MainMenu/Profile/LevelIcon/LevelIcon(Clone)/RankName: \"PROFILE_GRADE_SILVER\"", GameHost.Screen());
            NoExceptions();
        }

        [Fact]
        public void WithTheRemoteSwitchOffTheDebugPanelStaysHidden()
        {
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            // Ten music taps are the trigger that the debug panel helper uses, but without the
            // remote ShowDebug value the panel stays hidden.
            for (int i = 0; i < 10; i++) Assert.True(GameHost.Tap(Main + "Settings/MusicButton"));
            Assert.False(Shown(Main + "Settings/DebugPanel"));
            NoExceptions();
        }
    }
}
