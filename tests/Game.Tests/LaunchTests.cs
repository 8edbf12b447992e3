/*
 * Each test drives the game through GameHost as a player would, by tapping object paths, typing
 * into fields, waiting in game seconds and reading GameHost.Screen(), whose lines take the form
 * `path [kind] "text"` or `path: "text"`. Remote switches are set in Yodo1U3dUtils.OnlineConfig
 * before the launch that reads them. A second start within one test is GameHost.Quit followed by
 * Restart: objects and statics go, but the files under the temporary persistent path stay, so the
 * second launch reads what the first one saved.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The launch, the main menu and the nickname: driven through the host as the player does (tap, type, wait, read the screen).
    public class LaunchTests : GameTest
    {
        [Fact]
        public void ConsentThenTutorialThenMainMenu()
        {
            GameHost.Start();
            // Before any tap, the privacy scene already shows its Play button.
            Assert.Contains(Agree + " [button] \"Play\"", GameHost.Screen());
            // The tap lands, but without the consent toggle the game stays in the Privacy scene.
            Assert.True(GameHost.Tap(Agree));
            Assert.Equal("Privacy", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            Assert.True(GameHost.Tap(Consent));
            Assert.True(GameHost.Tap(Agree));
            GameHost.Wait(5);
            // On a fresh save without OpenSkipTutorial, the tutorial tips appear with no Skip
            // button and no main menu.
            Assert.True(Shown("UIContainer/Canvas_HUD/Tutorial/Tips/Des"));
            Assert.False(Shown(Main + "MainMenu/PlayButton"));
            Assert.False(Shown("Tutorial/SkipButton"));
            NoExceptions();

            Restart();
            // The first run never finished the tutorial, so it plays again; this time
            // OpenSkipTutorial offers Skip, and skipping reaches the menu, which asks for a
            // nickname.
            LaunchAndSkipTutorial();
            Assert.Contains(Main + "MainMenu/PlayButton [button] \"Play\"", GameHost.Screen());
            Assert.True(Shown(Main + "SetNickName"));
            NoExceptions();
        }

        [Fact]
        public void SecondStartKeepsTheProgressOfTheFirst()
        {
            LaunchAndSkipTutorial();
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Coins, 250);
            // Quitting before Restart means whatever the game writes on quitting is on disk for
            // the second start.
            GameHost.Quit();

            Restart();
            // The second start runs without OpenSkipTutorial, so reaching the menu relies on the
            // saved progress alone.
            Yodo1U3dUtils.OnlineConfig.Clear();
            Launch();
            var screen = GameHost.Screen();
            Assert.Contains(Main + "MainMenu/PlayButton", screen);
            // The coin count shows as five zero-padded digits: 250 becomes "00250".
            Assert.Contains(Main + "CurrencyBar/Currency/Coins: \"00250\"", screen);
            Assert.DoesNotContain("Tutorial", screen);
            Assert.DoesNotContain(Main + "SetNickName", screen);
            NoExceptions();
        }

        [Fact]
        public void WithoutNetworkTheSplashShowsItsPopupAndQuitsOnYes()
        {
            // This is set before Launch so the splash sees no network; Launch's five-second wait
            // then ends still in the Splash scene.
            Application.internetReachability = NetworkReachability.NotReachable;
            Launch();
            Assert.Equal("Splash", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Contains("Canvas/Popups/SingleOption/Title: \"NETWORK_DISABLE\"", GameHost.Screen());
            Assert.True(GameHost.Tap("Canvas/Popups/SingleOption/ConfirmButton"));
            // The confirm button only asks the host to quit, which EngineHost records instead of
            // ending the process.
            Assert.True(EngineHost.QuitRequested);
            NoExceptions();
        }

        [Fact]
        public void NavButtonsSwitchTheShownScreen()
        {
            LaunchAndSkipTutorial();
            // The trailing newline matches only the line for that object itself, not a child whose
            // path begins the same way.
            Assert.True(Shown(Main + "CurrencyBar/Currency\n") && Shown(Main + "OptionButtons\n"));
            Assert.False(Shown(Main + "Chest/Title"));
            Assert.True(GameHost.Tap(Main + "Nav/ChestButton"));
            // Each switch gets two seconds before the screen is read again.
            GameHost.Wait(2);
            Assert.True(Shown(Main + "Chest/Title"));
            Assert.False(Shown(Main + "MainMenu/PlayButton"));
            Assert.True(GameHost.Tap(Main + "Nav/UpgradesButton"));
            GameHost.Wait(2);
            Assert.True(Shown(Main + "Upgrades/Title"));
            Assert.False(Shown(Main + "Chest/Title"));
            // The shown screen's button takes no press; Battle leads back to Play.
            Assert.Contains(Main + "Nav/UpgradesButton [button, off]", GameHost.Screen());
            Assert.True(GameHost.Tap(Main + "Nav/MainMenuButton"));
            GameHost.Wait(2);
            Assert.True(Shown(Main + "MainMenu/PlayButton"));
            NoExceptions();
        }

        [Fact]
        public void ReleaseNotesOpenAndClose()
        {
            LaunchAndSkipTutorial();
            Assert.False(Shown(Main + "ReleaseNotes"));
            Assert.True(GameHost.Tap(Main + "OptionButtons/ReleaseNotesButton"));
            // Only the note's first line is compared, as the start of the quoted text.
            Assert.Contains(Main + "ReleaseNotes/Notes: \"" + ReleaseNotes.Instance.GetReleaseNote().Split('\n')[0], GameHost.Screen());
            Assert.True(GameHost.Tap(Main + "ReleaseNotes/CloseButton"));
            Assert.False(Shown(Main + "ReleaseNotes"));
            // Closing stores the build date under ReleaseNotesShown.
            Assert.Equal(CurrentBundleVersion.BuildDate, PlayfabPrefs.GetString("ReleaseNotesShown"));
            NoExceptions();
        }

        [Fact]
        public void AQueuedPopupShowsAfterTheOneBeforeItCloses()
        {
            LaunchAndSkipTutorial();
            // The popups are queued through the controller directly, not by taps.
            var popups = MenuManager.instance.popupController;
            var closed = new List<string>();
            popups.PopupOrQueue(new PopupMessageBase.PopupInfo("FIRST", null, "one", "OK", PopupWindowContainer.PopupIDs.SingleOption, () => closed.Add("first")));
            // Here the action sits one argument later than in the first popup, and it runs on
            // Cancel.
            popups.PopupOrQueue(new PopupMessageBase.PopupInfo("SECOND", null, "two", "OK", PopupWindowContainer.PopupIDs.Default, null, () => closed.Add("second")));
            Assert.Contains(Popups + "SingleOption/Title: \"FIRST\"", GameHost.Screen());
            // The second popup waits in the queue while the first is open.
            Assert.False(Shown("Popups/Default/"));

            Assert.True(GameHost.Tap(Popups + "SingleOption/ConfirmButton"));
            Assert.Contains(Popups + "Default/Title: \"SECOND\"", GameHost.Screen());
            Assert.False(Shown("Popups/SingleOption/"));
            Assert.True(GameHost.Tap(Popups + "Default/CancelButton"));
            Assert.False(Shown("UIContainer/Canvas_AlwaysInFront/Popups"));
            // The actions run in the order the popups closed.
            Assert.Equal(new[] { "first", "second" }, closed);
        }

        [Fact]
        public void UpgradeBadgeShowsOnlyWhilePowerGelCoversAnUpgrade()
        {
            LaunchAndSkipTutorial();
            // A fresh save has no power gel, so no badge shows.
            Assert.False(Shown(Main + "MainMenu/UpgradeBadge"));
            GameHost.Quit();

            Restart();
            Yodo1U3dUtils.OnlineConfig.Clear();
            GameHost.Start();
            GameHost.Tap(Consent);
            GameHost.Tap(Agree);
            // Half a second into the load, the gel is added while the splash is still loading,
            // before the five-second wait that reaches the menu.
            GameHost.Wait(0.5f);
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.PowerBlobs, 100000);
            GameHost.Wait(5);
            // A count beginning with 1 to 9 means at least one upgrade is covered.
            Assert.Matches("UpgradeBadge/Count: \"[1-9]", GameHost.Screen());
            NoExceptions();
        }

        [Fact]
        public void SetNickNameSavesTheCappedNameAndTheProfileShowsIt()
        {
            LaunchAndSkipTutorial();
            // The name is trimmed and then cut to eight characters: "  Alexander the Great "
            // becomes "Alexande".
            Assert.True(GameHost.Type(Main + "SetNickName/NameField", "  Alexander the Great "));
            Assert.True(GameHost.Tap(Main + "SetNickName/OkButton"));
            Assert.Equal("Alexande", SaveGameAccountInfo.Instance.DisplayName);
            // The same name lands in the account save, in PlayerPrefs and on the local player.
            Assert.Equal("Alexande", PlayerPrefs.GetString("name"));
            Assert.Equal("Alexande", PlayerController.localInstance.playerNameString);
            var screen = GameHost.Screen();
            Assert.Contains("Profile/LevelIcon/LevelIcon(Clone)/NameText: \"Alexande\"", screen);
            Assert.Contains("MainMenu/Profile/Name: \"Alexande\"", screen);
            Assert.DoesNotContain(Main + "SetNickName", screen);
            NoExceptions();
        }

        [Fact]
        public void ANameWithAListedWordIsMasked()
        {
            LaunchAndSkipTutorial();
            Assert.True(GameHost.Type(Main + "SetNickName/NameField", "bullshit"));
            Assert.True(GameHost.Tap(Main + "SetNickName/OkButton"));
            // The stored name is the masked form, not the typed word.
            Assert.Equal("*******", SaveGameAccountInfo.Instance.DisplayName);
            NoExceptions();
        }

        [Fact]
        public void ABlankNameWithNoShownNameChangesNothing()
        {
            LaunchAndSkipTutorial();
            string before = SaveGameAccountInfo.Instance.DisplayName;
            Assert.True(GameHost.Type(Main + "SetNickName/NameField", "   "));
            Assert.True(GameHost.Tap(Main + "SetNickName/OkButton"));
            Assert.Equal(before, SaveGameAccountInfo.Instance.DisplayName);
            // A blank field with no shown name leaves the panel open.
            Assert.True(Shown(Main + "SetNickName/OkButton"));

            // Writing straight into the ShownName text gives the panel a name to fall back on;
            // with the field still blank, OK then stores that name.
            EngineHost.FindPath(Main + "SetNickName/ShownName").GetComponent<Text>().text = "Blobby";
            Assert.True(GameHost.Tap(Main + "SetNickName/OkButton"));
            Assert.Equal("Blobby", SaveGameAccountInfo.Instance.DisplayName);
            NoExceptions();
        }
    }
}
