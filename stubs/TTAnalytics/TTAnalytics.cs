// Stand-in for the TT analytics/A-B SDK: events are recorded and printed ("> TT analytics NAME JSON"), nothing is sent; A/B configs (AbTestConfigs, empty unless a test fills it) are answered to the game's TTSDK receiver.
using System;
using System.Collections.Generic;
using System.Text.Json;

public static class TTAnalytics
{
    public static readonly List<(string EventId, string Params)> Events = new List<(string, string)>();
    public static readonly Dictionary<string, string> AbTestConfigs = new Dictionary<string, string>();

    public static void Event(string eventId, string paramsJson)
    {
        Events.Add((eventId, paramsJson));
        UnityEngine.EngineHost.Print("> TT analytics " + eventId + (paramsJson == null ? "" : " " + paramsJson));
    }

    public static void GetAbTestConfigs() => SendToReceiver("TTSDK", "AbTestCallBackResult", JsonSerializer.Serialize(AbTestConfigs));

    static void SendToReceiver(string typeName, string method, string message)
    {
        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetType(typeName);
            if (type == null) continue;
            UnityEngine.Object receiver = UnityEngine.Object.FindObjectOfType(type);
            if (receiver != null) type.GetMethod(method).Invoke(receiver, new object[] { message });
            return;
        }
    }
}
