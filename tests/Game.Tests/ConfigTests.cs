using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests : GameTest
    {
        [Fact]
        public void DefaultVariablesLoadFromStreamingAssetsAndPersistentCopyWins()
        {
            string streaming = Directory.CreateTempSubdirectory("game-sheets-").FullName;
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", streaming);
            File.WriteAllText(Path.Combine(streaming, "DefaultVariables"), "[[\"matchTime\",\"120.5\"],[\"roomSize\",\"8.9\"]]");

            dalratra.Singleton<DefaultVariables>.Instance.Load(false);
            Assert.Equal(120.5f, DefaultVariables.Instance.GetFloat("matchTime"));
            Assert.Equal(8, DefaultVariables.Instance.GetInt("roomSize"));

            File.WriteAllText(Path.Combine(persistentPath, "DefaultVariables"), "[[\"matchTime\",\"60\"]]");
            typeof(dalratra.Singleton<DefaultVariables>).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            DefaultVariables.Instance.Load(false);
            Assert.Equal(60f, DefaultVariables.Instance.GetFloat("matchTime"));
            Directory.Delete(streaming, true);
        }
    }
}
