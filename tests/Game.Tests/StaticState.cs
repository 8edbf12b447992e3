using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    // Puts back the static state that outlives EngineHost.Reset: scene singletons, save objects and the SDK stand-ins' switches.
    public static class StaticState
    {
        const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Reset()
        {
            foreach (var type in typeof(Config).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                foreach (var f in type.GetFields(Statics))
                    if (!f.IsLiteral && !f.IsInitOnly && (typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject))) f.SetValue(null, null);
            }
            ResetSave();
            TTSDK.jumpID = PanelID.EOR;
            TTSDK.isGameTotalTime_ABTest = false;

            Yodo1U3dPayment.TestAnswerPaid = false;
            Yodo1U3dUtils.OnlineConfig.Clear();
            Environment.SetEnvironmentVariable("YODO1_ONLINE_CONFIG", null);
            Yodo1U3dAnalytics.Events.Clear();
            Yodo1LocalPushNotification.Scheduled.Clear();
            TTAnalytics.Events.Clear();
            TTAnalytics.AbTestConfigs.Clear();
            Screen.SetResolution(1920, 1080, true);
        }

        // Forgets the loaded save (the objects, their registrations and the manager) so it can be loaded again from the file.
        public static void ResetSave()
        {
            foreach (var type in typeof(Config).Assembly.GetTypes())
            {
                for (var t = type.BaseType; t != null; t = t.BaseType)
                {
                    if (!t.IsGenericType) continue;
                    var def = t.GetGenericTypeDefinition();
                    if (def == typeof(SaveGameBase<>) || def == typeof(dalratra.SingletonMonoBehaviourInit<>))
                        foreach (var f in t.GetFields(Statics)) f.SetValue(null, null);
                }
            }
            ((IList)typeof(SaveGameManager).GetField("m_saveGameList", Statics).GetValue(null)).Clear();
        }
    }
}
