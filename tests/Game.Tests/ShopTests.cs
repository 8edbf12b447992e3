/*
 * Plays the shop flows end to end through the host: a launch past the tutorial, taps on named UI
 * paths, reads of the host's screen text, and checks of currencies, owned items, prefs and profile
 * stats. Setup often grants gems or chests straight through SaveGameInventory before a price is
 * tested. Most tests end with Reload and then repeat their key counts, so each purchase or reward
 * must have reached the save. Cards pulls the reward labels out of the screen text for both the
 * chest screen and the free chest screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The equipment menu, the chest screen, the store, the trial offer and the share panel, driven through the host.
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Both paths end in a slash so a child name can be appended.
        /// </summary>
        const string Equip = Main + "Equipment/", Chest = Main + "Chest/ChestScreen/";

        /// <summary>
        /// The failure message names the path that could not be tapped.
        /// </summary>
        static void Tap(string path) { Assert.True(GameHost.Tap(path), path + " is not shown"); }
        static int Count(CurrencyTypes type) { return SaveGameInventory.Instance.GetCurrencyCount(type); }

        // The player leaves the app; a second start reads the save back.
        static void Reload()
        {
            // Quit runs before Restart, so anything the game writes on quitting is in the file the
            // load reads.
            GameHost.Quit();
            Restart();
            RunPlayfab("LoadSaveGame");
        }

        [Fact]
        public void SelectingAnOwnedItemEquipsItAndBuyingTakesThePriceOrIsRefused()
        {
            LaunchAndSkipTutorial();
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, 100);
            Tap(Main + "Nav/EquipmentButton");
            Tap(Equip + "Tabs/HAT");
            Tap(Equip + "Items/HAT_Knight");
            // The screen text lists a button as its path, then [button], then its label in quotes.
            // Selecting an unowned hat shows its price of 40 and leaves hatChoice unchanged.
            Assert.Contains(Equip + "BuyButton [button] \"40\"", GameHost.Screen());
            Assert.Equal("HAT_No Helmet", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice));

            Tap(Equip + "BuyButton");
            Tap(Popups + "Default/ConfirmButton");
            Assert.Contains(Popups + "SingleOptionWithBuyPFX/Title: \"PURCHASE_SUCCESS_TITLE\"", GameHost.Screen());
            Tap(Popups + "SingleOptionWithBuyPFX/ConfirmButton");
            // 100 - 40 = 60 gems. The bought hat is owned and worn at once, and the buy button is
            // gone.
            Assert.Equal(60, Count(CurrencyTypes.Gems));
            Assert.NotNull(SaveGameInventory.Instance.GetItem("HAT_Knight"));
            Assert.Equal("HAT_Knight", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice));
            Assert.False(Shown(Equip + "BuyButton"));

            Tap(Equip + "Items/HAT_Hero");
            // With 60 gems left this buy fails at once with no confirm step, and nothing is taken
            // or granted.
            Tap(Equip + "BuyButton");
            Assert.Contains(Popups + "SingleOption/Title: \"PURCHASE_FAILED_TITLE\"", GameHost.Screen());
            Tap(Popups + "SingleOption/ConfirmButton");
            Assert.Equal(60, Count(CurrencyTypes.Gems));
            Assert.Null(SaveGameInventory.Instance.GetItem("HAT_Hero"));

            Tap(Equip + "Tabs/PACK");
            Tap(Equip + "Items/Pack_Default");
            Assert.Equal("Pack_Default", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice));

            // An item with a skill effect offers its try: a level's tab, then a video and the SKILLTRYPLAY match with it.
            Tap(Equip + "Tabs/WEAPON");
            Tap(Equip + "Items/WEAPON_Flame");
            Tap(Equip + "FxContent/Tabs/Level2");
            Tap(Equip + "FxContent/TryButton");
            // After one second the match is in SKILLTRYPLAY mode and the HUD offers its try-play
            // button.
            GameHost.Wait(1);
            Assert.Equal(GameModeManager.GameMode.SKILLTRYPLAY, GameModeManager.instance.gameMode);
            Assert.Contains(Hud + "SkillTryPlayButton [button]", GameHost.Screen());
            Assert.Empty(EngineHost.LoggedExceptions);

            Reload();
            Assert.Equal(60, Count(CurrencyTypes.Gems));
            Assert.NotNull(SaveGameInventory.Instance.GetItem("HAT_Knight"));
            Assert.Equal("Pack_Default", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice));
            // After reload the pack choice and the owned hat remain, but hatChoice reads empty.
            Assert.Equal("", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice));
        }

        // The reward shown on each card the chest screen has dealt (their 3D texts, as the screen lists them): its amount, or the item's display name.
        internal static List<string> Cards(string screen = Chest)
        {
            // Regex.Escape keeps the path's parentheses and dots literal, and a card clone may
            // carry a #n suffix. Group 3 is each label's text in screen order, so a currency card
            // yields its name and then its amount, for example GEMS then 488.
            var card = Regex.Escape(screen.TrimEnd('/') + "/RewardCardParentContainer/RewardCard(Clone)");
            return Regex.Matches(GameHost.Screen(), card + @"(#\d+)?/Item(Name|Amount)Label: ""(.*)""").Select(m => m.Groups[3].Value).ToList();
        }

        [Fact]
        public void OpeningAChestRunsTheScreenSpendsTheChestAndAddsTheShownReward()
        {
            LaunchAndSkipTutorial();
            Tap(Main + "Nav/ChestButton");
            Assert.Contains(Chest + "NoChests: \"No chests\"", GameHost.Screen());
            // With no chests, Open starts nothing: five seconds later there is still no OK button.
            Tap(Chest + "PreOpenButtons/OpenButton");
            GameHost.Wait(5);
            Assert.False(Shown(Chest + "PostOpen/PostOpenButtons/OkayButton"));

            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.LegendaryChests, 1);
            // A chest added from code shows in ChestCount within half a second.
            GameHost.Wait(0.5f);
            Assert.Contains(Chest + "ChestCount: \"1\"", GameHost.Screen());
            Tap(Chest + "PreOpenButtons/OpenButton");
            // The open button hides and the chest is spent at the tap, before the five-second
            // wait.
            Assert.False(Shown(Chest + "PreOpenButtons/OpenButton"));
            Assert.Equal(0, Count(CurrencyTypes.LegendaryChests));
            GameHost.Wait(5);
            Assert.Contains(Chest + "PostOpen/PostOpenButtons/OkayButton [button] \"OK\"", GameHost.Screen());
            var shown = Cards();
            var coins = Count(CurrencyTypes.Coins);
            var gems = Count(CurrencyTypes.Gems);
            // The first card picks the check. For a currency, the shown amount must equal the
            // whole balance, so none of it can be held before the open. For an item, the label
            // minus _DISPLAYNAME is the item ID that must now be owned.
            if (shown[0] == "COINS") Assert.Equal(shown[1], coins.ToString());
            else if (shown[0] == "GEMS") Assert.Equal(shown[1], gems.ToString());
            else if (shown[0] == "POWERGEL") Assert.Equal(shown[1], Count(CurrencyTypes.PowerBlobs).ToString());
            else Assert.NotNull(SaveGameInventory.Instance.GetItem(shown[0].Replace("_DISPLAYNAME", "")));
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.LegendaryChestOpen));

            Tap(Chest + "PostOpen/PostOpenButtons/OkayButton");
            Assert.Contains(Chest + "NoChests: \"No chests\"", GameHost.Screen());
            Assert.False(Shown(Chest + "PostOpen/PostOpenButtons/OkayButton"));
            Tap(Chest + "BackButton");
            GameHost.Wait(1);
            Assert.True(Shown(Main + "MainMenu/PlayButton"));
            Assert.False(Shown(Chest));
            Assert.Empty(EngineHost.LoggedExceptions);
            // The item count is taken before Reload so it can be compared after it.
            var items = SaveGameInventory.Instance.itemsList.Count;
            Reload();
            Assert.Equal(0, Count(CurrencyTypes.LegendaryChests));
            Assert.Equal(coins, Count(CurrencyTypes.Coins));
            Assert.Equal(gems, Count(CurrencyTypes.Gems));
            Assert.Equal(items, SaveGameInventory.Instance.itemsList.Count);
        }

        [Fact]
        public void BuyingAChestTakesItsPriceAndTooFewGemsRefuseIt()
        {
            LaunchAndSkipTutorial();
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, 600);
            Tap(Main + "Nav/ChestButton");
            Assert.Contains(Chest + "PreOpenButtons/BuyChestButton [button] \"500\"", GameHost.Screen());
            Tap(Chest + "PreOpenButtons/BuyChestButton");
            Tap(Popups + "Default/ConfirmButton");
            // 600 - 500 = 100 gems, and one legendary chest, which the screen's count shows too.
            Assert.Equal(100, Count(CurrencyTypes.Gems));
            Assert.Equal(1, Count(CurrencyTypes.LegendaryChests));
            Assert.Contains(Chest + "ChestCount: \"1\"", GameHost.Screen());

            // 100 gems is below the 500 price, so the second buy fails at once and changes
            // nothing. BuyLegendaryChest counts only the first buy.
            Tap(Chest + "PreOpenButtons/BuyChestButton");
            Assert.Contains(Popups + "SingleOption/Title: \"PURCHASE_FAILED_TITLE\"", GameHost.Screen());
            Tap(Popups + "SingleOption/ConfirmButton");
            Assert.Equal(100, Count(CurrencyTypes.Gems));
            Assert.Equal(1, Count(CurrencyTypes.LegendaryChests));
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.BuyLegendaryChest));
            // A swipe to the left on the chest screen turns the carousel to the next chest type.
            Assert.True(GameHost.Drag(Main + "Chest", Vector2.left));
            Assert.True(GameHost.Release(Main + "Chest"));
            // After the drag and release, the buy button's Name reads Rare Chest.
            Assert.Contains(Chest + "PreOpenButtons/BuyChestButton/Name: \"Rare Chest\"", GameHost.Screen());
            Assert.Empty(EngineHost.LoggedExceptions);
            Reload();
            Assert.Equal(1, Count(CurrencyTypes.LegendaryChests));
            Assert.Equal(100, Count(CurrencyTypes.Gems));
        }

        [Fact]
        public void TheFreeVideoChestAndTheTimedChestEachOpenAChestAfterTheVideo()
        {
            LaunchAndSkipTutorial();
            int gems = Count(CurrencyTypes.Gems);
            Tap(Main + "Nav/ChestButton");
            // Tapping FreeChestButton alone shows no OK button after one second. It appears only
            // after the Chest/Title tap and a five-second wait.
            Tap(Main + "Chest/FreeChestButton");
            GameHost.Wait(1);
            Assert.False(Shown(Main + "FreeChestScreen/OKButton"));
            Tap(Main + "Chest/Title");
            GameHost.Wait(5);
            Assert.Contains(Main + "FreeChestScreen/OKButton [button]", GameHost.Screen());
            // The first free chest pays 488 gems, shown on a card and added to the count.
            Assert.Contains("488", Cards(Main + "FreeChestScreen"));
            Assert.Equal(gems + 488, Count(CurrencyTypes.Gems));
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.FreeChestOpen));
            // nextFreeChestTime is not pushed past now, so the loop below can open the next free
            // chests straight away.
            Assert.True(PlayfabManager.instance.nextFreeChestTime <= System.DateTime.UtcNow);
            Tap(Main + "FreeChestScreen/OKButton");
            Assert.False(Shown(Main + "FreeChestScreen/OKButton"));
            // The next free chests each show only the card they pay, whichever card they deal it to.
            for (int i = 0; i < 2; i++)
            {
                gems = Count(CurrencyTypes.Gems);
                Tap(Main + "Chest/FreeChestButton");
                GameHost.Wait(1);
                Tap(Main + "Chest/Title");
                GameHost.Wait(5);
                // Each list must be exactly GEMS and the gems gained. For example, a count going
                // from 600 to 700 must list GEMS and 100.
                Assert.Equal(new[] { "GEMS", (Count(CurrencyTypes.Gems) - gems).ToString() }, Cards(Main + "FreeChestScreen"));
                Tap(Main + "FreeChestScreen/OKButton");
            }

            gems = Count(CurrencyTypes.Gems);
            // The timed chest opens with no Title tap. It pays gems, counts one TimeReward and
            // starts a timer.
            Tap(Main + "Chest/OuhuangChestButton");
            GameHost.Wait(5);
            Assert.Contains(Chest + "PostOpen/PostOpenButtons/OkayButton [button]", GameHost.Screen());
            Assert.True(Count(CurrencyTypes.Gems) > gems);
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.TimeRewardCount));
            // The expiry lands 233 to 240 seconds after the login time. 240 seconds is 04:00 and
            // 233 is 03:53, hence a label starting 03: or 04:.
            Assert.InRange((System.DateTime.Parse(PlayerProfile.GetStatString(PlayerProfileStats.TimeRewardExpireTime)) - Global.LoginTime).TotalSeconds, 233, 240);
            Assert.Matches("OuhuangChestButton \\[button\\] \"0[34]:", GameHost.Screen());
            Tap(Chest + "PostOpen/PostOpenButtons/OkayButton");
            gems = Count(CurrencyTypes.Gems);
            // A second tap while the timer runs adds no gems.
            Tap(Main + "Chest/OuhuangChestButton");
            GameHost.Wait(5);
            Assert.Equal(gems, Count(CurrencyTypes.Gems));
            Assert.Empty(EngineHost.LoggedExceptions);

            Reload();
            Assert.Equal(gems, Count(CurrencyTypes.Gems));
            // Three free chests: the first plus the two from the loop. The timed chest counts
            // once, and firstOpenOuhuangChest reads false after the reload.
            Assert.Equal(3, PlayerProfile.GetStatInt(PlayerProfileStats.FreeChestOpen));
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.TimeRewardCount));
            Assert.False(SaveGameManager.firstOpenOuhuangChest);
        }

        [Fact]
        public void TheStoreSellsCoinsAndPowerGelForGemsAndGemsForMoneyAtTheStoresPrice()
        {
            const string Store = Main + "Chest/Store/";
            LaunchAndSkipTutorial();
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, 30);
            Tap(Main + "Nav/ChestButton");
            // Prices are read from the screen text: the coin bundle costs 20 gems, with two spaces
            // before GEMS. 30 - 20 leaves 10 gems and 1000 coins.
            Assert.Contains(Store + "CoinBundle/Price: \"20  GEMS\"", GameHost.Screen());
            Tap(Store + "CoinBundle/BuyButton");
            Tap(Popups + "Default/ConfirmButton");
            Assert.Equal(1000, Count(CurrencyTypes.Coins));
            Assert.Equal(10, Count(CurrencyTypes.Gems));
            // 10 gems is below the 20 price, so the second coin buy fails at once.
            Tap(Store + "CoinBundle/BuyButton");
            Assert.Contains(Popups + "SingleOption/Title: \"PURCHASE_FAILED_TITLE\"", GameHost.Screen());
            Tap(Popups + "SingleOption/ConfirmButton");
            Assert.Equal(1000, Count(CurrencyTypes.Coins));
            Assert.Equal(10, Count(CurrencyTypes.Gems));

            Assert.Contains(Store + "GemBundle/Price: \"$0.99\"", GameHost.Screen());
            // The gem bundle is bought with money. Without TestAnswerPaid the payment fails and
            // the failed popup shows. Once it is set, the buy adds 100 gems, from 10 to 110, with
            // no popup.
            Tap(Store + "GemBundle/BuyButton");
            Assert.Contains(Popups + "SingleOption/Title: \"PURCHASE_FAILED_TITLE\"", GameHost.Screen());
            Tap(Popups + "SingleOption/ConfirmButton");
            Assert.Equal(10, Count(CurrencyTypes.Gems));
            Yodo1U3dPayment.TestAnswerPaid = true;
            Tap(Store + "GemBundle/BuyButton");
            Assert.Equal(110, Count(CurrencyTypes.Gems));
            Assert.False(Shown(Popups));

            Assert.Contains(Store + "PowerGelBundle/Price: \"20  GEMS\"", GameHost.Screen());
            // 110 - 20 = 90 gems buys 100 power gel, which is counted as PowerBlobs.
            Tap(Store + "PowerGelBundle/BuyButton");
            Tap(Popups + "Default/ConfirmButton");
            Assert.Equal(100, Count(CurrencyTypes.PowerBlobs));
            Assert.Equal(90, Count(CurrencyTypes.Gems));
            Assert.Empty(EngineHost.LoggedExceptions);
            Reload();
            Assert.Equal(90, Count(CurrencyTypes.Gems));
            Assert.Equal(1000, Count(CurrencyTypes.Coins));
            Assert.Equal(100, Count(CurrencyTypes.PowerBlobs));
        }

        [Fact]
        public void TheShareButtonTakesThePictureAndTheSharePanelShowsIt()
        {
            LaunchAndSkipTutorial();
            Tap(Main + "Nav/EquipmentButton");
            Assert.False(Shown(Main + "Share"));
            Tap(Equip + "ShareButton");
            // Within half a second the panel shows. Assert.Same checks that its Picture clone's
            // sprite uses the very texture object Screenshot.Instance holds, and exactly one
            // warrior_*.png must exist under persistentPath.
            GameHost.Wait(0.5f);
            Assert.Contains(Main + "Share/CloseButton [button]", GameHost.Screen());
            var shown = EngineHost.FindPath(Main + "Share/Shown/Picture(Clone)");
            Assert.True(shown.activeInHierarchy);
            Assert.Same(Screenshot.Instance.mTexture, shown.GetComponent<UnityEngine.UI.Image>().sprite.texture);
            Assert.Single(System.IO.Directory.GetFiles(persistentPath, "warrior_*.png"));
            // Closing hides the panel and destroys the Picture clone, so FindPath no longer finds
            // it.
            Tap(Main + "Share/CloseButton");
            Assert.False(Shown(Main + "Share"));
            Assert.Null(EngineHost.FindPath(Main + "Share/Shown/Picture(Clone)"));
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        [Fact]
        public void TheTrialOfferDressesThePlayerForThisMatchOnlyWithinTheDailyLimit()
        {
            // Sets a daily limit of one trial.
            Yodo1U3dUtils.OnlineConfig["TrialCountInDay"] = "1";
            // The offer shows once the count of matches to wait (a static the game starts at 1) is down to zero.
            LaunchAndSkipTutorial();
            TrialInDay.skipPopCount = 0;
            Tap(Main + "MainMenu/PlayButton");
            Assert.Contains(Popups + "WithModel/Title: \"TRIAL\"", GameHost.Screen());
            Tap(Popups + "WithModel/ConfirmButton");
            GameHost.Wait(1);
            // The worn hat finds the trial pack by its ID, and that pack's weapon and colour must
            // match what is worn. The equip fields are indices, looked up as IDs in
            // Global.settings.
            var worn = PlayerController.localInstance.equip;
            var pack = System.Array.Find(PackItemStats.packStatsTrial, p => p.hat == Global.settings.hats[worn.hat].id);
            Assert.NotNull(pack);
            Assert.Equal(pack.weapon, Global.settings.weaponsSingleHanded[worn.weapon].id);
            Assert.Equal(pack.color, Global.settings.colours[worn.colour].id);
            // The trial counts toward the day's limit, while the saved hat choice stays HAT_No
            // Helmet.
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.TrialCountInDay));
            Assert.Equal("HAT_No Helmet", PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice));

            // With the wait count back at zero and one trial used, a limit of 1 makes TrialPop
            // refuse, and raising the limit to 2 lets it pop.
            TrialInDay.skipPopCount = 0;
            Assert.False(TrialInDay.TrialPop());
            Yodo1U3dUtils.OnlineConfig["TrialCountInDay"] = "2";
            Assert.True(TrialInDay.TrialPop());
            Assert.Empty(EngineHost.LoggedExceptions);

            Reload();
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.TrialCountInDay));
            // The day's trial count survives the reload, and equipment built from prefs has hat
            // index 0.
            Assert.Equal(0, Equipment.MakeFromPlayerPrefs().hat);
        }
    }
}
