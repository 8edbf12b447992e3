/*
 * Exercises the game's SDK-facing components in two ways. Some tests build bare GameObjects with
 * Add, write private fields through Set, call one component and read back its result. Others
 * launch to the menu and drive taps, pushes and waits through GameHost. Online config values and
 * A/B answers go into static dictionaries before the component or launch that reads them. Saved
 * restarts and reloads, so a count it returns comes from the save file.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameMode = GameModeManager.GameMode;

namespace Game.Tests
{
    // The game's own SDK classes driven against the SDK stand-ins.
    public class SdkTests : GameTest
    {
        /// <summary>
        /// Every object gets a RectTransform so UI components can sit on it. The parent is
        /// optional, and the added component is returned so the test can call into it.
        /// </summary>
        static T Add<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Reflection writes the instance field whatever its access level. On a wrong name GetField
        /// returns null, and the SetValue call then throws, which fails the test.
        /// </summary>
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// Leaves the game restarted and reloaded. Reads made after it, like the gem count in the
        /// KTPlay test, see the loaded state.
        /// </summary>
        static int Saved(CurrencyTypes currency)
        {
            Restart();
            RunPlayfab("LoadSaveGame");
            return SaveGameInventory.Instance.GetCurrencyCount(currency);
        }

        [Fact]
        public void OnlineConfigSetsRoomSizeAndMatchLengthElseDefaults()
        {
            Add<Yodo1SdkManager>("Yodo1SdkManager");
            // Both values are written after Yodo1SdkManager exists and before the network and game
            // controllers are created.
            Yodo1U3dUtils.OnlineConfig["MaxPlayersperRoomConfig"] = "6";
            Yodo1U3dUtils.OnlineConfig["GameTotalTime"] = "90";
            var network = Add<PhotonNetworkManager>("PhotonNetworkManager");
            // Both modes get a max of 1, which makes the results traceable: FREE_FOR_ALL returns
            // the online 6, while INFINITI returns 10, which comes from neither the config nor
            // this array.
            Set(network, "playersPerMode", new[]
            {
                new PhotonNetworkManager.PlayersPerMode { mode = GameMode.FREE_FOR_ALL, minPlayersPerRoom = 1, maxPlayersPerRoom = 1 },
                new PhotonNetworkManager.PlayersPerMode { mode = GameMode.INFINITI, minPlayersPerRoom = 1, maxPlayersPerRoom = 1 },
            });
            var game = Add<PhotonGameController>("PhotonGameController");

            network.lastMode = GameMode.FREE_FOR_ALL;
            Assert.Equal(6, network.MaxPlayer());
            network.lastMode = GameMode.INFINITI;
            Assert.Equal(10, network.MaxPlayer());
            // Duration splits the same way: 90 from GameTotalTime for FREE_FOR_ALL, and 120 for
            // INFINITI whatever the config says.
            game.SetGameDuration(GameMode.FREE_FOR_ALL);
            Assert.Equal(90, game.GetGameDurationPass());
            game.SetGameDuration(GameMode.INFINITI);
            Assert.Equal(120, game.GetGameDurationPass());
        }

        [Fact]
        public void UnreadableOnlineValueFallsBackToDefault()
        {
            Add<Yodo1SdkManager>("Yodo1SdkManager");
            Yodo1U3dUtils.OnlineConfig["GameTotalTime"] = "long";
            var game = Add<PhotonGameController>("PhotonGameController");

            // With GameTotalTime set to text that is not a number, FREE_FOR_ALL gets 150 rather
            // than any parsed value.
            game.SetGameDuration(GameMode.FREE_FOR_ALL);
            Assert.Equal(150, game.GetGameDurationPass());
        }

        // The TT A/B answer of the game's start puts group b on the test round length (the online GameTotalTimeConfigABTest).
        [Fact]
        public void AbTestGroupBPlaysTheTestMatchLength()
        {
            TTAnalytics.AbTestConfigs["battle-duration-key"] = "b";
            Yodo1U3dUtils.OnlineConfig["GameTotalTimeConfigABTest"] = "30";
            LaunchToMenu();
            // Launch sets this flag from the TT answer. After a 2-second wait the timer text
            // starting "00:2" fits a 30-second round counting down, for example 00:28.
            Assert.True(TTSDK.isGameTotalTime_ABTest);
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            GameHost.Wait(2);
            Assert.Contains(Hud + "GameTimer/TimerText: \"00:2", GameHost.Screen());
        }

        // A push opens its page when the menu shows: at once at the menu, or when the menu comes after the splash.
        [Fact]
        public void APushOpensItsPageWhenTheMenuShows()
        {
            LaunchToMenu();
            // Here extra_str is an object holding a page key set to "1". Once the page is open,
            // jumpID is back at EOR, which the asserts treat as no jump pending.
            Assert.True(GameHost.Push("{\"title\":\"Gift\",\"extra_str\":{\"push_timereward_page\":\"1\"}}"));
            Assert.True(Shown(Main + "TimeReward/CollectButton"));
            Assert.Equal(PanelID.EOR, TTSDK.jumpID);
            // In a match the page waits for the menu's return.
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            GameHost.Wait(2);
            // During a match the push only records jumpID, and the panel opens later.
            Assert.True(GameHost.Push("{\"extra_str\":{\"push_mysterious_page\":\"1\"}}"));
            Assert.Equal(PanelID.MysteriousGiftPanel, TTSDK.jumpID);
            // Polls every half second, for up to 30 seconds for the end-of-match Continue button
            // and then up to 15 for Exit. A tap that fails only means that panel is not up yet.
            for (float t = 0; t < 30 && !GameHost.Tap(Hud + "GameEndedPopup/StartPanel/ContinueButton"); t += 0.5f) GameHost.Wait(0.5f);
            for (float t = 0; t < 15 && !GameHost.Tap(Hud + "GameEndedPopup/SecondPanel/ExitButton"); t += 0.5f) GameHost.Wait(0.5f);
            GameHost.Wait(3);
            Assert.True(Shown(Main + "MysteriousGift/OpenButton"));
            Assert.Equal(PanelID.EOR, TTSDK.jumpID);
            GameHost.Quit();

            // Second run: the push arrives right after consent, before the splash gives way to the
            // menu, and this time extra_str is a plain string. The jump is held through the
            // 5-second wait until the menu shows.
            Restart();
            GameHost.Start();
            Assert.True(GameHost.Tap(Consent));
            Assert.True(GameHost.Tap(Agree));
            Assert.True(GameHost.Push("{\"extra_str\":\"push_mysterious_page\"}"));
            Assert.Equal(PanelID.MysteriousGiftPanel, TTSDK.jumpID);
            GameHost.Wait(5);
            Assert.True(Shown(Main + "MysteriousGift/OpenButton"));
            Assert.Equal(PanelID.EOR, TTSDK.jumpID);
            NoExceptions();
        }

        // The community button shows behind its remote switch and opens the KTPlay overlay; KTPlay's rewards reach the save.
        [Fact]
        public void KTPlayOpensBehindItsSwitchAndItsRewardsAddCoinsAndGems()
        {
            // The switch is set before launch, and the KTPlayButton tap must land with it on.
            Yodo1U3dUtils.OnlineConfig["KTPlaySwitch"] = "true";
            LaunchToMenu();
            Assert.True(GameHost.Tap(Main + "OptionButtons/KTPlayButton"));
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            Assert.True(GameHost.Tap(Main + "Settings/FacebookButton"));

            // Three rewards: gems 30 and coins 500 add to their currencies, and the unknown typeId
            // must be passed over without logging an exception.
            KTPlay.DispatchRewards(new KTPlayRewardsItem { typeId = "gems", value = 30 }, new KTPlayRewardsItem { typeId = "coins", value = 500 },
                new KTPlayRewardsItem { typeId = "unknown", value = 7 });
            NoExceptions();
            GameHost.Quit();
            // Saved restarts and reloads, so the 500 coins, and then the 30 gems, are read back
            // from disk.
            Assert.Equal(500, Saved(CurrencyTypes.Coins));
            Assert.Equal(30, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems));
        }

        [Fact]
        public void RewardedVideoRunsTheRewardAndAnalyticsAreRecorded()
        {
            var sdk = Add<Yodo1SdkManager>("Yodo1SdkManager");
            Yodo1AdvertState? result = null;

            // The callback has run before ShowAdVideo returns, since result is read right after
            // with no wait.
            sdk.ShowAdVideo(state => result = state);
            Assert.Equal(Yodo1AdvertState.SUCCESSFUL, result);
            Assert.Contains(Yodo1U3dAnalytics.Events, e => e.EventId == "VideoAdvert.All.Click");
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.ClickAllVideoAdvert));

            sdk.ToutiaoAnalyticsData("ad_show", "ad_position", "video_free_gems", "is_success", "yes");
            // The key and value arguments after the event name are paired in order into a JSON
            // object string, which is compared as exact text.
            Assert.Contains(TTAnalytics.Events, e => e.EventId == "ad_show" && e.Params == "{\"ad_position\":\"video_free_gems\",\"is_success\":\"yes\"}");
        }

        // A tall screen (the host's UNITY_SCREEN_SIZE) pads the menu's screens in from its edges.
        [Fact]
        public void ATallScreenPadsTheMenuScreens()
        {
            // Set before launch as the host's reported size. The notch SDK still reports no notch,
            // so the padding does not come from a notch.
            System.Environment.SetEnvironmentVariable("UNITY_SCREEN_SIZE", "1080x2340");
            LaunchToMenu();
            Assert.False(Valdedor.NotchAdapter.NotchAdapterSDK.IsNotchEnable());
            foreach (var screen in new[] { "MainMenu", "Chest", "Upgrades", "Equipment" })
            {
                var padded = (RectTransform)EngineHost.FindPath(Main + screen).transform;
                // An offsetMin.x of 125 and an offsetMax.x of -125 put each screen's left and
                // right edges 125 units inside its parent.
                Assert.Equal(125f, padded.offsetMin.x);
                Assert.Equal(-125f, padded.offsetMax.x);
            }
        }

        [Fact]
        public void ExitConfirmedInTheSdkDialogQuitsTheApplication()
        {
            var sdk = Add<Yodo1SdkManager>("Yodo1SdkManager");

            // The exit dialog is answered at once, so QuitRequested is already true on return.
            // Broadcasting OnApplicationQuit then checks that the quit handlers log no exception.
            sdk.ShowExitGame();
            Assert.True(EngineHost.QuitRequested);
            EngineHost.Broadcast("OnApplicationQuit");
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
