using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The engine's part, for the command loop and for tests: start the game, tap, type, wait, read the screen.
// The loop advances only on Wait, and a few frames after each tap or typed text, so a session is deterministic.
public static class GameHost
{
    public const float Step = 1f / 30f;
    const int FramesAfterInput = 3;

    public static void Start()
    {
        // The device's screen, as WIDTHxHEIGHT in UNITY_SCREEN_SIZE (e.g. 1080x2340, a tall phone held upright); else the stand-in's 1920x1080.
        var size = Environment.GetEnvironmentVariable("UNITY_SCREEN_SIZE")?.Split('x');
        if (size?.Length == 2) UnityEngine.Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
        held.Clear();
        EngineHost.BuildScenes = Scenes.BuildOrder;
        EngineHost.SceneBuilder = Scenes.Build;
        Prefabs.Register();
        EngineHost.LoadScene(Scenes.BuildOrder[0]);
        Frames(FramesAfterInput);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame(Step);
    }

    public static void Wait(float seconds) { EngineHost.Run(seconds, Step); }

    // Pointer down, up and click on the object at the path, as a touch gives them; false when it isn't shown.
    public static bool Tap(string path)
    {
        var target = EngineHost.FindPath(path);
        if (target == null || !target.activeInHierarchy) return false;
        var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, clickCount = 1 };
        EngineHost.PointerDown();
        Send(() => data.pointerPress = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler));
        Send(() => ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler));
        Send(() => ExecuteEvents.ExecuteHierarchy(data.pointerPress ?? target, data, ExecuteEvents.pointerClickHandler));
        Frames(FramesAfterInput);
        return true;
    }

    static readonly Dictionary<string, PointerEventData> held = new Dictionary<string, PointerEventData>();

    // A finger put down on the object at the path (a virtual stick or an aiming button) and dragged from it in the direction
    // (screen x right, y up); it stays down until Release. False when nothing is shown there.
    public static bool Drag(string path, Vector2 direction)
    {
        var target = EngineHost.FindPath(path);
        if (target == null || !target.activeInHierarchy) return false;
        direction = direction.normalized;
        Vector2 home = ScreenPoint(target.transform);
        if (!held.TryGetValue(path, out var data))
        {
            data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = home + direction * 10f };
            held[path] = data;
            Send(() => data.pointerPress = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler));
        }
        data.position = home + direction * 100f;
        Send(() => ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler));
        Frames(FramesAfterInput);
        return true;
    }

    // Lifts the finger that Drag put down on the object at the path.
    public static bool Release(string path)
    {
        var target = EngineHost.FindPath(path);
        if (target == null || !held.Remove(path, out var data)) return false;
        Send(() => ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler));
        Frames(FramesAfterInput);
        return true;
    }

    // Where an object of the HUD sits on the screen: its place on the canvas (centred) scaled to the screen.
    static Vector2 ScreenPoint(Transform t)
    {
        var canvas = CanvasAccessor.transform;
        Vector3 local = t.position - canvas.position;
        Vector2 size = canvas.sizeDelta;
        return new Vector2((local.x / size.x + 0.5f) * UnityEngine.Screen.width, (local.y / size.y + 0.5f) * UnityEngine.Screen.height);
    }

    // As the event system does, an exception in a handler is logged and the input goes on.
    static void Send(Action deliver)
    {
        try { deliver(); } catch (Exception e) { Debug.LogException(e); }
    }

    // Types into the input field at the path: its text and the Text that shows it.
    public static bool Type(string path, string text)
    {
        var target = EngineHost.FindPath(path);
        var field = target != null && target.activeInHierarchy ? target.GetComponent<InputField>() : null;
        if (field == null) return false;
        field.text = text;
        foreach (var shown in target.GetComponentsInChildren<Text>(true)) shown.text = text;
        Frames(FramesAfterInput);
        return true;
    }

    // A push notification's payload, handed to the TT SDK's receiver as the phone does (by object name); false when there is none.
    public static bool Push(string payload)
    {
        var receiver = EngineHost.FindPath("TTSDK");
        if (receiver == null) return false;
        Send(() => receiver.GetComponent<TTSDK>().HandlePushCallBackResult(payload));
        Frames(FramesAfterInput);
        return true;
    }

    // The player leaves the app: the OS pauses it, then it quits.
    public static void Quit()
    {
        EngineHost.Broadcast("OnApplicationPause", true);
        EngineHost.Broadcast("OnApplicationQuit");
    }

    // What the screen shows: under each Canvas, the active objects on it (scrolled-out screens left out) that show a text,
    // take a tap or are a screen, one a line by path (the path `tap` takes).
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (var root in EngineHost.Roots())
            foreach (var canvas in root.GetComponentsInChildren<Canvas>())
                if (!UnderCanvas(canvas.transform.parent))
                {
                    sb.Append(Path(canvas.transform)).Append('\n');
                    foreach (Transform child in canvas.transform) Write(sb, child);
                }
        return sb.ToString();
    }

    static void Write(StringBuilder sb, Transform t)
    {
        if (!t.gameObject.activeSelf || OffScreen(t)) return;
        var control = t.GetComponent<Selectable>();
        var text = t.GetComponent<Text>();
        if (control != null)
        {
            string kind = control is Toggle toggle ? (toggle.isOn ? "[x]" : "[ ]") : control is InputField ? "[field]" : "[button]";
            var label = t.GetComponentInChildren<Text>();
            sb.Append("  ").Append(Path(t)).Append(' ').Append(kind);
            if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", " ")).Append('"');
            sb.Append('\n');
            return;
        }
        if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append("  ").Append(Path(t)).Append(": \"").Append(text.text.Replace("\n", " ")).Append("\"\n");
        else if (t.GetComponent<Panel>() != null) sb.Append("  ").Append(Path(t)).Append('\n');
        foreach (Transform child in t) Write(sb, child);
    }

    // A screen the menu has scrolled away: its anchors lie outside the canvas.
    static bool OffScreen(Transform t)
    {
        return t is RectTransform r && (r.anchorMin.x >= 1f || r.anchorMax.x <= 0f || r.anchorMin.y >= 1f || r.anchorMax.y <= 0f);
    }

    static bool UnderCanvas(Transform t)
    {
        for (; t != null; t = t.parent) if (t.GetComponent<Canvas>() != null) return true;
        return false;
    }

    public static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    public static IEnumerable<string> Problems()
    {
        foreach (var e in EngineHost.LoggedExceptions) yield return "Exception: " + e;
        foreach (var e in EngineHost.LoggedErrors) yield return "Error: " + e;
    }
}
