/*
 * Drives the menu's reward features through the game host after launch: the daily store, the daily
 * login reward, the time reward, the mysterious gift and the survey. The tests tap buttons and
 * popups and check the currency and item counts. Several of them quit and Restart before launching
 * again, to show that the purchases, claims and timers were saved. Time is moved by writing saved
 * timestamps back, or a private field by reflection, instead of by waiting. Currency and Owned
 * read the inventory, Day builds the path of a login tile, DaysPass moves the daily-reward times,
 * and OpenTimeReward opens the time reward panel and checks its count.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The daily store, the daily login reward, the time reward, the mysterious gift and the survey: driven through the host's menu.
    public class RewardTests : GameTest
    {
        /// <summary>
        /// Current balance of one currency from the inventory.
        /// </summary>
        static int Currency(CurrencyTypes type) { return SaveGameInventory.Instance.GetCurrencyCount(type); }
        static int Owned(string id)
        {
            var items = SaveGameInventory.Instance.itemsList;
            // Counts the matching entries instead of testing whether the item is there, so a
            // duplicate item would count as 2 and fail the assertions that expect exactly 1.
            return Enumerable.Range(0, items.Count).Count(i => items[i].ItemId == id);
        }

        [Fact]
        public void DailyStoreTakesThePriceAndAddsTheItemsOnlyWhenTheOfferCanBeBought()
        {
            LaunchAndSkipTutorial();
            // A sum of 0 means neither store item is owned before any purchase.
            Assert.Equal(0, Owned("WEAPON_Steel") + Owned("COLOR_Blue"));
            Assert.True(GameHost.Tap(Main + "MainMenu/DailyStoreButton"));
            Assert.Contains(Main + "DailyStore/Gem/Cost: \"50\"", GameHost.Screen());

            // With no gems the 50-gem price cannot be paid, so the failure popup shows at once and
            // no confirm step appears.
            Assert.True(GameHost.Tap(Main + "DailyStore/Gem/BuyButton"));
            Assert.True(Shown(Popups + "SingleOption/Title: \"PURCHASE FAILED!\""));
            Assert.True(GameHost.Tap(Popups + "SingleOption/ConfirmButton"));
            Assert.Equal(0, Owned("WEAPON_Steel"));

            // 80 gems cover the 50-gem price and leave 30 after the purchase.
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, 80);
            Assert.True(GameHost.Tap(Main + "DailyStore/Gem/BuyButton"));
            Assert.True(GameHost.Tap(Popups + "Default/ConfirmButton"));
            Assert.True(Shown(Popups + "SingleOption/Title: \"PURCHASE SUCCESSFUL!\""));
            Assert.True(GameHost.Tap(Popups + "SingleOption/ConfirmButton"));
            Assert.Equal(30, Currency(CurrencyTypes.Gems));
            Assert.Equal(1, Owned("WEAPON_Steel"));

            // A second purchase is stopped because the item is already owned, and the gems stay at
            // 30.
            Assert.True(GameHost.Tap(Main + "DailyStore/Gem/BuyButton"));
            Assert.True(Shown(Popups + "SingleOption/Title: \"ALREADY OWNED!\""));
            Assert.True(GameHost.Tap(Popups + "SingleOption/ConfirmButton"));
            Assert.Equal(30, Currency(CurrencyTypes.Gems));

            // The ad offer costs three watched videos; the third one buys it.
            for (int i = 0; i < 3; i++) Assert.True(GameHost.Tap(Main + "DailyStore/Ad/BuyButton"));
            Assert.True(Shown(Popups + "SingleOption/Title: \"PURCHASE SUCCESSFUL!\""));
            Assert.Equal(1, Owned("COLOR_Blue"));
            NoExceptions();
            GameHost.Quit();

            Restart();
            Launch();
            // After the restart, the gem balance and both items come back from the save.
            Assert.Equal(30, Currency(CurrencyTypes.Gems));
            Assert.Equal(1, Owned("WEAPON_Steel"));
            Assert.Equal(1, Owned("COLOR_Blue"));

            // The daily refresh passes while the menu shows: the open store closes, and the button restocks from the local sheet at once.
            Assert.True(GameHost.Tap(Main + "MainMenu/DailyStoreButton"));
            Assert.True(Shown(Main + "DailyStore/"));
            // Moves the private refresh time one second into the past by reflection, so that the
            // refresh runs during the one-second wait that follows.
            typeof(PlayfabManager).GetField("storeUpdateTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(PlayfabManager.instance, DateTime.UtcNow.AddSeconds(-1));
            GameHost.Wait(1);
            Assert.False(Shown(Main + "DailyStore/"));
            // The restocking marker is off, so the store was filled again straight away.
            Assert.False(EngineHost.FindPath(Main + "MainMenu/DailyStoreButton/Restocking").activeSelf);
            NoExceptions();
        }

        // The funds are checked again when the purchase runs: spent in between, nothing is added and nothing taken.
        [Fact]
        public void APurchaseConfirmedAfterTheGemsWereSpentAddsAndTakesNothing()
        {
            LaunchAndSkipTutorial();
            // 60 gems make the offer affordable when the confirm popup opens.
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, 60);
            Assert.True(GameHost.Tap(Main + "MainMenu/DailyStoreButton"));
            Assert.True(GameHost.Tap(Main + "DailyStore/Gem/BuyButton"));
            // Spending 20 leaves 40, which is below the 50-gem price when the confirm is tapped.
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, -20);
            Assert.True(GameHost.Tap(Popups + "Default/ConfirmButton"));
            Assert.Contains(Popups + "SingleOption/Message: \"THERE WAS A PROBLEM PURCHASING THE ITEM.\"", GameHost.Screen());
            Assert.Equal(40, Currency(CurrencyTypes.Gems));
            Assert.Equal(0, Owned("WEAPON_Steel"));
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        // A part of the tile of a day (1 to 7): the tiles are clones of one prefab, the second shown and tapped as `Name#2`.
        static string Day(int day, string part)
        {
            // Day 1 has no suffix and later days add #day, so Day(3, "MakeUpButton") ends in
            // DailyRewardBlock(Clone)#3/MakeUpButton.
            return Main + "DailyReward/Blocks/DailyRewardBlock(Clone)" + (day > 1 ? "#" + day : "") + "/" + part;
        }

        // As the days pass: the saved claim time and calendar time move back.
        static void DaysPass(int days)
        {
            // Both the saved claim time and the calendar time are set to the login time minus the
            // given days, so the next launch sees that many days gone.
            PlayerProfile.SetStat(PlayerProfileStats.DailyRewardTime, Global.LoginTime.AddDays(-days).ToString());
            DailyReward.currentTime = Global.LoginTime.AddDays(-days).ToString();
        }

        [Fact]
        public void DailyLoginRewardGivesEachDayOnceAndAMissedDayForAVideo()
        {
            LaunchAndSkipTutorial();
            DailyReward.FirstDay = 1; // as the first game's Play sets it
            GameHost.Quit();

            Restart();
            Launch();
            Assert.True(Shown(Day(1, "ClaimButton")));
            Assert.True(GameHost.Tap(Day(1, "ClaimButton")));
            // The first day's reward is 200 coins, which is the whole balance.
            Assert.Equal(200, Currency(CurrencyTypes.Coins));
            GameHost.Wait(3);
            Assert.Contains(Day(1, "Claimed: \"Claimed\""), GameHost.Screen());
            // Once day 1 is claimed, no claim button is shown.
            Assert.False(Shown("ClaimButton"));
            DaysPass(3);
            GameHost.Quit();

            // Three days later: days 2 and 3 were missed, day 4 is today.
            Restart();
            Launch();
            Assert.True(Shown(Main + "MainMenu/DailyRewardBadge"));
            Assert.True(GameHost.Tap(Main + "MainMenu/DailyRewardButton"));
            // Day 3 was missed, so its tile offers a make-up button instead of a claim button; the
            // make-up gives 20 gems.
            Assert.False(Shown(Day(3, "ClaimButton")));
            Assert.True(GameHost.Tap(Day(3, "MakeUpButton")));
            Assert.Equal(20, Currency(CurrencyTypes.Gems));
            GameHost.Wait(3);
            Assert.True(GameHost.Tap(Day(4, "ClaimButton")));
            Assert.Equal(1, Currency(CurrencyTypes.RareChests));
            // Days 1, 3 and 4 have been claimed, so the received-day count is 3.
            Assert.Equal(3, DailyReward.ReceiveDay);
            GameHost.Wait(3);
            Assert.Empty(EngineHost.LoggedExceptions);
            GameHost.Quit();

            // The same day again: nothing more to claim, only day 2 can still be made up.
            Restart();
            Launch();
            Assert.True(GameHost.Tap(Main + "MainMenu/DailyRewardButton"));
            // Nothing can be claimed on the same day again, the badge is gone and the balances are
            // unchanged; only missed day 2 still offers a make-up.
            Assert.False(Shown("ClaimButton"));
            Assert.True(Shown(Day(2, "MakeUpButton")));
            Assert.False(Shown(Day(3, "MakeUpButton")));
            Assert.False(Shown(Main + "MainMenu/DailyRewardBadge"));
            Assert.Equal(20, Currency(CurrencyTypes.Gems));
            Assert.Equal(1, Currency(CurrencyTypes.RareChests));
            Assert.True(GameHost.Tap(Day(2, "MakeUpButton")));
            GameHost.Wait(3);
            Assert.Contains(Day(2, "Claimed: \"Claimed\""), GameHost.Screen());
        }

        static void OpenTimeReward(string count)
        {
            Assert.True(GameHost.Tap(Main + "MainMenu/TimeRewardButton"));
            // The count text on the current panel must equal the expected number of gems.
            Assert.Contains(Main + "TimeReward/Current/Count: \"" + count + "\"", GameHost.Screen());
        }

        [Fact]
        public void TimeRewardGemsAccumulateAndCollectingRestartsTheCount()
        {
            // A maximum of 60 and an interval of 10 give a full count of 60 / 10 = 6 at the first
            // launch; the video switch lets the triple button appear.
            Yodo1U3dUtils.OnlineConfig["TimeRewardMaxTime"] = "60";
            Yodo1U3dUtils.OnlineConfig["TimeRewardReceiveIntervalTime"] = "10";
            Yodo1U3dUtils.OnlineConfig["TimeRewardVideoButtonSwitch"] = "true";
            LaunchAndSkipTutorial();
            OpenTimeReward("6");
            Assert.True(GameHost.Tap(Main + "TimeReward/CollectButton"));
            Assert.Equal(6, Currency(CurrencyTypes.Gems));
            // The newline ends the match at the panel's own line, which shows that collecting
            // closed the panel.
            Assert.False(Shown(Main + "TimeReward\n"));

            OpenTimeReward("0");
            // With a count of 0 there is nothing to triple, so the triple button is hidden.
            Assert.False(Shown("TimeReward/TripleButton"));
            Assert.True(GameHost.Tap(Main + "TimeReward/CollectButton"));
            GameHost.Wait(12);
            // After 12 seconds, one 10-second interval has passed, giving a count of 1.
            OpenTimeReward("1");
            Assert.True(GameHost.Tap(Main + "TimeReward/TripleButton"));
            // Tripling the single gem gives 3, so the balance goes from 6 to 9; collecting at a
            // count of 0 then adds nothing.
            Assert.Equal(9, Currency(CurrencyTypes.Gems));
            OpenTimeReward("0");
            Assert.True(GameHost.Tap(Main + "TimeReward/CollectButton"));
            Assert.Equal(9, Currency(CurrencyTypes.Gems));

            // Half a minute passes while the game is closed: the saved end time moves back, and by the time the
            // host's waits ran the game's clock ahead of the wall clock that the next start reads.
            long end = long.Parse(PlayfabPrefs.GetString(TimeRewardDataManager.StartTimeRewardTimeKey));
            // Takes 30 seconds off the saved end time, plus the amount by which the game clock ran
            // ahead of the wall clock. At the next launch, 30 / 10 gives a count of 3.
            PlayfabPrefs.SetString(TimeRewardDataManager.StartTimeRewardTimeKey, (end - TimeSpan.FromSeconds(30).Ticks - (Global.LoginTime - DateTime.Now).Ticks).ToString());
            GameHost.Quit();
            Restart();
            // Set again before the new launch so that the timer reads the same maximum and
            // interval.
            Yodo1U3dUtils.OnlineConfig["TimeRewardMaxTime"] = "60";
            Yodo1U3dUtils.OnlineConfig["TimeRewardReceiveIntervalTime"] = "10";
            Launch();
            OpenTimeReward("3");
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        [Fact]
        public void MysteriousGiftGivesTheNextChestOfItsRotationForAVideoWhileTheDayHasCount()
        {
            // A first-show round of 0 makes the gift available without any played games.
            Yodo1U3dUtils.OnlineConfig["MysteriousGiftFirstShowRound"] = "0";
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "MainMenu/MysteriousGiftButton"));
            Assert.Contains(Main + "MysteriousGift/Count: \"Count 3/3\"", GameHost.Screen());
            // Each open gives one chest of the next type in the rotation: rare, then common, then
            // epic.
            foreach (var chest in new[] { CurrencyTypes.RareChests, CurrencyTypes.CommonChests, CurrencyTypes.EpicChests })
            {
                Assert.True(GameHost.Tap(Main + "MysteriousGift/OpenButton"));
                Assert.Equal(1, Currency(chest));
                // The chest's path is its type name from GetChestTypes followed by "Chest".
                Assert.True(Shown(Main + "MysteriousGift/GetChest/ChestObtained(Clone)/" + Global.GetChestTypes(chest) + "Chest"));
                Assert.True(GameHost.Tap(Main + "MysteriousGift/GetChest/ChestObtained(Clone)/OkButton"));
            }
            Assert.Contains(Main + "MysteriousGift/Count: \"Count 0/3\"", GameHost.Screen());
            Assert.False(Shown(Main + "MainMenu/MysteriousGiftButton"));

            // With a count of 0, opening shows the limit message and gives no chest; the rare
            // chest count is still 1.
            Assert.True(GameHost.Tap(Main + "MysteriousGift/OpenButton"));
            Assert.True(Shown(Popups + "SingleOption/Message: \"TimeRewardMaxTips\""));
            Assert.False(Shown(Main + "MysteriousGift/GetChest"));
            Assert.Equal(1, Currency(CurrencyTypes.RareChests));
            Assert.Equal(0, MysteriousGiftSaveGameData.MysteriousGiftReceiveCound);
            Assert.Empty(EngineHost.LoggedExceptions);

            // The next day, after a game, the count is full again.
            MysteriousGiftSaveGameData.MysteriousGiftTimeStamp = Global.LoginTime.AddDays(-1).ToString();
            PlayerProfile.AddStat(PlayerProfileStats.MysteriousGiftRefreshTotalGames);
            GameHost.Quit();
            Restart();
            Yodo1U3dUtils.OnlineConfig["MysteriousGiftFirstShowRound"] = "0";
            Launch();
            Assert.True(GameHost.Tap(Main + "MainMenu/MysteriousGiftButton"));
            Assert.Contains(Main + "MysteriousGift/Count: \"Count 3/3\"", GameHost.Screen());
        }

        [Fact]
        public void SurveyGivesItsRewardOnlyWhenEveryQuestionIsAnswered()
        {
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Tap(Main + "MainMenu/SurveyButton"));
            // Four of the five groups are answered; ImproveGroup is left out, so the first submit
            // is refused.
            foreach (var answer in new[] { "AgeGroup/14-24", "AbilityGroup/yes", "MapGroup/no", "FFAGroup/yes" })
                Assert.True(GameHost.Tap(Main + "Survey/" + answer));
            Assert.True(GameHost.Tap(Main + "Survey/SubmitButton"));
            Assert.True(Shown(Popups + "SingleOption/Message: \"Answer of the questions to receive your reward\""));
            Assert.True(GameHost.Tap(Popups + "SingleOption/ConfirmButton"));
            Assert.Equal(0, Currency(CurrencyTypes.LegendaryChests));

            Assert.True(GameHost.Tap(Main + "Survey/ImproveGroup/no"));
            Assert.True(GameHost.Tap(Main + "Survey/SubmitButton"));
            // Once every group is answered, submitting gives 3 legendary chests and shows no
            // popup.
            Assert.Equal(3, Currency(CurrencyTypes.LegendaryChests));
            Assert.False(Shown(Popups + "SingleOption"));
            Assert.True(GameHost.Tap(Main + "Survey/CloseButton"));
            Assert.False(Shown(Main + "Survey/"));
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
