/*
 * Drives the game through its host from launch to the main menu and checks four progress systems:
 * the forge timer, the reward-task tiers, the limited-time event and achievements. Each test
 * writes the online config values it depends on before LaunchToMenu, so the managers read them
 * when they start. The tests then tap screen paths and compare the host's screen dump, the
 * saved-data properties and the inventory. PlayRound drives a whole round from the menu and back,
 * and ForgeDoneIn checks the forge's saved end time against the login time. The event and
 * achievement tests quit and Restart, then launch again, to show that claimed states are kept in
 * the save.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The forge, reward tasks, the limited-time event and achievements: from the host's start, through the menu's screens.
    public class ProgressTests : GameTest
    {
        /// <summary>
        /// Prefix of the end-of-round popup under the HUD; every end-screen path that PlayRound
        /// taps is built on it.
        /// </summary>
        const string Ended = Hud + "GameEndedPopup/";

        // The forge's saved end, within the seconds since it was set, lies the given minutes from now.
        static void ForgeDoneIn(double minutes)
        {
            // Subtracts the login time from the parsed timestamp and accepts a quarter-minute
            // window below the target: ForgeDoneIn(91) passes for 90.75 to 91 minutes.
            Assert.InRange((Convert.ToDateTime(ForgeSaveGameData.ForgeCompleteTimeStamp) - Global.LoginTime).TotalMinutes, minutes - 0.25, minutes);
        }

        /// <summary>
        /// Trace: the forge starts at 91 minutes, a finished round takes off 30 and leaves 61, and
        /// the video leaves 1, so it takes 60 minutes off with ForgeVideoSubtractTime at "1". About
        /// a minute of waiting then ends it, and collecting it starts a new 91-minute run.
        /// </summary>
        [Fact]
        public void ForgeRunsDownShortenedByARoundAndAVideoThenGivesAnUnownedItemAndRestarts()
        {
            // Set before launch so that the forge's start and both shortenings use these values;
            // the video switch must be on for the video button to appear.
            Yodo1U3dUtils.OnlineConfig["ForgeTotalTime"] = "91";
            Yodo1U3dUtils.OnlineConfig["FinishEloModeSubtractTime"] = "30";
            Yodo1U3dUtils.OnlineConfig["ForgeVideoAdvertSwitch"] = "true";
            Yodo1U3dUtils.OnlineConfig["ForgeVideoSubtractTime"] = "1";
            LaunchToMenu();
            ForgeDoneIn(91);

            // The end of a round (GameEndedPopup.Populate's hook) takes off FinishEloModeSubtractTime minutes.
            ForgeManager.Instance.GameEndSubtractTime();
            ForgeDoneIn(61);

            Assert.True(GameHost.Tap(Main + "MainMenu/ForgeButton"));
            // After the round, 61 minutes less a few seconds remain, so the countdown reads 01:00
            // followed by any seconds value.
            Assert.Matches("Forge/Incomplete/CountDown/Time: \"Forge_Time01:00:[0-5][0-9]\"", GameHost.Screen());
            // Before the video the state button offers the video; after it the round counter drops
            // to 0 and the button turns off, because the forge is still running.
            Assert.Contains(Main + "Forge/Incomplete/StateButton [button] \"Forge_Button2\"", GameHost.Screen());
            Assert.True(GameHost.Tap(Main + "Forge/Incomplete/StateButton"));
            ForgeDoneIn(1);
            Assert.Equal(0, ForgeSaveGameData.ForgeShowVideoButtonRound);
            Assert.Contains("StateButton [button, off] \"Forge_Incompleted\"", GameHost.Screen());

            // Less than a minute remains after 30 seconds, so the countdown's hours and minutes
            // both read zero.
            GameHost.Wait(30);
            Assert.Contains(Main + "Forge/Incomplete/CountDown/Time: \"Forge_Time00:00:", GameHost.Screen());
            // The forge ends while its screen is closed: reopened, it is ready to collect.
            Assert.True(GameHost.Tap(Main + "Forge/BackButton"));
            // With these 31 seconds, 61 seconds have passed since the one remaining minute was
            // checked, so the forge ends while its screen is closed.
            GameHost.Wait(31);
            Assert.True(GameHost.Tap(Main + "MainMenu/ForgeButton"));
            Assert.Contains(Main + "Forge/Incomplete/StateButton [button] \"Forge_Receive\"", GameHost.Screen());

            // Taken before the collect tap: the ids in the lock list that the inventory lacks. The
            // reward has to be one of these, which shows that an owned item is never given again.
            var unowned = ForgeManager.Instance.m_lockList.FindAll(d => SaveGameInventory.Instance.GetItem(d.m_itemID) == null).ConvertAll(d => d.m_itemID);
            Assert.True(GameHost.Tap(Main + "Forge/Incomplete/StateButton"));
            // The item id is the name text without its _DISPLAYNAME suffix, taken from the first
            // capture group.
            var item = Regex.Match(GameHost.Screen(), "Forge/Obtained/Item1/Name: \"(.+)_DISPLAYNAME\"").Groups[1].Value;
            Assert.Contains(item, unowned);
            Assert.NotNull(SaveGameInventory.Instance.GetItem(item));
            // Collecting starts a new run at the full configured 91 minutes.
            ForgeDoneIn(91);

            Assert.True(GameHost.Tap(Main + "Forge/Obtained/OkButton"));
            Assert.DoesNotContain("Forge/Obtained", GameHost.Screen());
            // Once the obtained screen is closed, the restarted forge shows its incomplete,
            // switched-off state.
            Assert.Contains(Main + "Forge/Incomplete/StateButton [button, off] \"Forge_Incompleted\"", GameHost.Screen());
            NoExceptions();
        }

        // Plays a round from the menu's Play button through its end screens and leaves by Exit (GameEndedPopup.Exit, HUDManager.QuitToMenu).
        static void PlayRound(int kills = 0)
        {
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            // Gives the round time to start so that Player.instances holds the bots before any are
            // killed.
            GameHost.Wait(3);
            // Beating a bot with the stick and Attack is not steady (a wounded bot outruns the player): the test deals the local player's killing blows.
            foreach (var bot in Player.instances.FindAll(p => p.controller.isBot).GetRange(0, kills))
            {
                // The damage is credited to the local player's controller, so it counts as the
                // player's kill. GetRange throws if the round has fewer bots than the number of
                // kills asked for.
                bot.TakeDamage(1000f, PlayerController.localInstance, Player.DamageTypes.Fireball);
                Assert.True(bot.isDead);
            }
            // Polls every half second for up to 20 seconds and stops as soon as a tap on Continue
            // succeeds.
            for (float t = 0; t < 20 && !GameHost.Tap(Ended + "StartPanel/ContinueButton"); t += 0.5f) GameHost.Wait(0.5f);
            // For up to 15 seconds, taps the chest and close buttons without checking the result,
            // because either may or may not be on screen, until Exit shows.
            for (float t = 0; t < 15 && !Shown(Ended + "SecondPanel/ExitButton"); t += 0.5f)
            {
                // The second round always offers a chest (GameEndedPopup), and a level reached shows its chest.
                GameHost.Tap(Ended + "GameEndRewardPanel/RareChestButton");
                GameHost.Tap(Ended + "LevelUpChestPanel/ChestObtained(Clone)/CloseButton");
                GameHost.Wait(0.5f);
            }
            // The screen dump is the failure message, so a stuck end screen can be seen.
            Assert.True(GameHost.Tap(Ended + "SecondPanel/ExitButton"), GameHost.Screen());
            GameHost.Wait(3);
            // The Play button showing again means the round has returned to the menu.
            Assert.True(Shown(Main + "MainMenu/PlayButton"));
        }

        /// <summary>
        /// Builds a path under the reward-task panel; the empty default gives the panel itself.
        /// </summary>
        static string Tasks(string path = "") { return Main + "RewardTasks/" + path; }

        [Fact]
        public void RoundsAdvanceTheTasksAndAClearedTierGivesItsRewardAndPerkOnce()
        {
            // An unlock level of 1 opens the tasks at once, and a room fixed at three players
            // leaves two bots, enough for PlayRound(2).
            Yodo1U3dUtils.OnlineConfig["RewardTaskUnlockLevel"] = "1";
            Yodo1U3dUtils.OnlineConfig["MinPlayersperRoomConfig"] = "3";
            Yodo1U3dUtils.OnlineConfig["MaxPlayersperRoomConfig"] = "3";
            LaunchToMenu();
            Assert.True(GameHost.Tap(Main + "MainMenu/RewardTaskButton"));
            Assert.Contains(Tasks("Task/Details/TaskTips: \"RewardTask_Kill\""), GameHost.Screen());
            Assert.Contains(Tasks("Task/TaskReward/ClaimButton [button, off] \"Incompleted\""), GameHost.Screen());
            Assert.True(GameHost.Tap(Tasks("BackButton")));

            // The round's kills are counted as they happen and saved by its end screen.
            PlayRound(2);
            // The saved task level string holds the kill count, and the next round's single kill
            // brings it to three. Three kills complete the task, and the claim button turns
            // active.
            Assert.Contains("\"QuantityCompleted\":2", RewardTaskSaveGameData.RewardTaskCurrentLevel);
            PlayRound(1);
            Assert.True(GameHost.Tap(Main + "MainMenu/RewardTaskButton"));
            Assert.Contains(Tasks("Task/TaskReward/ClaimButton [button] \"RewardTask_Receive\""), GameHost.Screen());
            Assert.True(GameHost.Tap(Tasks("Task/TaskReward/ClaimButton")));
            // Claiming the kill task gives a health bonus of 1 and moves on to the coin task.
            Assert.Equal(1, RewardTaskSaveGameData.HealthBonusFromRewardTask);
            Assert.Contains(Tasks("Task/Details/TaskTips: \"RewardTask_GetCoins\""), GameHost.Screen());
            Assert.True(GameHost.Tap(Tasks("BackButton")));

            // The coins a round gives (PlayerProfile.EndOfGameUpdate) feed the coin task: two rounds give 200 or more.
            PlayRound();
            // A single round's coins are not enough for the coin task, so it stays unfinished
            // until the second round.
            Assert.False(RewardTaskManager.Instance.CheckCurrentTaskIsFinish());
            PlayRound();
            Assert.True(GameHost.Tap(Main + "MainMenu/RewardTaskButton"));
            Assert.True(GameHost.Tap(Tasks("Task/TaskReward/ClaimButton")));
            // Clearing the tier adds the damage bonus, sets the double chest and gold flag, and
            // gives the Brave feat.
            Assert.Equal(1, RewardTaskSaveGameData.DamageBonusFromRewardTask);
            Assert.True(RewardTaskSaveGameData.DoubleSteriousChestAndSettleGold);
            Assert.Equal("Brave", SaveGameManager.PlayerFeatType);
            // The gift count is kept here so that the repeated claim further down can be shown to
            // leave it unchanged.
            int gifts = MysteriousGiftSaveGameData.MysteriousGiftReceiveCound;
            Assert.Contains(Main + "RewardTaskReward/Title: \"RewardTask_Title\"", GameHost.Screen());
            Assert.Contains(Tasks("Task/Details/TaskTips: \"LadderTournamentRewardTask_Rank\""), GameHost.Screen());
            // The next tier's claim button is off and shows a countdown in hh:mm:ss form instead
            // of a label.
            Assert.Matches("ClaimButton \\[button, off\\] \"\\d\\d:\\d\\d:\\d\\d\"", GameHost.Screen());
            Assert.True(GameHost.Tap(Main + "RewardTaskReward/OkButton"));
            GameHost.Wait(1);

            // The cleared tier shows its tasks received and gives nothing again.
            Assert.True(GameHost.Tap(Tasks("Tabs/Tab_Brave")));
            Assert.Contains(Tasks("Task/TaskReward/ClaimButton [button, off] \"DAILYBLOCKBTN_RECEIVEED\""), GameHost.Screen());
            Assert.True(GameHost.Tap(Tasks("Task/TaskReward/ClaimButton")));
            // Init reloads the manager from the save, and the bonuses are still 1 and the task
            // level is still 2 afterwards, so neither the repeated tap nor the reload gave the
            // tier again.
            RewardTaskManager.Instance.Init();
            Assert.Equal(1, RewardTaskSaveGameData.HealthBonusFromRewardTask);
            Assert.Equal(1, RewardTaskSaveGameData.DamageBonusFromRewardTask);
            Assert.Equal(gifts, MysteriousGiftSaveGameData.MysteriousGiftReceiveCound);
            Assert.Contains("\"CurrentTaskLevel\":2", RewardTaskSaveGameData.RewardTaskCurrentLevel);
            NoExceptions();
        }
        /// <summary>
        /// Builds the event window as two local times in yyyy/MM/dd HH:mm:ss form, joined by a
        /// comma. Window(-1, 2) runs from a day ago until two days ahead; Window(-3, -1) ended a
        /// day ago.
        /// </summary>
        static string Window(int fromDays, int toDays)
        {
            return DateTime.Now.AddDays(fromDays).ToString("yyyy/MM/dd HH:mm:ss") + "," + DateTime.Now.AddDays(toDays).ToString("yyyy/MM/dd HH:mm:ss");
        }

        [Fact]
        public void TheEventShowsInsideItsWindowAndItsFinishedTaskIsClaimedOnce()
        {
            // Set before launch so that the event is active while the menu starts.
            Yodo1U3dUtils.OnlineConfig["LonelyDog"] = Window(-1, 2);
            LaunchToMenu();
            Assert.True(GameHost.Tap(Main + "MainMenu/ActivityTaskButton"));
            Assert.Contains(Main + "ActivityTask/Title: \"LONELYDOG_1\"", GameHost.Screen());
            Assert.Contains(Main + "ActivityTask/DisabledButton [button, off] \"Incompleted\"", GameHost.Screen());
            // While the task is incomplete only the disabled button shows, so tapping Receive
            // fails.
            Assert.False(GameHost.Tap(Main + "ActivityTask/ReceiveButton"));
            Assert.True(GameHost.Tap(Main + "ActivityTask/CloseButton"));

            // The first task counts the player's kills in its mode, free for all: a round with five completes it.
            PlayRound(5);
            // Only the first task is complete; the second task's progress is still 0, so the
            // round's kills were not counted toward it.
            Assert.Equal(AchievementManager.AchievementState.COMPLETE, ActivityTaskManager.GetActivityTaskState(ActivityTaskManager.AcitivityType.LonelyDog_1));
            Assert.Equal(0, ActivityTaskManager.GetAchievementProgress(ActivityTaskManager.AcitivityType.LonelyDog_2));
            Assert.Null(SaveGameInventory.Instance.GetItem("Pack_Hero"));
            Assert.True(GameHost.Tap(Main + "MainMenu/ActivityTaskButton"));
            Assert.True(GameHost.Tap(Main + "ActivityTask/ReceiveButton"));
            Assert.NotNull(SaveGameInventory.Instance.GetItem("Pack_Hero"));
            Assert.Contains(Main + "ActivityTask/Obtained/Item1/Name: \"Pack_Hero_DISPLAYNAME\"", GameHost.Screen());
            // The saved event state must begin with the first task's tab-separated entry; the
            // host's problems form the failure message.
            Assert.True(SaveGamePlayerData.Instance.GetData(PlayerDataKeys.activityTaskState).StartsWith("0\t2\n"), string.Join("\n", GameHost.Problems()));
            Assert.True(GameHost.Tap(Main + "ActivityTask/Obtained/OkButton"));
            // The claimed task gives way to the event's next one, not yet complete.
            Assert.Contains(Main + "ActivityTask/Title: \"LONELYDOG_2\"", GameHost.Screen());
            Assert.False(GameHost.Tap(Main + "ActivityTask/ReceiveButton"));
            NoExceptions();
            GameHost.Quit();

            // After a restart with a window that has already ended, the event button is gone,
            // while the claimed state of the first task is still loaded from the save.
            Restart();
            Yodo1U3dUtils.OnlineConfig["LonelyDog"] = Window(-3, -1);
            LaunchToMenu();
            Assert.DoesNotContain("ActivityTaskButton", GameHost.Screen());
            Assert.Equal(AchievementManager.AchievementState.CLAIMED, ActivityTaskManager.GetActivityTaskState(ActivityTaskManager.AcitivityType.LonelyDog_1));
            NoExceptions();
        }

        [Fact]
        public void RoundsCompleteAnAchievementAndItsRewardIsClaimedOnce()
        {
            LaunchToMenu();
            // No achievement has been completed yet, so the menu's notification is hidden.
            Assert.False(EngineHost.FindPath(Main + "Nav/AchievementNotification").activeSelf);
            // Leaving a finished standard round calls OnGameComplete (HUDManager.QuitToMenu): a lost round counts toward no win (ACH_WinFFA).
            // The round's XP reaches level 5 (ACH_Level5).
            PlayerProfile.SetStat(PlayerProfileStats.Level, 4);
            // Sets progress to one XP short of the amount that level 4 needs, so whatever XP the
            // round gives brings the player to level 5.
            PlayerProfile.SetStat(PlayerProfileStats.SubLevelProgress, dalratra.Singleton<OutOfGameXPStats>.Instance.GetXPToLevel(4) - 1);
            PlayRound();
            Assert.Equal(AchievementManager.AchievementState.COMPLETE, AchievementManager.GetAchievementState("ACH_Level5"));
            // The round is played without kills and counts as lost, so the win achievement's
            // progress stays 0.
            Assert.Equal(0f, AchievementManager.GetAchievementProgress("ACH_WinFFA"));
            Assert.True(EngineHost.FindPath(Main + "Nav/AchievementNotification").activeSelf);
            // The completed achievement is saved as a tab-separated entry that ends in a newline.
            Assert.Contains("ACH_Level5\t1\n", SaveGamePlayerData.Instance.GetData(PlayerDataKeys.achievements));

            // Balances taken before claiming, so that the reward can be checked as an exact
            // increase.
            int gems = SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems), coins = SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins);
            var results = new System.Collections.Generic.List<bool>();
            // No screen in the game calls ClaimAchievement: the test makes the claims.
            AchievementManager.ClaimAchievement("ACH_Level5", (ok, g, chest, message) => results.Add(ok));
            AchievementManager.ClaimAchievement("ACH_Level5", (ok, g, chest, message) => results.Add(ok));
            // Both claims run straight away in order: the first succeeds and the second is
            // refused, so the reward of 10 gems and 200 coins is paid once.
            Assert.Equal(new[] { true, false }, results);
            Assert.Equal(gems + 10, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems));
            Assert.Equal(coins + 200, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins));
            Assert.Equal(AchievementManager.AchievementState.CLAIMED, AchievementManager.GetAchievementState("ACH_Level5"));
            GameHost.Quit();

            // After restarting, the claimed state comes from the save, and a third claim
            // (results[2]) is refused with the gem count unchanged.
            Restart();
            LaunchToMenu();
            Assert.Equal(AchievementManager.AchievementState.CLAIMED, AchievementManager.GetAchievementState("ACH_Level5"));
            AchievementManager.ClaimAchievement("ACH_Level5", (ok, g, chest, message) => results.Add(ok));
            Assert.False(results[2]);
            Assert.Equal(gems + 10, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems));
            NoExceptions();
        }
    }
}
