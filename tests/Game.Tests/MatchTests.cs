using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    // The match against bots, the fight, emotes, death/respawn/pause/quit and the novice tutorial: driven through the host.
    public class MatchTests : GameTest
    {
        const string Buttons = Hud + "GameplayButtons/";
        readonly ITestOutputHelper output;
        public MatchTests(ITestOutputHelper output) { this.output = output; }

        // What the more-modes panel does on choosing a mode (MoreModePanel.AsyncChangeMode).
        static void ChooseMode(GameModeManager.GameMode mode)
        {
            GameModeManager.instance.ChangeGameMode(mode);
            PlayerController.localInstance.ResetPropForMode(mode);
            PlayerController.localInstance.CheckBuffVideoIsShow();
        }

        static void Play(int roomSize, Action onMenu = null)
        {
            Yodo1U3dUtils.OnlineConfig["MinPlayersperRoomConfig"] = roomSize.ToString();
            Yodo1U3dUtils.OnlineConfig["MaxPlayersperRoomConfig"] = roomSize.ToString();
            LaunchAndSkipTutorial();
            onMenu?.Invoke();
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            GameHost.Wait(2);
        }

        static Player Me() { return Player.instances.First(p => p.controller == PlayerController.localInstance); }
        static Player[] Bots() { return Player.instances.Where(p => p.controller.isBot).ToArray(); }

        [Fact]
        public void FreeForAllFillsTheRoomWithBotsAndEndsWhenTheTimerRunsOut()
        {
            Yodo1U3dUtils.OnlineConfig["GameTotalTime"] = "20";
            Play(2, () => GameHost.Wait(20));
            Assert.Equal(2, Controller.instances.Count);
            Assert.Equal(1, Controller.instances.Count(c => c.isBot));
            Assert.Matches("GameTimer/TimerText: \"00:1[0-9]\"", GameHost.Screen());
            Assert.False(PhotonGameController.instance.isGameEnded);

            GameHost.Wait(19);
            Assert.True(PhotonGameController.instance.isGameEnded);
            Assert.Contains(Hud + "GameTimer/TimerText: \"00:00\"", GameHost.Screen());
            Assert.True(GamePreEndedPopup.instance.ffaHierarchy.activeSelf);
            NoExceptions();
            // After the banner's delay the HUD's controls go and the end-of-round screen is filled.
            GameHost.Wait(DefaultVariables.Instance.GetFloat("DelayBeforeShowingEORScreen") + 0.5f);
            Assert.False(HUDManager.instance.playerControlsHierarchy.activeSelf);
            // The round survived is the time alive: not the 20 seconds the player stood in the menu before it nor the banner after it,
            // on the end screen as in the profile.
            Assert.False(PlayerController.localInstance.isDead);
            int alive = PlayerProfile.GetStatInt(PlayerProfileStats.TimePlayedInSeconds);
            Assert.InRange(alive, 19, 20);
            Assert.Contains(Hud + "GameEndedPopup/StartPanel/TimeAliveAmountText: \"00:" + alive + "\"", GameHost.Screen());
        }

        [Theory]
        [InlineData(GameModeManager.GameMode.INFINITI, "PlayersperRoomInfiniti", 4, 0f)]
        [InlineData(GameModeManager.GameMode.TEAM_5V5, "PlayersperRoomTEAM5V5", 8, 10f)]
        public void InfinitiAnd5v5StartWithTheirOwnRoomSizes(GameModeManager.GameMode mode, string sizeKey, int size, float pregame)
        {
            Yodo1U3dUtils.OnlineConfig[sizeKey] = size.ToString();
            LaunchAndSkipTutorial();
            ChooseMode(mode);
            Assert.True(GameHost.Tap(Main + "MainMenu/PlayButton"));
            GameHost.Wait(2 + pregame);
            Assert.Equal(mode, GameModeManager.instance.gameMode);
            Assert.Equal(size, Controller.instances.Count);
            if (mode == GameModeManager.GameMode.TEAM_5V5)
            {
                Assert.Equal(size / 2, Controller.instances.Count(c => c.team == 0));
                // The map's flag scores for the team holding it: the round ends with a winner.
                GameHost.Wait(DefaultVariables.Instance.GetInt("GameTime5v5"));
                for (float t = 0; t < 10 && !Shown(Hud + "GameEndedPopup/StartPanel/ContinueButton"); t += 0.5f) GameHost.Wait(0.5f);
                Assert.Matches("GameEndedPopup/StartPanel/.*: \"GAMEEND_(WIN|LOSE)\"", GameHost.Screen());
            }
            NoExceptions();
        }

        // Where the screen's arena lines show the first player or pickup whose line starts with `line`, on the ground; null when none is shown.
        static Vector3? ShownAt(string line)
        {
            var at = Regex.Match(GameHost.Screen(), Regex.Escape("\n  " + line) + @"[^\n]* at \(([-\d.]+), [-\d.]+, ([-\d.]+)\)");
            if (!at.Success) return null;
            return new Vector3(float.Parse(at.Groups[1].Value, CultureInfo.InvariantCulture), 0f, float.Parse(at.Groups[2].Value, CultureInfo.InvariantCulture));
        }

        // Walks the local player with the move stick toward the point until it is within the distance.
        static void WalkTo(Func<Vector3> target, float distance, float seconds = 10f)
        {
            for (float t = 0; t < seconds && !PlayerController.localInstance.isDead; t += 0.1f)
            {
                Vector3 to = target() - Me().position;
                to.y = 0f;
                // The stick hides when a tutorial step hands over to the buttons.
                if (to.magnitude < distance || !GameHost.Drag(Hud + "PlayerControls/MoveStick", new Vector2(to.x, to.z))) break;
                GameHost.Wait(0.1f);
            }
            GameHost.Release(Hud + "PlayerControls/MoveStick");
        }

        [Fact]
        public void DashBlockAndAttackHitABotInReach()
        {
            PlayWithAbility("", 0);
            var me = Me();
            var bot = Bots().Single();
            Assert.True(GameHost.Tap(Buttons + "Ability1Button"));
            Assert.True(me.isDashing);
            GameHost.Wait(DashAbilityStats.Instance.GetDashTime(PlayerController.localInstance.abilityLevel) + 0.1f);
            Assert.False(me.isDashing);

            WalkTo(() => ShownAt("player \"" + bot.controller.playerNameString + "\"").Value, me.scaledAttackRange(1) + bot.scaledRadius);
            Assert.True(GameHost.Tap(Buttons + "BlockButton"));
            Assert.Equal(Player.BlockState.Blocking, me.blockState);
            float before = bot.health;
            Assert.True(GameHost.Tap(Buttons + "AttackButton"));
            GameHost.Wait(0.5f);
            Assert.True(bot.health < before, bot.health + " of " + before);
            Assert.Contains(Hud + "damageText(Clone): \"" + Mathf.RoundToInt(before - bot.health), GameHost.Screen());
            GameHost.Wait(DefaultVariables.Instance.GetFloat(StaticStrings.VariablesKeys.BlockDuration));
            Assert.Equal(Player.BlockState.NotBlocking, me.blockState);
            NoExceptions();
        }

        // Drags the ability button toward the point and lets go: the ability goes that way.
        static void Aim(string button, Vector3 at)
        {
            Vector3 to = at - Me().position;
            Assert.True(GameHost.Drag(Buttons + button, new Vector2(to.x, to.z)));
            Assert.True(GameHost.Release(Buttons + button));
        }

        // Plays against one bot with the ability of the list entry in the first slot, chosen on the ability screen after the
        // debug panel's level-ups that unlock it.
        static void PlayWithAbility(string entry, int levelUps)
        {
            if (levelUps > 0) Yodo1U3dUtils.OnlineConfig["ShowDebug"] = "true";
            Play(2, () =>
            {
                if (levelUps > 0)
                {
                    OpenDebugPanel();
                    for (int i = 0; i < levelUps; i++) Assert.True(GameHost.Tap(Debug + "AddLevelButton"));
                    Assert.True(GameHost.Tap(Main + "Settings/CloseButton"));
                }
                Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
                Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/Slot1Button"));
                Assert.True(GameHost.Tap(Main + "Upgrades/Abilities/ChangeButton"));
                Assert.True(GameHost.Tap(Abilities + entry));
                Assert.True(GameHost.Tap(Main + "AbilitySelect/Info/EquipButton"));
                Assert.True(GameHost.Tap(Main + "Nav/MainMenuButton"));
                GameHost.Wait(1);
            });
        }

        // Releases a fireball from the first ability button toward the point: the one that then flies out from the player.
        static Fireball ThrowFireball(Vector3 at)
        {
            var flying = Fireball.instances == null ? new System.Collections.Generic.List<Fireball>() : Fireball.instances.ToList();
            Aim("Ability1Button", at);
            GameHost.Wait(0.3f);
            return Fireball.instances.Except(flying).Single();
        }

        // A fireball released toward the wall round the arena (44 to 46 out) from farther than its range (speed × lifetime) is
        // gone at the end of its lifetime; from within range it goes out on the wall; the next one, released at the bot, hurts it
        // and goes out.
        [Fact]
        public void AFireballStopsOnAWallAndOnTheBotInItsPath()
        {
            PlayWithAbility("#2", 0);
            float side = Mathf.Sign(Me().position.z), lifetime = FireballAbilityStats.Instance.GetLifeTime(1), speed = FireballAbilityStats.Instance.GetSpeed(1);
            Assert.True(44f - Mathf.Abs(Me().position.z) > speed * lifetime + 1f);
            var fireball = ThrowFireball(Me().position + new Vector3(0f, 0f, side));
            GameHost.Wait(lifetime - 0.5f);
            Assert.True(fireball.gameObject.activeSelf);
            GameHost.Wait(0.5f);
            Assert.True(fireball == null);

            WalkTo(() => new Vector3(Me().position.x, 0f, side * 36f), 1f);
            GameHost.Wait(FireballAbilityStats.Instance.GetCooldown(1));
            fireball = ThrowFireball(Me().position + new Vector3(0f, 0f, side));
            GameHost.Wait((44f - Mathf.Abs(Me().position.z)) / speed);
            Assert.False(fireball.gameObject.activeSelf);
            Assert.InRange(Mathf.Abs(fireball.transform.position.z), 43f, 46f);

            GameHost.Wait(FireballAbilityStats.Instance.GetCooldown(1));
            var bot = Bots().Single();
            WalkTo(() => bot.position, 5f);
            float before = bot.health;
            fireball = ThrowFireball(bot.position);
            GameHost.Wait(0.7f);
            Assert.True(bot.health < before, bot.health + " of " + before);
            Assert.False(fireball.gameObject.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void AHookPullsTheBotToThePlayer()
        {
            PlayWithAbility("#3", 2);
            var bot = Bots().Single();
            WalkTo(() => bot.position, 5f);
            float before = bot.health, distance = (bot.position - Me().position).magnitude;
            Aim("Ability1Button", bot.position);
            GameHost.Wait(1.5f);
            Assert.True(bot.health < before, bot.health + " of " + before);
            Assert.True((bot.position - Me().position).magnitude < distance - 1f, (bot.position - Me().position).magnitude + " from " + distance);
            NoExceptions();
        }

        [Fact]
        public void ASlamStunsTheBotInItsRadius()
        {
            PlayWithAbility("#4", 4);
            var bot = Bots().Single();
            WalkTo(() => bot.position, 1.5f);
            Assert.True(GameHost.Tap(Buttons + "Ability1Button"));
            bool stunned = false;
            for (int i = 0; i < 20 && !stunned; i++, GameHost.Wait(0.05f)) stunned = bot.stunPFXPlaying;
            Assert.True(stunned);
            NoExceptions();
        }

        [Fact]
        public void APickupInReachIsCollected()
        {
            Play(1);
            Vector3? at = null;
            for (int i = 0; i < 40 && at == null; i++, GameHost.Wait(0.5f)) at = ShownAt("pickup ");
            Assert.NotNull(at);
            var pickup = Pickup.instances.Single(p => p.gameObject.activeInHierarchy);
            Assert.Null(PlayerController.localInstance.currentPickup);
            WalkTo(() => at.Value, Player.collectPickupRadius * 0.5f);
            GameHost.Wait(0.2f);
            Assert.Null(ShownAt("pickup "));
            Assert.Equal(pickup, PlayerController.localInstance.currentPickup);
            Assert.Contains(Buttons + "PickupButton/LabelText: \"" + pickup.pickupName + "\"", GameHost.Screen());
            NoExceptions();
        }

        [Fact]
        public void TheEmoteShowsOverThePlayerForItsTime()
        {
            Play(1);
            Assert.True(GameHost.Tap(Hud + "EmoteMenuButton"));
            Assert.True(GameHost.Tap(Hud + "EmoteMenuButton/Emote1"));
            var emote = EngineHost.FindPath(Hud + "SpawnContainer/Emote_Cool(Clone)");
            Assert.NotNull(emote);
            Assert.True(emote.activeInHierarchy);
            float time = emote.GetComponent<Emote>().displayTime;
            GameHost.Wait(time - 0.2f);
            Assert.NotNull(EngineHost.FindPath(Hud + "SpawnContainer/Emote_Cool(Clone)"));
            GameHost.Wait(0.6f);
            Assert.Null(EngineHost.FindPath(Hud + "SpawnContainer/Emote_Cool(Clone)"));
            NoExceptions();
        }

        [Fact]
        public void DeathScreenRespawnPauseAndQuitToTheMenu()
        {
            Play(4);
            // Walks into the bots until one of them kills the player.
            for (int i = 0; i < 60 && !PlayerController.localInstance.isDead; i++)
            {
                var bot = Bots().Where(b => !b.isDead).OrderBy(b => (b.position - Me().position).sqrMagnitude).FirstOrDefault();
                if (bot) WalkTo(() => bot.position, 0.5f, 0.5f);
                GameHost.Wait(0.3f);
            }
            Assert.True(PlayerController.localInstance.isDead);
            GameHost.Wait(HUDManager.instance.deathPopup.popupDelay + 0.5f);
            var screen = GameHost.Screen();
            Assert.Contains(Hud + "DeathPopup/KillerPlayerName: \"AINAME_", screen);
            // The button takes the tap once the respawn countdown has run out, when its number goes.
            Assert.Contains(Hud + "DeathPopup/RespawnTimer: \"", screen);
            Assert.True(GameHost.Tap(Hud + "DeathPopup/RespawnButton"));
            Assert.True(PlayerController.localInstance.isDead);
            for (int i = 0; i < 20 && Shown(Hud + "DeathPopup/RespawnTimer"); i++) GameHost.Wait(0.5f);
            Assert.False(Shown(Hud + "DeathPopup/RespawnTimer"));
            Assert.True(GameHost.Tap(Hud + "DeathPopup/RespawnButton"));
            Assert.False(PlayerController.localInstance.isDead);
            Assert.True(Me().health > 0);
            // The bots that took the dead player's pips are only a little tougher: each pip adds a small share of the level's health.
            Assert.Contains(Bots(), b => b.maxHealth > b.currentStats.health);
            Assert.All(Bots(), b => Assert.InRange(b.maxHealth, b.currentStats.health, b.currentStats.health * 1.5f));
            Assert.False(Shown(Hud + "DeathPopup"));

            // Quitting while the player's spin (ability 2) runs.
            Assert.True(GameHost.Tap(Buttons + "Ability2Button"));
            Assert.True(GameHost.Tap(Hud + "PauseButton"));
            Assert.True(Shown(Hud + "PauseWindow/QuitButton"));
            int deaths = PlayerController.localInstance.deaths;
            Assert.True(deaths >= 1);
            Assert.True(GameHost.Tap(Hud + "PauseWindow/QuitButton"));
            GameHost.Wait(3);
            Assert.True(Shown(Main + "MainMenu/PlayButton"));
            Assert.Equal(deaths, PlayerProfile.GetStatInt(PlayerProfileStats.Deaths));
            Assert.Equal(1, PlayerProfile.GetStatInt(PlayerProfileStats.ExitToMenu));
            NoExceptions();
        }

        // The tutorial step shown now (each step is an object under the tutorial, active while it runs).
        static string Step()
        {
            var step = TutorialManager.instance ? TutorialManager.instance.GetComponentsInChildren<TutorialStep>().FirstOrDefault() : null;
            return step ? step.name : "";
        }

        // A first start runs move, pips, move, attack, move, the bot's fireball, dash, the player's fireball and move to the end and
        // records the tutorial as played: the menu then asks for a name, and the next start goes to the menu.
        [Fact]
        public void TheNoviceTutorialRunsItsStepsInOrderToTheEnd()
        {
            GameHost.Start();
            GameHost.Tap(Consent);
            GameHost.Tap(Agree);
            GameHost.Wait(2);
            Assert.Equal("MoveToPoint", Step());
            WalkTo(() => new Vector3(0f, 0f, -10f), 1f);
            Assert.Equal("CollectNpcPip", Step());
            // The tutorial's pip river: walk over its blobs until they have raised the level.
            while (Step() == "CollectNpcPip")
            {
                var blob = NPC.instances.Where(n => n && n.gameObject.activeInHierarchy && !n.isDead).OrderBy(n => (n.position - Me().position).sqrMagnitude).FirstOrDefault();
                Assert.NotNull(blob);
                WalkTo(() => blob.position, 0.2f, 1f);
            }
            WalkTo(() => new Vector3(-8f, 0f, 1f), 1f);
            Assert.Equal("KillBotWithAttack", Step());
            Assert.False(Shown(Hud + "PlayerControls"));
            for (int i = 0; i < 40 && Step() == "KillBotWithAttack"; i++) { GameHost.Tap(Buttons + "AttackButton"); GameHost.Wait(0.5f); }
            Assert.Equal("KillEnemy", Step());
            Assert.Contains(Hud + "Medals/MedalUIParent/Medal(Clone)/Name: \"MEDAL_FirstBlood\"", GameHost.Screen());
            WalkTo(() => new Vector3(6f, 0f, 0f), 1f);
            // The bot's fireball flies at the player and stops on touching it.
            Assert.Equal("BotWithFireball", Step());
            for (int i = 0; i < 50 && Step() == "BotWithFireball"; i++) GameHost.Wait(0.1f);
            Assert.Equal("HiddenBotWithDash", Step());
            Assert.True(TutorialManager.instance.touchTutorialFire);
            // The dash button dragged toward the marker, up and right (the step takes 16° to 90°).
            Aim("Ability1Button", new Vector3(8f, 0f, 4f));
            Assert.True(Me().isDashing);
            GameHost.Wait(1);
            // The player's own fireball, aimed at the bot, kills it.
            Assert.Equal("PlayerUseFireBall", Step());
            var bot = Bots().Single();
            for (int i = 0; i < 5 && Step() == "PlayerUseFireBall"; i++)
            {
                Aim("Ability2Button", bot.position);
                GameHost.Wait(FireballAbilityStats.Instance.GetCooldown(1));
            }
            Assert.Equal("FinishTutorial", Step());
            Assert.Contains(Hud + "Tutorial/Tips/Des: \"NoviceTutrialTips_Finish\"", GameHost.Screen()); // the tips box, now in the top-left corner
            WalkTo(() => Vector3.zero, 1f);
            Assert.Equal("Gameplay", Step());
            GameHost.Wait(3);
            Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "5th" }.Select(n => "NoviceGuide." + n + "Step"),
                Yodo1U3dAnalytics.Events.Select(e => e.EventId).Where(id => id != null && id.StartsWith("NoviceGuide.")));
            Assert.Equal(1, PlayfabPrefs.GetInt("isFinishTutorial", 0));
            Assert.True(Shown(Main + "SetNickName/OkButton"));
            NoExceptions();
            GameHost.Quit();

            Restart();
            GameHost.Start();
            GameHost.Tap(Consent);
            GameHost.Tap(Agree);
            GameHost.Wait(5);
            Assert.False(GameModeManager.instance.inTutorial);
            Assert.Equal("", Step());
            Assert.True(Shown(Main + "MainMenu/PlayButton"));
            NoExceptions();
        }
    }
}
