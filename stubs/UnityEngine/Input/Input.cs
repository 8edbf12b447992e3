// Stand-in for Unity's UnityEngine.Input, Touch and KeyCode: there is no keyboard, mouse or touch screen here; the host delivers taps
// as UI pointer events (as a touch does in Unity, a tap puts mouse button 0 down for the next frame), a key press as a key down for
// one frame (EngineHost.KeyDown), and the fingers it holds down as touches (EngineHost.TouchDown/TouchMove/TouchUp, seen from the next frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Input
    {
        internal static readonly List<Touch> s_Touches = new List<Touch>();
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool GetKey(KeyCode key) { return key == s_Key && Time.frameCount == s_KeyFrame; }
        public static bool GetKeyDown(KeyCode key) { return GetKey(key); }
        internal static KeyCode s_Key;
        internal static int s_KeyFrame = -1;
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == s_TapFrame; }
        internal static int s_TapFrame = -1;
        public static bool GetMouseButtonUp(int button) { return false; }

        // After a frame: a finger lifted is gone, one put down or moved now rests where it is.
        internal static void EndFrame()
        {
            s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < s_Touches.Count; i++) s_Touches[i] = new Touch { fingerId = s_Touches[i].fingerId, position = s_Touches[i].position, phase = TouchPhase.Stationary };
        }
    }
}
