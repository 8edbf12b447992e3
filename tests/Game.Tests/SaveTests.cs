/*
 * Round-trips player progress through the save file and checks how loading handles edge cases.
 * StartGame adds the managers and then runs the load step. WriteProgress sets coins, chests, an
 * item, prefs, a stat and a nickname, then saves. The tests call Restart between a write and a
 * second StartGame, so their asserts run after a fresh load. AssertProgressGone is shared by the
 * reset test, which runs it both before and after a restart.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveTests : GameTest
    {
        /// <summary>
        /// The save sits under the base class's persistentPath. The tests read this file's bytes
        /// directly and overwrite it to hand the loader an empty or foreign file.
        /// </summary>
        string SaveFile { get { return Path.Combine(persistentPath, "savegame.data"); } }

        // The game's start: the managers its scene holds, then PlayfabManager loads the save file.
        static void StartGame()
        {
            var managers = new GameObject("Managers");
            managers.AddComponent<RewardTaskManager>();
            managers.AddComponent<ForgeManager>();
            managers.AddComponent<Yodo1SdkManager>();
            // RunPlayfab comes after the three AddComponent calls, so the managers already exist
            // when the load step runs.
            RunPlayfab("LoadSaveGame");
        }

        /// <summary>
        /// Touches each kind of saved state, then ends with SaveGameManager.Save. The first test's
        /// asserts match these values one to one: 250 coins, 2 rare chests, HAT_Crown of class hat,
        /// ability 3, colour Red, level 7 and nickname Knight.
        /// </summary>
        static void WriteProgress()
        {
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Coins, 250);
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.RareChests, 2);
            SaveGameInventory.Instance.AddItem(new ShopItemInfo { itemID = "HAT_Crown", itemClass = "hat", displayName = "Crown" });
            PlayfabPrefs.SetInt("abilityChoice1", 3, true);
            PlayfabPrefs.SetString("colourChoice", "Red", true);
            PlayerProfile.SetStat(PlayerProfileStats.Level, 7);
            // The callback ignores its result. The name is only checked through
            // SaveGameAccountInfo after the reload.
            PlayfabManager.instance.AttemptSetNickname("Knight", (name, ok, taken, code) => { });
            SaveGameManager.Save();
        }

        [Fact]
        public void ProgressIsThereAfterAFreshLoadAndTheFileIsEncoded()
        {
            StartGame();
            WriteProgress();
            // Every assert below follows Restart and a second StartGame, so they check the values
            // as they stand after loading.
            Restart();
            StartGame();

            Assert.Equal(250, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins));
            Assert.Equal(2, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.RareChests));
            Assert.Equal("hat", SaveGameInventory.Instance.GetItem("HAT_Crown").ItemClass);
            Assert.Equal(3, PlayfabPrefs.GetInt("abilityChoice1"));
            Assert.Equal("Red", PlayfabPrefs.GetString("colourChoice"));
            Assert.Equal(7, PlayerProfile.GetStatInt(PlayerProfileStats.Level));
            Assert.Equal("Knight", SaveGameAccountInfo.Instance.DisplayName);
            // Latin1 maps each byte to one char, so any file content becomes a searchable string.
            // The type name must appear, but neither a JSON "keys" property nor the item ID may
            // appear as plain text.
            string bytes = Encoding.Latin1.GetString(File.ReadAllBytes(SaveFile));
            Assert.Contains("SaveGameInventory", bytes);
            Assert.DoesNotContain("\"keys\"", bytes);
            Assert.DoesNotContain("HAT_Crown", bytes);
        }

        // The account form adds the details to an anonymous login; the debug panel's reset wipes the save and starts over
        // from the splash, with the tutorial again.
        [Fact]
        public void AccountDetailsAreAddedAndResetStartsOverOnAnEmptySave()
        {
            const string Settings = Main + "Settings/";
            // Written into the online config before LaunchToMenu, so the value is in place when
            // the menu comes up.
            Yodo1U3dUtils.OnlineConfig["ShowDebug"] = "true";
            LaunchToMenu();
            WriteProgress();
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            Assert.True(GameHost.Tap(Settings + "AccountButton"));
            Assert.True(GameHost.Type(Main + "AccountLogin/UserName", "knight1"));
            Assert.True(GameHost.Tap(Main + "AccountLogin/SubmitButton"));
            Assert.Equal("knight1", SaveGameAccountInfo.Instance.UserName);
            // Submitting closes the settings panel. Reopening it no longer offers AccountButton
            // once a user name is set.
            Assert.False(Shown(Settings));
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            Assert.False(Shown(Settings + "AccountButton"));

            // Each of the ten MusicButton taps is asserted to land before ResetButton is tapped.
            for (int i = 0; i < 10; i++) Assert.True(GameHost.Tap(Settings + "MusicButton"));
            Assert.True(GameHost.Tap(Settings + "DebugPanel/ResetButton"));
            // The five-second wait covers the splash. The tutorial's SkipButton showing is the
            // sign that the game started over.
            GameHost.Wait(5);
            Assert.True(Shown(Hud + "Tutorial/SkipButton"));
            AssertProgressGone();
            NoExceptions();
            // The check runs twice: once on the live state right after reset, then after a restart
            // and load, so the wiped state must also be what is on disk.
            Restart();
            StartGame();
            AssertProgressGone();
        }

        // None of WriteProgress's progress is left (a new start writes its own first values).
        static void AssertProgressGone()
        {
            Assert.Equal(0, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins));
            Assert.Null(SaveGameInventory.Instance.GetItem("HAT_Crown"));
            Assert.NotEqual(3, PlayfabPrefs.GetInt("abilityChoice1"));
            Assert.NotEqual(7, PlayerProfile.GetStatInt(PlayerProfileStats.Level));
            // A null user name and an empty one both pass.
            Assert.Equal("", SaveGameAccountInfo.Instance.UserName ?? "");
            Assert.NotEqual("Knight", SaveGameAccountInfo.Instance.DisplayName);
        }

        [Fact]
        public void MissingOrEmptyFileLoadsNothingAndAFileOfAnotherTypeIsRefused()
        {
            // No save has been written yet in this test, so the first load meets no file and coins
            // read 0.
            StartGame();
            Assert.Equal(0, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins));
            // A zero-length file is loaded directly. The level stat must stay undefined rather
            // than take any value.
            File.WriteAllBytes(SaveFile, new byte[0]);
            SaveGameManager.Load();
            Assert.False(PlayerProfile.GetIsStatDefined(PlayerProfileStats.Level));

            // A BinaryFormatter stream whose root is an ArrayList holding only the text
            // SaveGameInventory. The type name appears in the bytes as it would in a real save,
            // yet Load must reject the stream with SerializationException.
            using (var file = File.Create(SaveFile)) new BinaryFormatter().Serialize(file, new ArrayList { "SaveGameInventory" });
            Assert.Throws<SerializationException>(() => SaveGameManager.Load());
        }
    }
}
