/*
 * Checks that the game's configuration sheets load correctly. A DefaultVariables sheet in the
 * streaming-assets folder must be read with dot decimals whatever the current culture. After the
 * singleton is reset, a copy in the persistent folder must win over it. A full configuration load
 * through the Playfab manager must log no errors or exceptions and yield known values from the
 * shipped sheets.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests : GameTest
    {
        [Fact]
        public void DefaultVariablesLoadFromStreamingAssetsAndPersistentCopyWins()
        {
            // A fresh temporary folder is named in UNITY_STREAMING_ASSETS_PATH and gets a
            // DefaultVariables sheet, a JSON array of [name, value] string pairs.
            string streaming = Directory.CreateTempSubdirectory("game-sheets-").FullName;
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", streaming);
            File.WriteAllText(Path.Combine(streaming, "DefaultVariables"), "[[\"matchTime\",\"120.5\"],[\"roomSize\",\"8.9\"]]");

            // The sheets write decimals with a dot, also on a device whose language writes them with a comma.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            dalratra.Singleton<DefaultVariables>.Instance.Load(false);
            Assert.Equal(120.5f, DefaultVariables.Instance.GetFloat("matchTime"));
            System.Globalization.CultureInfo.CurrentCulture = culture;
            // The culture is back to the saved one here; "8.9" gives 8, so GetInt drops the
            // fraction rather than rounding to 9.
            Assert.Equal(8, DefaultVariables.Instance.GetInt("roomSize"));

            // The persistent copy lists only matchTime, with 60 instead of 120.5.
            File.WriteAllText(Path.Combine(persistentPath, "DefaultVariables"), "[[\"matchTime\",\"60\"]]");
            // Clears the singleton's private static instance field through reflection before
            // loading again; reading 60 afterwards shows the persistent copy is preferred over the
            // streaming one.
            typeof(dalratra.Singleton<DefaultVariables>).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            DefaultVariables.Instance.Load(false);
            Assert.Equal(60f, DefaultVariables.Instance.GetFloat("matchTime"));
            Directory.Delete(streaming, true);
        }

        [Fact]
        public void PlayfabManagerLoadsEveryShippedSheet()
        {
            Resources.Register("csv", new TextAsset(""));
            Resources.Register("csv1", new TextAsset(""));
            RunPlayfab("LoadGameConfigs");

            // Both logs must stay empty, so a sheet that fails to parse fails the test even when
            // the values below happen to match.
            Assert.Empty(EngineHost.LoggedExceptions);
            Assert.Empty(EngineHost.LoggedErrors);
            // Each check reads one known value from a different sheet: the starting Elo, the XP
            // needed for level 2, no chest reward at level 1, and the Rare chance of the second
            // chest entry.
            Assert.Equal(1000, DefaultVariables.Instance.GetInt(StaticStrings.VariablesKeys.startingElo));
            Assert.Equal(150, OutOfGameXPStats.Instance.GetXPToLevel(2));
            Assert.Null(OutOfGameXPStats.Instance.GetChestRewardTypeForLevel(1));
            Assert.Equal(0.25f, ChestStats.Instance.chestInfos[1].GetProbability1(ChestTypes.Rare));
        }
    }
}
