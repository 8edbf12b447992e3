// Stand-in for the TT analytics/A-B SDK: events are recorded and printed ("> TT analytics NAME JSON"), nothing is sent; A/B configs are answered to the game's TTSDK receiver:
// those of the JSON file named by TT_AB_TEST_CONFIG (e.g. {"battle-duration-key": "b"}), and over them AbTestConfigs (empty unless a test fills it).
using System;
using System.Collections.Generic;
using System.IO;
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

    public static void GetAbTestConfigs()
    {
        var configs = new Dictionary<string, string>();
        string path = Environment.GetEnvironmentVariable("TT_AB_TEST_CONFIG");
        if (!string.IsNullOrEmpty(path))
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    configs[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
        foreach (var pair in AbTestConfigs) configs[pair.Key] = pair.Value;
        SendToReceiver("TTSDK", "AbTestCallBackResult", JsonSerializer.Serialize(configs));
    }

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
