// Stand-in for the Yodo1 SDK's init, account, analytics, online-config, utility and local-push APIs: nothing is sent; events and pushes are recorded (each event also printed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class Yodo1U3dInitConfig
{
    public Yodo1U3dConstants.GameType GameType { get; set; }
    public string AppKey { get; set; }
    public string RegionCode { get; set; }
}

public static class Yodo1U3dSDK
{
    public static Yodo1U3dInitConfig Config { get; private set; }
    public static void InitWithConfig(Yodo1U3dInitConfig config) => Config = config;
}

public class Yodo1U3dUser
{
    public string PlayerId { get; set; }
}

public static class Yodo1U3dAccount
{
    public static Yodo1U3dUser User { get; private set; }
    public static void SubmitUser(Yodo1U3dUser user) => User = user;
}

public class Yodo1U3dCallback
{
    public delegate void onResult(string msg);
}

public static class Yodo1U3dAnalytics
{
    public static readonly List<(string Kind, string EventId, Dictionary<string, string> Values)> Events = new List<(string, string, Dictionary<string, string>)>();

    public static void customEvent(string eventId, Dictionary<string, string> values) => Record("custom", eventId, values);
    public static void customEventSwrve(string eventId, Dictionary<string, string> values) => Record("swrve", eventId, values);
    public static void UserUpdateSwrve(Dictionary<string, string> values) => Record("user", null, values);

    // Recorded, and printed as one line: "> Yodo1 analytics KIND NAME key=value ...".
    static void Record(string kind, string eventId, Dictionary<string, string> values)
    {
        Events.Add((kind, eventId, values));
        var line = "> Yodo1 analytics " + kind + (eventId == null ? "" : " " + eventId);
        if (values != null) foreach (var pair in values) line += " " + pair.Key + "=" + pair.Value;
        EngineHost.Print(line);
    }
}

public static class Yodo1U3dUtils
{
    public static readonly Dictionary<string, string> OnlineConfig = new Dictionary<string, string>();
    static string configFile;
    static Dictionary<string, string> fileConfig;

    public static string StringParams(string key, string defaultValue) => TryGetParam(key, out string value) ? value : defaultValue;

    public static bool BoolParams(string key, bool defaultValue) => TryGetParam(key, out string value) && bool.TryParse(value, out bool b) ? b : defaultValue;

    static bool TryGetParam(string key, out string value)
    {
        if (OnlineConfig.TryGetValue(key, out value)) return true;
        string path = Environment.GetEnvironmentVariable("YODO1_ONLINE_CONFIG");
        if (string.IsNullOrEmpty(path)) return false;
        if (path != configFile)
        {
            fileConfig = new Dictionary<string, string>();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    fileConfig[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            configFile = path;
        }
        return fileConfig.TryGetValue(key, out value);
    }

    public static string getDeviceId()
    {
        const string key = "Yodo1U3dDeviceId";
        string id = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(key, id);
        }
        return id;
    }

    public static void exit(MonoBehaviour caller, Yodo1U3dCallback.onResult callback) => callback?.Invoke("{\"resulType\":\"exit\",\"code\":1,\"message\":\"exit\"}");

    public static void openReviewPage(string url) { }
}

public static class Yodo1LocalPushNotification
{
    public static readonly List<(string Key, int Id, long Time, string Title, string Message)> Scheduled = new List<(string, int, long, string, string)>();

    public static void PushNotification(string key, int id, long time, string title, string msg)
    {
        CancelNotification(key, id);
        Scheduled.Add((key, id, time, title, msg));
    }

    public static void CancelNotification(string key, int id) => Scheduled.RemoveAll(n => n.Key == key && n.Id == id);
}

public class Yodo1Demo
{
    public static bool isiPhoneX() => false;
}
