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
        string SaveFile { get { return Path.Combine(persistentPath, "savegame.data"); } }

        // The game's start: the managers its scene holds, then PlayfabManager loads the save file.
        static void StartGame()
        {
            var managers = new GameObject("Managers");
            managers.AddComponent<RewardTaskManager>();
            managers.AddComponent<ForgeManager>();
            managers.AddComponent<Yodo1SdkManager>();
            RunPlayfab("LoadSaveGame");
        }

        static void WriteProgress()
        {
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Coins, 250);
            SaveGameInventory.Instance.AddCurrency(CurrencyTypes.RareChests, 2);
            SaveGameInventory.Instance.AddItem(new ShopItemInfo { itemID = "HAT_Crown", itemClass = "hat", displayName = "Crown" });
            PlayfabPrefs.SetInt("abilityChoice1", 3, true);
            PlayfabPrefs.SetString("colourChoice", "Red", true);
            PlayerProfile.SetStat(PlayerProfileStats.Level, 7);
            PlayfabManager.instance.AttemptSetNickname("Knight", (name, ok, taken, code) => { });
            SaveGameManager.Save();
        }

        [Fact]
        public void ProgressIsThereAfterAFreshLoadAndTheFileIsEncoded()
        {
            StartGame();
            WriteProgress();
            Restart();
            StartGame();

            Assert.Equal(250, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins));
            Assert.Equal(2, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.RareChests));
            Assert.Equal("hat", SaveGameInventory.Instance.GetItem("HAT_Crown").ItemClass);
            Assert.Equal(3, PlayfabPrefs.GetInt("abilityChoice1"));
            Assert.Equal("Red", PlayfabPrefs.GetString("colourChoice"));
            Assert.Equal(7, PlayerProfile.GetStatInt(PlayerProfileStats.Level));
            Assert.Equal("Knight", SaveGameAccountInfo.Instance.DisplayName);
            string bytes = Encoding.Latin1.GetString(File.ReadAllBytes(SaveFile));
            Assert.Contains("SaveGameInventory", bytes);
            Assert.DoesNotContain("\"keys\"", bytes);
            Assert.DoesNotContain("HAT_Crown", bytes);
        }

        [Fact]
        public void ResetButtonWritesTheEmptySaveAndReloadsSplash()
        {
            StartGame();
            WriteProgress();
            var button = new GameObject("ResetSaveData").AddComponent<ResetSaveData>();
            string loaded = null;
            EngineHost.SceneBuilder = name => loaded = name;

            button.ResetData();
            EngineHost.Frame(0.02f);
            Assert.Equal("Splash", loaded);
            Assert.True(File.Exists(SaveFile));
            AssertDefaults();
            Restart();
            StartGame();
            AssertDefaults();
        }

        static void AssertDefaults()
        {
            Assert.Equal(0, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins));
            Assert.Null(SaveGameInventory.Instance.GetItem("HAT_Crown"));
            Assert.Equal(0, PlayfabPrefs.GetInt("abilityChoice1"));
            Assert.False(PlayerProfile.GetIsStatDefined(PlayerProfileStats.Level));
            Assert.False(PlayfabManager.instance.isSetNickName);
        }

        [Fact]
        public void MissingOrEmptyFileLoadsNothingAndAFileOfAnotherTypeIsRefused()
        {
            StartGame();
            Assert.Equal(0, SaveGameInventory.Instance.GetCurrencyCount(CurrencyTypes.Coins));
            File.WriteAllBytes(SaveFile, new byte[0]);
            SaveGameManager.Load();
            Assert.False(PlayerProfile.GetIsStatDefined(PlayerProfileStats.Level));

            using (var file = File.Create(SaveFile)) new BinaryFormatter().Serialize(file, new ArrayList { "SaveGameInventory" });
            Assert.Throws<SerializationException>(() => SaveGameManager.Load());
        }
    }
}
