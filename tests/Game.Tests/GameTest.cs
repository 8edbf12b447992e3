using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts from a fresh engine, a fresh persistentDataPath and fresh config singletons.
    public abstract class GameTest : IDisposable
    {
        protected readonly string persistentPath = Directory.CreateTempSubdirectory("game-test-").FullName;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistentPath);
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", null);
            EngineHost.LogToConsole = false;
            EngineHost.Reset();
            foreach (var type in typeof(Config).Assembly.GetTypes())
            {
                for (var t = type.BaseType; t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(dalratra.Singleton<>))
                    {
                        t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                    }
                }
            }
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Directory.Delete(persistentPath, true);
        }
    }
}
