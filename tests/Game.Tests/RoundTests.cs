/*
 * Plays rounds through the game host from launch and checks how rounds end and what they give:
 * placing, coins, XP, chests, level-ups, the video bonus, the Infiniti mode's block and medal XP.
 * PlayRoundToItsEnd and WaitFor poll the screen in half-second steps until a path shows, and Text
 * reads a UI Text component directly. RoundXP and TotalXP rebuild the expected XP from the reward
 * stats, so the checks follow those tables instead of fixed numbers. Online config values are
 * written before launch to turn on the video offers or to set mode limits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Game modes, the end of a round, level-ups and the video bonus: driven through the host from its start.
    public class RoundTests : GameTest
    {
        /// <summary>
        /// Prefix of the end-of-round popup under the HUD.
        /// </summary>
        const string Ended = Hud + "GameEndedPopup/";

        /// <summary>
        /// Reads the text of the Text component on the object found at the path.
        /// </summary>
        static string Text(string path) { return EngineHost.FindPath(path).GetComponent<Text>().text; }

        // Waits in steps until the path is shown, at most the given seconds.
        static void WaitFor(string path, float seconds)
        {
            for (float t = 0; t < seconds && !Shown(path); t += 0.5f) GameHost.Wait(0.5f);
            // On failure the message names the path and lists the host's problems.
            Assert.True(Shown(path), path + " not shown\n" + string.Join("\n", GameHost.Problems()));
        }

        // Plays a round from the menu's Play button to the end-of-round start panel.
        static void PlayRoundToItsEnd()
        {
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            // The pre-end banner comes first, then the end popup's Continue button, with separate
            // time limits of 20 and 10 seconds.
            WaitFor(Hud + "GamePreEnded/FfaHierarchy/Text", 20);
            WaitFor(Ended + "StartPanel/ContinueButton", 10);
        }

        [Fact]
        public void RoundEndShowsPlacingSavesRewardsTriplesCoinsAddsChestAndExits()
        {
            // Turns on the video double offer and makes the reward panel appear with probability
            // 1.
            Yodo1U3dUtils.OnlineConfig["GameEndDoubleCoinShowByVideo"] = "true";
            Yodo1U3dUtils.OnlineConfig["GameEndShowRewardProbability"] = "1";
            LaunchToMenu();
            PlayRoundToItsEnd();
            var player = PlayerController.localInstance;
            // Takes the local controller's position in Controller.instances as its placing, so
            // index 1 means second place.
            int placing = Controller.instances.IndexOf(player) + 1;
            Assert.Equal(placing.ToString(), Text(Ended + "StartPanel/PlacementNumberText"));
            int coins = SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins), xp = PlayerProfile.GetStatInt(PlayerProfileStats.SubLevelProgress);
            var rewards = dalratra.Singleton<RewardsPerRoundStats>.Instance;
            // Coins start at 0, so the balance is exactly the finishing reward plus the reward for
            // this placing, indexed from zero.
            Assert.Equal(rewards.coinsForFinishingFFA + rewards.coinsForFFAPositions[placing - 1], coins);
            Assert.Equal(rewards.xpForFinishingFFA + rewards.xpForFFAPositions[placing - 1], xp);
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.TotalGames));

            Assert.True(GameHost.Tap(Ended + "StartPanel/ContinueButton"));
            WaitFor(Ended + "GameEndRewardPanel/RareChestButton", 10);
            // The second panel shows the same coin and XP totals that were saved before Continue.
            Assert.Equal(coins.ToString(), Text(Ended + "SecondPanel/AddedCoinsText"));
            Assert.Equal(xp.ToString(), Text(Ended + "SecondPanel/CurrentXPText"));
            Assert.True(GameHost.Tap(Ended + "GameEndRewardPanel/RareChestButton"));
            Assert.Equal(1, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.RareChests));
            Assert.True(Shown(Ended + "LevelUpChestPanel/ChestObtained(Clone)/RareChest"));
            // The rare chest is shown without a NextRewards section, because no level was reached.
            Assert.False(Shown(Ended + "LevelUpChestPanel/ChestObtained(Clone)/NextRewards"));
            Assert.True(GameHost.Tap(Ended + "LevelUpChestPanel/ChestObtained(Clone)/CloseButton"));
            // Short of a level: no level-up screen and no bonus.
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.Level));
            Assert.Equal(0, SaveGameManager.DamageBonus);
            Assert.False(Shown(Ended + "SecondPanel/PropertyUI"));

            WaitFor(Ended + "SecondPanel/DoubleButton", 5);
            Assert.True(GameHost.Tap(Ended + "SecondPanel/DoubleButton"));
            // The video button brings the balance to three times the round's coins, so it adds
            // twice the amount paid.
            Assert.Equal(3 * coins, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins));
            Assert.False(Shown(Ended + "SecondPanel/DoubleButton"));

            WaitFor(Ended + "SecondPanel/ExitButton", 10);
            Assert.True(GameHost.Tap(Ended + "SecondPanel/ExitButton"));
            GameHost.Wait(3);
            // The currency bar shows the coins padded to five digits, for example 150 as 00150.
            Assert.Contains(Main + "CurrencyBar/Currency/Coins: \"" + (3 * coins).ToString("00000"), GameHost.Screen());
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    
        [Fact]
        public void EnoughXPRaisesTheLevelShowsItsRewardsAndAppliesTheBonuses()
        {
            LaunchToMenu();
            // Progress of 99 before the round lets the round's XP reach level 2.
            PlayerProfile.SetStat(PlayerProfileStats.SubLevelProgress, 99);
            PlayRoundToItsEnd();
            Assert.Equal(2, PlayerProfile.GetStatInt(PlayerProfileStats.Level));
            var xpStats = dalratra.Singleton<OutOfGameXPStats>.Instance;
            // Gems start at 0, so the balance equals level 2's gem reward; the level also gives
            // one common chest.
            Assert.Equal(xpStats.GetGemRewardForLevel(2), SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Gems));
            Assert.Equal(1, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.CommonChests));

            Assert.True(GameHost.Tap(Ended + "StartPanel/ContinueButton"));
            const string Next = Ended + "LevelUpChestPanel/ChestObtained(Clone)/NextRewards/";
            WaitFor(Next + "Coins", 10);
            var screen = GameHost.Screen();
            Assert.Contains(Next + "Coins/Amount: \"" + xpStats.GetCoinRewardForLevel(2) + "\"", screen);
            Assert.Contains(Next + "CommonChest", screen);
            // The ability the next level unlocks (Hook at 3) and the rune slot.
            Assert.Contains(Next + "HookAbility: \"Hook\"", screen);
            Assert.DoesNotContain(Next + "SlamAbility", screen);
            Assert.Contains(Next + "RuneSlot: \"RUNE_SLOT\"", screen);
            // The bonus is still 0 while the chest panel is open; it is applied only after the
            // panel closes.
            Assert.Equal(0, SaveGameManager.DamageBonus);
            Assert.True(GameHost.Tap(Ended + "LevelUpChestPanel/ChestObtained(Clone)/CloseButton"));
            WaitFor(Ended + "SecondPanel/ExitButton", 10);
            Assert.Equal("2", Text(Ended + "SecondPanel/DialLevelText"));
            // The bonus applied is the step between level 1 and level 2, not level 2's full value.
            Assert.Equal(xpStats.GetDamageBonusForLevel(2) - xpStats.GetDamageBonusForLevel(1), SaveGameManager.DamageBonus);
            Assert.Equal(xpStats.GetHealthBonusForLevel(2) - xpStats.GetHealthBonusForLevel(1), SaveGameManager.HealthBonus);
            Assert.Contains(Ended + "SecondPanel/PropertyUI/AttackObj/AttackText: \"+" + SaveGameManager.DamageBonus + "%\"", GameHost.Screen());
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    
        [Fact]
        public void TheVideoBonusSetsTheFFALevelOncePerMatch()
        {
            LaunchToMenu();
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            GameHost.Wait(1);
            const string buff = Hud + "GameplayButtons/BuffButton";
            // Before the video, the buff button is shown and the player's level is 1.
            Assert.Contains(buff + " [button] \"VIDEO_BUFF\"", GameHost.Screen());
            Assert.Equal(1, PlayerController.localInstance.level);
            Assert.True(GameHost.Tap(buff));
            // The video sets the level to the configured buff value and counts one ad click.
            Assert.Equal(SaveGameManager.BuffVideo, PlayerController.localInstance.level);
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.ClickMainBuffAdvertCount));
            Assert.False(Shown(buff));
            GameHost.Wait(5);
            // The button stays hidden after five more seconds and the free-for-all flag is set, so
            // the bonus is offered once per match.
            Assert.False(Shown(buff));
            Assert.True(VideoBuffButton.isWatchedVideoBuffInFreeForAll);
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    
        [Fact]
        public void InInfinitiTheVideoBlocksForTheOnlineInvincibleTimeFromTheVideo()
        {
            // Four seconds of invincibility; Infiniti is unlocked at level 1 and holds one player
            // per room.
            Yodo1U3dUtils.OnlineConfig["InvincibleTime"] = "4";
            Yodo1U3dUtils.OnlineConfig["MoreModeUnlockLevel"] = "1";
            Yodo1U3dUtils.OnlineConfig["PlayersperRoomInfiniti"] = "1";
            LaunchToMenu();
            Assert.True(GameHost.Tap(Main + "MainMenu/MoreModeButton"));
            Assert.True(GameHost.Tap(Main + "MoreModes/ModeList/Infiniti/SelectButton"));
            GameHost.Wait(1);
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            GameHost.Wait(2);
            Assert.True(GameHost.Tap(Hud + "GameplayButtons/BuffButton"));
            var me = Player.instances.Find(p => p.controller == PlayerController.localInstance);
            // Past the Play button's four seconds the block holds; four seconds from the video it ends.
            GameHost.Wait(3);
            Assert.Equal(Player.BlockState.Blocking, me.blockState);
            // At about 4.5 seconds after the video, the four seconds have passed and blocking
            // stops.
            GameHost.Wait(1.5f);
            Assert.Equal(Player.BlockState.NotBlocking, me.blockState);
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        [Fact]
        public void MoreModesLocksByLevelChangesTheSavedModeAndShowsHelp()
        {
            const string modes = Main + "MoreModes/ModeList/";
            LaunchToMenu();
            // Level 4 keeps Infiniti locked, so only its help button and unlock level are shown.
            PlayerProfile.SetStat(PlayerProfileStats.Level, 4);
            Assert.True(GameHost.Tap(Main + "MainMenu/MoreModeButton"));
            var screen = GameHost.Screen();
            Assert.Contains(modes + "FreeForAll/Current", screen);
            Assert.Contains(modes + "Infiniti/Locked/UnlockLevel", screen);
            Assert.DoesNotContain(modes + "Infiniti/SelectButton", screen);
            Assert.True(GameHost.Tap(modes + "Infiniti/HelpButton"));
            // Infiniti's help popup shows the title of entry 3 in the help stats.
            Assert.Contains("Popups/LongSingleOption/Title: \"" + GameModeHelpPopupsStats.Instance.stats[3].title + "\"", GameHost.Screen());
            Assert.True(GameHost.Tap("UIContainer/Canvas_AlwaysInFront/Popups/LongSingleOption/ConfirmButton"));
            // Level 5 is set before quitting, so the restart loads Infiniti unlocked.
            PlayerProfile.SetStat(PlayerProfileStats.Level, 5);
            GameHost.Quit();

            Restart();
            LaunchToMenu();
            Assert.True(GameHost.Tap(Main + "MainMenu/MoreModeButton"));
            Assert.False(Shown(modes + "Infiniti/Locked"));
            Assert.True(GameHost.Tap(modes + "Infiniti/SelectButton"));
            GameHost.Wait(1);
            Assert.Equal(GameModeManager.GameMode.INFINITI, GameModeManager.instance.gameMode);
            // The chosen mode is saved as its integer value in the prefs key.
            Assert.Equal((int)GameModeManager.GameMode.INFINITI, PlayfabPrefs.GetInt("SaveGameModeKey"));
            // The player takes the mode's locked health, full.
            var me = Player.instances.Find(p => p.controller == PlayerController.localInstance);
            // The player's health is full at the mode's locked maximum.
            Assert.Equal(me.maxHealth, me.health);
            Assert.False(Shown(Main + "MoreModes"));
            Assert.True(EngineHost.FindPath(modes + "Infiniti/Current").activeSelf);
            Assert.False(EngineHost.FindPath(modes + "FreeForAll/Current").activeSelf);
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    
        [Fact]
        public void AMedalOfTheRoundShowsInTheHudAndAtTheEndWithItsXPForThatRoundOnly()
        {
            LaunchToMenu();
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            GameHost.Wait(1);
            // A bomb that kills two players calls this on its thrower.
            PlayerController.localInstance.RpcCheckForBombKillMedal(2);
            GameHost.Wait(0.2f);
            Assert.Contains(Hud + "Medals/MedalUIParent/Medal(Clone)/Name: \"MEDAL_DoubleBomb\"", GameHost.Screen());
            WaitFor(Hud + "GamePreEnded/FfaHierarchy/Text", 20);
            WaitFor(Ended + "StartPanel/ContinueButton", 10);
            int total = TotalXP();
            // The round's XP is its placing XP plus the medal's XP reward; TotalXP also covers a
            // level-up during the round.
            Assert.Equal(RoundXP() + dalratra.Singleton<MedalTypesStats>.Instance.statsById["DoubleBomb"].XPReward, total);

            Assert.True(GameHost.Tap(Ended + "StartPanel/ContinueButton"));
            for (float t = 0; t < 15 && !Shown(Ended + "SecondPanel/ExitButton"); t += 0.5f)
            {
                // Closes any chest panel that appears, until Exit shows.
                GameHost.Tap(Ended + "LevelUpChestPanel/ChestObtained(Clone)/CloseButton");
                GameHost.Wait(0.5f);
            }
            Assert.Contains(Ended + "SecondPanel/MedalScroll/MedalParent/Medal(Clone)/Amount: \"x1\"", GameHost.Screen());
            // The current XP text shows the saved progress within the current level.
            Assert.Equal(PlayerProfile.GetStatInt(PlayerProfileStats.SubLevelProgress).ToString(), Text(Ended + "SecondPanel/CurrentXPText"));

            // The next round starts with no medals: its XP is its placing's only.
            Assert.True(GameHost.Tap(Ended + "SecondPanel/ExitButton"));
            GameHost.Wait(3);
            PlayRoundToItsEnd();
            // The second round adds only its placing XP, because the medal's XP is not carried
            // into it.
            Assert.Equal(total + RoundXP(), TotalXP());
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        // The XP a finished free-for-all round gives for the local player's placing.
        static int RoundXP()
        {
            var rewards = dalratra.Singleton<RewardsPerRoundStats>.Instance;
            // The list index is used directly as the array index, so first place (index 0) reads
            // xpForFFAPositions[0].
            return rewards.xpForFinishingFFA + rewards.xpForFFAPositions[Controller.instances.IndexOf(PlayerController.localInstance)];
        }

        static int TotalXP()
        {
            int xp = PlayerProfile.GetStatInt(PlayerProfileStats.SubLevelProgress);
            // Adds the XP that each level below the current one needed to the progress within the
            // current level; at level 2 with 30 progress the total is GetXPToLevel(1) + 30.
            for (int level = 1; level < PlayerProfile.GetStatInt(PlayerProfileStats.Level); level++) xp += dalratra.Singleton<OutOfGameXPStats>.Instance.GetXPToLevel(level);
            return xp;
        }
    }
}
