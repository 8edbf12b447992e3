using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts from a fresh engine, a fresh persistentDataPath and fresh singletons and save objects.
    public abstract class GameTest : IDisposable
    {
        const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Type[] Singletons = { typeof(dalratra.Singleton<>), typeof(dalratra.SingletonMonoBehaviourInit<>), typeof(SaveGameBase<>) };

        protected const string Consent = "Canvas/Privacy/Agreement/ConsentToggle", Agree = "Canvas/Privacy/Agreement/PlayButton";
        protected const string Main = "UIContainer/Canvas_Main/", Hud = "UIContainer/Canvas_HUD/", Popups = "UIContainer/Canvas_AlwaysInFront/Popups/";

        protected readonly string persistentPath = Directory.CreateTempSubdirectory("game-test-").FullName;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistentPath);
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", null);
            EngineHost.LogToConsole = false;
            Restart();
        }

        // As a new start of the game: no objects, no singletons, no registered save objects, empty static lists, static numbers as at start, the stand-ins' switches off; the files stay.
        protected static void Restart()
        {
            EngineHost.Reset();
            if (s_StartValues == null) s_StartValues = StartValues();
            foreach (var (field, value) in s_StartValues) field.SetValue(null, value);
            foreach (var type in typeof(Config).Assembly.GetTypes())
                for (var t = type.BaseType; t != null; t = t.BaseType)
                    if (t.IsGenericType && Array.IndexOf(Singletons, t.GetGenericTypeDefinition()) >= 0)
                        foreach (var f in t.GetFields(AnyStatic | BindingFlags.DeclaredOnly)) if (!f.IsInitOnly) f.SetValue(null, null);
            foreach (var type in typeof(Config).Assembly.GetTypes())
                if (!type.ContainsGenericParameters)
                    foreach (var f in type.GetFields(AnyStatic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsLiteral && !f.IsInitOnly && (typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject))) f.SetValue(null, null);
                        if (!f.IsLiteral && f.GetValue(null) is ICollection list && list.GetType().GetMethod("Clear", Type.EmptyTypes) is MethodInfo clear) clear.Invoke(list, null);
                    }
            MedalsManager.instance = new MedalsManager();
            TTSDK.jumpID = PanelID.EOR;
            TTSDK.isGameTotalTime_ABTest = false;
            Yodo1U3dPayment.TestAnswerPaid = false;
            Yodo1U3dUtils.OnlineConfig.Clear();
            Environment.SetEnvironmentVariable("YODO1_ONLINE_CONFIG", null);
            Environment.SetEnvironmentVariable("UNITY_SCREEN_SIZE", null);
            Yodo1U3dAnalytics.Events.Clear();
            Yodo1LocalPushNotification.Scheduled.Clear();
            TTAnalytics.Events.Clear();
            TTAnalytics.AbTestConfigs.Clear();
            Screen.SetResolution(1920, 1080, true);
        }

        static System.Collections.Generic.List<(FieldInfo, object)> s_StartValues;

        // The static numbers, flags and strings of the game's types as a new process has them (read before any test runs).
        static System.Collections.Generic.List<(FieldInfo, object)> StartValues()
        {
            var values = new System.Collections.Generic.List<(FieldInfo, object)>();
            foreach (var type in typeof(Config).Assembly.GetTypes())
                if (!type.ContainsGenericParameters)
                    foreach (var f in type.GetFields(AnyStatic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType.IsValueType || f.FieldType == typeof(string)))
                            try { values.Add((f, f.GetValue(null))); } catch (TypeInitializationException) { }
            return values;
        }

        // The player's start: consent, agree, and the splash's load into the menu scene.
        protected static void Launch()
        {
            GameHost.Start();
            Assert.True(GameHost.Tap(Consent));
            Assert.True(GameHost.Tap(Agree));
            GameHost.Wait(5);
        }

        // A fresh save plays the novice tutorial; the remote switch OpenSkipTutorial offers its Skip button.
        protected static void LaunchAndSkipTutorial()
        {
            Yodo1U3dUtils.OnlineConfig["OpenSkipTutorial"] = "true";
            Launch();
            SkipTutorial();
        }

        protected static void SkipTutorial()
        {
            Assert.True(GameHost.Tap(Hud + "Tutorial/SkipButton"), string.Join("\n", GameHost.Problems()));
            Assert.True(GameHost.Tap(Popups + "Default/ConfirmButton"));
            GameHost.Wait(5);
        }

        // Past the tutorial (skipped on a first start) to the menu, with 10-second rounds and no trial-pack offer before a match.
        protected static void LaunchToMenu()
        {
            Yodo1U3dUtils.OnlineConfig["OpenSkipTutorial"] = "true";
            Yodo1U3dUtils.OnlineConfig["GameTotalTime"] = "10";
            Yodo1U3dUtils.OnlineConfig["TrialCountInDay"] = "0";
            Launch();
            if (Shown(Hud + "Tutorial/SkipButton")) SkipTutorial();
            Assert.True(Shown(Main + "MainMenu/PlayButton"));
        }

        // The ability list's entries are copies of one prefab, told apart as the screen shows them: the first by its name, the third as `Name#3`.
        protected const string Abilities = Main + "AbilitySelect/ListHierarchy/AbilityListItem(Clone)";

        protected const string Debug = Main + "Settings/DebugPanel/";

        // Ten taps on the settings' music button open the debug panel (the remote ShowDebug set before the start).
        protected static void OpenDebugPanel()
        {
            Assert.True(GameHost.Tap(Main + "OptionButtons/SettingsButton"));
            for (int i = 0; i < 9; i++) Assert.True(GameHost.Tap(Main + "Settings/MusicButton"));
            Assert.False(Shown(Debug));
            Assert.True(GameHost.Tap(Main + "Settings/MusicButton"));
        }

        protected static bool Shown(string path) { return GameHost.Screen().Contains(path); }

        protected static void NoExceptions() { Assert.Empty(EngineHost.LoggedExceptions); }

        // Runs one of PlayfabManager's start-up steps (LoadGameConfigs, LoadSaveGame) on the game's PlayfabManager.
        protected static void RunPlayfab(string step)
        {
            var manager = PlayfabManager.instance ? PlayfabManager.instance : new GameObject("PlayfabManager").AddComponent<PlayfabManager>();
            typeof(PlayfabManager).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Directory.Delete(persistentPath, true);
        }
    }
}
