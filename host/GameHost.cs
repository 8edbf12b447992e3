using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The engine's part, for the command loop and for tests: start the game, tap, type, drag, press a key, wait, read the screen.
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
        UnityEngine.Random.InitState(0);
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

    // The live object at a path as Screen prints it: names from a root down, `Name#2` for the second of the siblings of one name.
    public static GameObject Find(string path)
    {
        Transform found = null;
        foreach (var part in path.Split('/'))
        {
            int mark = part.LastIndexOf('#'), index = 1;
            string name = part;
            if (mark > 0 && int.TryParse(part.Substring(mark + 1), out int n)) { name = part.Substring(0, mark); index = n; }
            Transform next = null;
            foreach (var t in Siblings(found))
                if (t.name == name && --index == 0) { next = t; break; }
            if ((found = next) == null) return null;
        }
        return found?.gameObject;
    }

    // The children of a transform, or the roots for null.
    static List<Transform> Siblings(Transform parent)
    {
        if (parent == null) return EngineHost.Roots().ConvertAll(go => go.transform);
        var list = new List<Transform>();
        foreach (Transform child in parent) list.Add(child);
        return list;
    }

    // Pointer down, up and click on the object at the path, as a touch gives them; false when it isn't shown.
    public static bool Tap(string path)
    {
        var target = Find(path);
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
        var target = Find(path);
        if (target == null || !target.activeInHierarchy) return false;
        direction = direction.normalized;
        Vector2 home = ScreenPoint(target.transform);
        if (!held.TryGetValue(path, out var data))
        {
            data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = home + direction * 10f, pointerId = NewFinger() };
            held[path] = data;
            Send(() => data.pointerPress = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler));
            EngineHost.TouchDown(data.pointerId, data.position);
            Frames(1);
        }
        data.position = home + direction * 100f;
        Send(() => ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler));
        EngineHost.TouchMove(data.pointerId, data.position);
        Frames(FramesAfterInput);
        return true;
    }

    // Lifts the finger that Drag put down on the object at the path.
    public static bool Release(string path)
    {
        var target = Find(path);
        if (target == null || !held.Remove(path, out var data)) return false;
        Send(() => ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler));
        EngineHost.TouchUp(data.pointerId);
        Frames(FramesAfterInput);
        return true;
    }

    // The lowest finger id no held finger has.
    static int NewFinger()
    {
        int finger = 0;
        while (held.Values.Any(d => d.pointerId == finger)) finger++;
        return finger;
    }

    // A key of the keyboard (a KeyCode name such as S or Escape) pressed and let go: down for one frame. False for no such key.
    public static bool Key(string name)
    {
        if (!Enum.TryParse(name, true, out KeyCode key) || int.TryParse(name, out _)) return false;
        EngineHost.KeyDown(key);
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
        var target = Find(path);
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
        var receiver = Find("TTSDK");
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

    // What the screen shows: under each Canvas, the active objects on it (scrolled-out screens left out) that show a text
    // (a Text or a 3D TextMesh), take a tap (`, off` when they can't be pressed) or are a screen, one a line by the path
    // `tap` takes; then during a match the arena: each player (name, position, health) and each pickup (kind, position).
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (var root in EngineHost.Roots())
            foreach (var canvas in root.GetComponentsInChildren<Canvas>())
                if (!UnderCanvas(canvas.transform.parent))
                {
                    sb.Append(Path(canvas.transform)).Append('\n');
                    foreach (Transform child in canvas.transform) Write(sb, child, null);
                }
        if (!HUDManager.instance || !HUDManager.instance.gameObject.activeInHierarchy) return sb.ToString();
        sb.Append("Arena\n");
        foreach (var player in Player.instances)
            if (player && player.controller)
                sb.Append("  player \"").Append(player.controller.playerNameString).Append("\" at ").Append(player.position)
                    .Append(" health ").Append(Mathf.CeilToInt(player.health)).Append('/').Append(Mathf.CeilToInt(player.maxHealth)).Append('\n');
        foreach (var pickup in Pickup.instances)
            if (pickup && !pickup.isDead) sb.Append("  pickup ").Append(pickup.pickupType).Append(" at ").Append(pickup.position).Append('\n');
        return sb.ToString();
    }

    // One object and what is under it; `label` is the text a button above it shows on its own line, not printed again.
    static void Write(StringBuilder sb, Transform t, Text label)
    {
        if (!t.gameObject.activeSelf || t.GetComponent<Panel>() != null && OffScreen(t)) return;
        var control = t.GetComponent<Selectable>();
        var text = t.GetComponent<Text>();
        var mesh = t.GetComponent<TextMesh>();
        string shown = text != null && text != label ? text.text : mesh != null ? mesh.text : null;
        if (control != null)
        {
            string kind = control is Toggle toggle ? (toggle.isOn ? "x" : " ") : control is InputField ? "field" : "button";
            label = t.GetComponentInChildren<Text>();
            sb.Append("  ").Append(Path(t)).Append(" [").Append(kind).Append(control.IsInteractable() ? "]" : ", off]");
            if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", " ")).Append('"');
            sb.Append('\n');
        }
        else if (!string.IsNullOrEmpty(shown)) sb.Append("  ").Append(Path(t)).Append(": \"").Append(shown.Replace("\n", " ")).Append("\"\n");
        else if (t.GetComponent<Panel>() != null) sb.Append("  ").Append(Path(t)).Append('\n');
        foreach (Transform child in t) Write(sb, child, label);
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

    // The path Find takes: a first or only sibling of its name by the name alone, the second as `Name#2`, and so on.
    public static string Path(Transform t)
    {
        int count = 0;
        foreach (var sibling in Siblings(t.parent))
        {
            if (sibling.name == t.name) count++;
            if (sibling == t) break;
        }
        string name = count > 1 ? t.name + "#" + count : t.name;
        return t.parent == null ? name : Path(t.parent) + "/" + name;
    }

    public static IEnumerable<string> Problems()
    {
        foreach (var e in EngineHost.LoggedExceptions) yield return "Exception: " + e;
        foreach (var e in EngineHost.LoggedErrors) yield return "Error: " + e;
    }
}
