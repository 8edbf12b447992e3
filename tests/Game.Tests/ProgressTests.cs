using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // J23 forge, J24 reward tasks, J25 limited-time event, J26 achievements: from the host's start, through the menu's screens.
    public class ProgressTests : GameTest
    {
        const string Main = "UIContainer/Canvas_Main/";

        static void LaunchToMenu()
        {
            Yodo1U3dUtils.OnlineConfig["OpenSkipTutorial"] = "true";
            GameHost.Start();
            Assert.True(GameHost.Tap("Canvas/Privacy/Agreement/ConsentToggle"));
            Assert.True(GameHost.Tap("Canvas/Privacy/Agreement/PlayButton"));
            GameHost.Wait(5);
            Assert.True(GameHost.Tap("UIContainer/Canvas_HUD/Tutorial/SkipButton"));
            Assert.True(GameHost.Tap("UIContainer/Canvas_AlwaysInFront/Popups/Default/ConfirmButton"));
            GameHost.Wait(5);
            Assert.Contains(Main + "MainMenu/PlayButton", GameHost.Screen());
        }

        static DateTime ForgeDone() { return Convert.ToDateTime(ForgeSaveGameData.ForgeCompleteTimeStamp); }

        static void NoExceptions() { Assert.Empty(EngineHost.LoggedExceptions); }

        [Fact]
        public void J23_ForgeRunsDownShortenedByARoundAndAVideoThenGivesAnUnownedItemAndRestarts()
        {
            Yodo1U3dUtils.OnlineConfig["ForgeTotalTime"] = "91";
            Yodo1U3dUtils.OnlineConfig["FinishEloModeSubtractTime"] = "30";
            Yodo1U3dUtils.OnlineConfig["ForgeVideoAdvertSwitch"] = "true";
            Yodo1U3dUtils.OnlineConfig["ForgeVideoSubtractTime"] = "1";
            LaunchToMenu();
            Assert.Equal(Global.LoginTime.AddMinutes(91).ToString(), ForgeSaveGameData.ForgeCompleteTimeStamp);

            // The end of a round (GameEndedPopup.Populate's hook) takes off FinishEloModeSubtractTime minutes.
            ForgeManager.Instance.GameEndSubtractTime();
            Assert.Equal(Global.LoginTime.AddMinutes(61).ToString(), ForgeSaveGameData.ForgeCompleteTimeStamp);

            Assert.True(GameHost.Tap(Main + "MainMenu/ForgeButton"));
            Assert.Matches("Forge/Incomplete/CountDown/Time: \"Forge_Time01:00:5[0-9]\"", GameHost.Screen());
            Assert.Contains(Main + "Forge/Incomplete/StateButton [button] \"Forge_Button2\"", GameHost.Screen());
            Assert.True(GameHost.Tap(Main + "Forge/Incomplete/StateButton"));
            Assert.Equal(Global.LoginTime.AddMinutes(1).ToString(), ForgeSaveGameData.ForgeCompleteTimeStamp);
            Assert.Equal(0, ForgeSaveGameData.ForgeShowVideoButtonRound);
            Assert.Contains("StateButton [button] \"Forge_Incompleted\"", GameHost.Screen());

            GameHost.Wait(30);
            Assert.Contains(Main + "Forge/Incomplete/CountDown/Time: \"Forge_Time00:00:", GameHost.Screen());
            GameHost.Wait(31);
            Assert.Contains(Main + "Forge/Incomplete/StateButton [button] \"Forge_Receive\"", GameHost.Screen());

            var unowned = ForgeManager.Instance.m_lockList.FindAll(d => SaveGameInventory.Instance.GetItem(d.m_itemID) == null).ConvertAll(d => d.m_itemID);
            Assert.True(GameHost.Tap(Main + "Forge/Incomplete/StateButton"));
            var item = Regex.Match(GameHost.Screen(), "Forge/Obtained/Item1/Name: \"(.+)_DISPLAYNAME\"").Groups[1].Value;
            Assert.Contains(item, unowned);
            Assert.NotNull(SaveGameInventory.Instance.GetItem(item));
            Assert.Equal(Global.LoginTime.AddMinutes(91).ToString(), ForgeSaveGameData.ForgeCompleteTimeStamp);

            Assert.True(GameHost.Tap(Main + "Forge/Obtained/OkButton"));
            Assert.DoesNotContain("Forge/Obtained", GameHost.Screen());
            Assert.Contains(Main + "Forge/Incomplete/StateButton [button] \"Forge_Incompleted\"", GameHost.Screen());
            NoExceptions();
        }
        // The end-of-round hooks a finished match calls: PlayerProfile.EndOfGameUpdate (coins, which feed the coin task at once),
        // then GameEndedPopup's RewardTaskManager.Save (kills of the round, counted by Player as they happen).
        static void FinishRound(int kills)
        {
            for (int i = 0; i < kills; i++)
                RewardTaskManager.Instance.OnRewardTaskComplete(RewardTaskDetails.TaskType.Kill, 1, "AINAME_Bobo");
            PlayerProfile.EndOfGameUpdate(true);
            RewardTaskManager.Instance.Save();
        }

        static string Tasks(string path = "") { return Main + "RewardTasks/" + path; }

        [Fact]
        public void J24_RoundsAdvanceTheTasksAndAClearedTierGivesItsRewardAndPerkOnce()
        {
            Yodo1U3dUtils.OnlineConfig["RewardTaskUnlockLevel"] = "1";
            LaunchToMenu();
            Assert.True(GameHost.Tap(Main + "MainMenu/RewardTaskButton"));
            Assert.Contains(Tasks("Task/Details/TaskTips: \"RewardTask_Kill\""), GameHost.Screen());
            Assert.Contains(Tasks("Task/TaskReward/ClaimButton [button] \"Incompleted\""), GameHost.Screen());
            Assert.True(GameHost.Tap(Tasks("BackButton")));

            FinishRound(2);
            Assert.Contains("\"QuantityCompleted\":2", RewardTaskSaveGameData.RewardTaskCurrentLevel);
            FinishRound(1);
            Assert.True(GameHost.Tap(Main + "MainMenu/RewardTaskButton"));
            Assert.Contains(Tasks("Task/TaskReward/ClaimButton [button] \"RewardTask_Receive\""), GameHost.Screen());
            Assert.True(GameHost.Tap(Tasks("Task/TaskReward/ClaimButton")));
            Assert.Equal(1, RewardTaskSaveGameData.HealthBonusFromRewardTask);
            Assert.Contains(Tasks("Task/Details/TaskTips: \"RewardTask_GetCoins\""), GameHost.Screen());
            Assert.True(GameHost.Tap(Tasks("BackButton")));

            for (int round = 0; round < 10 && !RewardTaskManager.Instance.CheckCurrentTaskIsFinish(); round++) FinishRound(0);
            Assert.True(GameHost.Tap(Main + "MainMenu/RewardTaskButton"));
            Assert.True(GameHost.Tap(Tasks("Task/TaskReward/ClaimButton")));
            Assert.Equal(1, RewardTaskSaveGameData.DamageBonusFromRewardTask);
            Assert.True(RewardTaskSaveGameData.DoubleSteriousChestAndSettleGold);
            Assert.Equal("Brave", SaveGameManager.PlayerFeatType);
            int gifts = MysteriousGiftSaveGameData.MysteriousGiftReceiveCound;
            Assert.Contains(Main + "RewardTaskReward/Title: \"RewardTask_Title\"", GameHost.Screen());
            Assert.Contains(Tasks("Task/Details/TaskTips: \"LadderTournamentRewardTask_Rank\""), GameHost.Screen());
            Assert.Matches("ClaimButton \\[button\\] \"\\d\\d:\\d\\d:\\d\\d\"", GameHost.Screen());
            Assert.True(GameHost.Tap(Main + "RewardTaskReward/OkButton"));
            GameHost.Wait(1);

            // The cleared tier shows its tasks received and gives nothing again.
            Assert.True(GameHost.Tap(Tasks("Tabs/Tab_Brave")));
            Assert.Contains(Tasks("Task/TaskReward/ClaimButton [button] \"DAILYBLOCKBTN_RECEIVEED\""), GameHost.Screen());
            Assert.True(GameHost.Tap(Tasks("Task/TaskReward/ClaimButton")));
            RewardTaskManager.Instance.Init();
            Assert.Equal(1, RewardTaskSaveGameData.HealthBonusFromRewardTask);
            Assert.Equal(1, RewardTaskSaveGameData.DamageBonusFromRewardTask);
            Assert.Equal(gifts, MysteriousGiftSaveGameData.MysteriousGiftReceiveCound);
            Assert.Contains("\"CurrentTaskLevel\":2", RewardTaskSaveGameData.RewardTaskCurrentLevel);
            NoExceptions();
        }
    }
}
