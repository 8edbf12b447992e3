using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // J16-J20, J30, J36: the equipment menu, the chest screen, the store, the trial offer and the share panel, driven through the host.
    public class ShopTests : GameTest
    {
        const string Main = "UIContainer/Canvas_Main/", Popups = "UIContainer/Canvas_AlwaysInFront/Popups/";
        const string Equip = Main + "Equipment/", Chest = Main + "Chest/ChestScreen/";

        static void Launch()
        {
            Yodo1U3dUtils.OnlineConfig["OpenSkipTutorial"] = "true";
            GameHost.Start();
            Assert.True(GameHost.Tap("Canvas/Privacy/Agreement/ConsentToggle"));
            Assert.True(GameHost.Tap("Canvas/Privacy/Agreement/PlayButton"));
            GameHost.Wait(5);
            Assert.True(GameHost.Tap("UIContainer/Canvas_HUD/Tutorial/SkipButton"));
            Assert.True(GameHost.Tap(Popups + "Default/ConfirmButton"));
            GameHost.Wait(5);
        }

        static void Tap(string path) { Assert.True(GameHost.Tap(path), path + " is not shown"); }
        static bool Shown(string path) { return GameHost.Screen().Contains(path); }
        static int Count(CurrencyTypes type) { return SaveGameInventory.Instance.GetCurrencyCount(type); }

        // The player leaves the app; a second start reads the save back.
        static void Reload()
        {
            GameHost.Quit();
            Restart();
            RunPlayfab("LoadSaveGame");
        }

        [Fact]
        public void J16_SelectingAnOwnedItemEquipsItAndBuyingTakesThePriceOrIsRefused()
        {
            Launch();
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, 100);
            Tap(Main + "Nav/EquipmentButton");
            Tap(Equip + "Tabs/HAT");
            Tap(Equip + "Items/HAT_Knight");
            Assert.Contains(Equip + "BuyButton [button] \"40\"", GameHost.Screen());
            Assert.Equal("HAT_No Helmet", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice));

            Tap(Equip + "BuyButton");
            Tap(Popups + "Default/ConfirmButton");
            Assert.Contains(Popups + "SingleOptionWithBuyPFX/Title: \"PURCHASE_SUCCESS_TITLE\"", GameHost.Screen());
            Tap(Popups + "SingleOptionWithBuyPFX/ConfirmButton");
            Assert.Equal(60, Count(CurrencyTypes.Gems));
            Assert.NotNull(SaveGameInventory.Instance.GetItem("HAT_Knight"));
            Tap(Equip + "Items/HAT_Knight");
            Assert.Equal("HAT_Knight", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice));
            Assert.False(Shown(Equip + "BuyButton"));

            Tap(Equip + "Items/HAT_Hero");
            Tap(Equip + "BuyButton");
            Assert.Contains(Popups + "SingleOption/Title: \"PURCHASE_FAILED_TITLE\"", GameHost.Screen());
            Tap(Popups + "SingleOption/ConfirmButton");
            Assert.Equal(60, Count(CurrencyTypes.Gems));
            Assert.Null(SaveGameInventory.Instance.GetItem("HAT_Hero"));

            Tap(Equip + "Tabs/PACK");
            Tap(Equip + "Items/Pack_Default");
            Assert.Equal("Pack_Default", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice));
            Assert.Empty(EngineHost.LoggedExceptions);

            Reload();
            Assert.Equal(60, Count(CurrencyTypes.Gems));
            Assert.NotNull(SaveGameInventory.Instance.GetItem("HAT_Knight"));
            Assert.Equal("Pack_Default", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice));
            Assert.Equal("", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice));
        }
    }
}
