using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameMode = GameModeManager.GameMode;

namespace Game.Tests
{
    // J3, J37-J41: the game's own SDK classes driven against the SDK stand-ins.
    public class SdkTests : GameTest
    {
        static T Add<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        static PanelManager Panels(params (PanelID Id, bool Shown)[] panels)
        {
            using (EngineHost.Building())
            {
                var manager = Add<PanelManager>("Canvas");
                foreach (var (id, shown) in panels)
                {
                    var panel = Add<Panel>(id.ToString(), manager.transform);
                    panel.id = id;
                    panel.gameObject.SetActive(shown);
                }
                return manager;
            }
        }

        static MenuManager Menu(PanelManager panels)
        {
            using (EngineHost.Building())
            {
                var menu = Add<MenuManager>("MenuManager");
                menu.enabled = false;
                var popups = panels.transform.Find(PanelID.Popups.ToString());
                if (popups != null) menu.popupController = popups.gameObject.AddComponent<PopupWindowUI>();
                return menu;
            }
        }

        static int Saved(CurrencyTypes currency)
        {
            Restart();
            RunPlayfab("LoadSaveGame");
            return SaveGameInventory.Instance.GetCurrencyCount(currency);
        }

        [Fact]
        public void J3_OnlineConfigSetsRoomSizeAndMatchLengthElseDefaults()
        {
            Add<Yodo1SdkManager>("Yodo1SdkManager");
            Yodo1U3dUtils.OnlineConfig["MaxPlayersperRoomConfig"] = "6";
            Yodo1U3dUtils.OnlineConfig["GameTotalTime"] = "90";
            var network = Add<PhotonNetworkManager>("PhotonNetworkManager");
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
            game.SetGameDuration(GameMode.FREE_FOR_ALL);
            Assert.Equal(90, game.GetGameDurationPass());
            game.SetGameDuration(GameMode.INFINITI);
            Assert.Equal(120, game.GetGameDurationPass());
        }

        [Fact]
        public void J3_UnreadableOnlineValueFallsBackToDefault()
        {
            Add<Yodo1SdkManager>("Yodo1SdkManager");
            Yodo1U3dUtils.OnlineConfig["GameTotalTime"] = "long";
            var game = Add<PhotonGameController>("PhotonGameController");

            game.SetGameDuration(GameMode.FREE_FOR_ALL);
            Assert.Equal(150, game.GetGameDurationPass());
        }

        [Fact]
        public void J3_AbTestGroupBPlaysTheTestMatchLength()
        {
            Add<Yodo1SdkManager>("Yodo1SdkManager");
            Add<TTSDK>("TTSDK");
            var game = Add<PhotonGameController>("PhotonGameController");
            Yodo1U3dUtils.OnlineConfig["GameTotalTime"] = "90";

            TTAnalytics.AbTestConfigs["battle-duration-key"] = "a";
            TTAnalytics.GetAbTestConfigs();
            game.SetGameDuration(GameMode.FREE_FOR_ALL);
            Assert.Equal(90, game.GetGameDurationPass());

            TTAnalytics.AbTestConfigs["battle-duration-key"] = "b";
            TTAnalytics.GetAbTestConfigs();
            game.SetGameDuration(GameMode.FREE_FOR_ALL);
            Assert.Equal(120, game.GetGameDurationPass());
            Yodo1U3dUtils.OnlineConfig["GameTotalTimeConfigABTest"] = "100";
            game.SetGameDuration(GameMode.FREE_FOR_ALL);
            Assert.Equal(100, game.GetGameDurationPass());
        }

        [Fact]
        public void J37_PushPayloadOpensItsPageWhileTheMenuShows()
        {
            Add<Yodo1SdkManager>("Yodo1SdkManager");
            var panels = Panels((PanelID.MainMenu, true), (PanelID.TimeReward, false), (PanelID.MysteriousGiftPanel, false));
            Menu(panels);
            var tt = Add<TTSDK>("TTSDK");

            tt.HandlePushCallBackResult("{\"title\":\"Gift\",\"extra_str\":{\"push_timereward_page\":\"1\"}}");
            Assert.True(panels.IsScreenEnabled(PanelID.TimeReward));
            Assert.Equal(PanelID.EOR, TTSDK.jumpID);

            tt.HandlePushCallBackResult("{\"extra_str\":\"push_mysterious_page\"}");
            Assert.True(panels.IsScreenEnabled(PanelID.MysteriousGiftPanel));
        }

        [Fact]
        public void J37_PushPayloadWaitsWhileTheMenuIsHidden()
        {
            Add<Yodo1SdkManager>("Yodo1SdkManager");
            var panels = Panels((PanelID.MainMenu, false), (PanelID.DailyRward, false));
            Menu(panels);

            Add<TTSDK>("TTSDK").HandlePushCallBackResult("{\"extra_str\":{\"push_dr_\":\"1\"}}");
            Assert.False(panels.IsScreenEnabled(PanelID.DailyRward));
            Assert.Equal(PanelID.DailyRward, TTSDK.jumpID);
        }

        [Fact]
        public void J38_KTPlayRewardAddsCoinsAndGemsToTheSave()
        {
            RunPlayfab("LoadSaveGame");
            KTManager.CreateInstance();

            KTPlay.DispatchRewards(new KTPlayRewardsItem { typeId = "gems", value = 30 }, new KTPlayRewardsItem { typeId = "coins", value = 500 },
                new KTPlayRewardsItem { typeId = "unknown", value = 7 });
            Assert.Equal(500, Saved(CurrencyTypes.Coins));
            Assert.Equal(30, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems));
        }

        [Fact]
        public void J39_RewardedVideoRunsTheRewardAndAnalyticsAreRecorded()
        {
            var sdk = Add<Yodo1SdkManager>("Yodo1SdkManager");
            Yodo1AdvertState? result = null;

            sdk.ShowAdVideo(state => result = state);
            Assert.Equal(Yodo1AdvertState.SUCCESSFUL, result);
            Assert.Contains(Yodo1U3dAnalytics.Events, e => e.EventId == "VideoAdvert.All.Click");
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.ClickAllVideoAdvert));

            sdk.ToutiaoAnalyticsData("ad_show", "ad_position", "video_free_gems", "is_success", "yes");
            Assert.Contains(TTAnalytics.Events, e => e.EventId == "ad_show" && e.Params == "{\"ad_position\":\"video_free_gems\",\"is_success\":\"yes\"}");
        }

        [Fact]
        public void J40_UIPaddingPadsOnlyForANotchOrATallScreen()
        {
            Add<Camera>("Main Camera");
            var wide = Add<UIPadding>("Wide").GetComponent<RectTransform>();
            Assert.False(Valdedor.NotchAdapter.NotchAdapterSDK.IsNotchEnable());
            Assert.Equal(-50f, wide.offsetMin.x);

            Screen.SetResolution(1080, 2340, true);
            var tall = Add<UIPadding>("Tall").GetComponent<RectTransform>();
            Assert.Equal(125f, tall.offsetMin.x);
            Assert.Equal(-125f, tall.offsetMax.x);
        }

        [Fact]
        public void J41_ExitConfirmedInTheSdkDialogQuitsTheApplication()
        {
            var sdk = Add<Yodo1SdkManager>("Yodo1SdkManager");

            sdk.ShowExitGame();
            Assert.True(EngineHost.QuitRequested);
            EngineHost.Broadcast("OnApplicationQuit");
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
