// Stand-in for Unity's UnityEngine.Screen, SystemInfo, Gizmos, ColorUtility and the IMGUI types (GUI, GUIStyle, GUISkin...): a 1920x1080 landscape screen (SetResolution changes it), no drawing, GUI.Button never pressed; ColorUtility converts colours to and from HTML hex for real.
using System.Globalization;

namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// The new size shows at once and fullscreen is ignored; Unity applies a resolution change
        /// only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public sealed class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class ColorUtility
    {
        static byte B(float v) { return (byte)Mathf.Clamp(Mathf.Round(v * 255f), 0f, 255f); }
        public static string ToHtmlStringRGB(Color color) { return string.Format("{0:X2}{1:X2}{2:X2}", B(color.r), B(color.g), B(color.b)); }
        public static string ToHtmlStringRGBA(Color color) { return ToHtmlStringRGB(color) + B(color.a).ToString("X2"); }

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            // A string without a leading # fails here, while Unity also parses colour names such
            // as red.
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#') return false;
            string h = htmlString.Substring(1);
            if (h.Length == 3 || h.Length == 4) { var e = ""; foreach (char c in h) e += new string(c, 2); h = e; }
            if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            if (h.Length == 6) v = (v << 8) | 0xFF;
            color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }

    public class GUIContent
    {
        public string text { get; set; }
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only fontSize and the normal text colour; Unity copies every setting of the
        /// style.
        /// </summary>
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; normal.textColor = other.normal.textColor; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
        /// <summary>
        /// Gives fontSize, or 13 when unset, plus 4 whatever the content and width; Unity measures
        /// the wrapped text.
        /// </summary>
        public float CalcHeight(GUIContent content, float width) { return (fontSize > 0 ? fontSize : 13) + 4; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
    }

    public class GUI
    {
        static GUISkin s_Skin;
        public static GUISkin skin { get { return s_Skin ?? (s_Skin = new GUISkin()); } }
        public static Color color { get; set; } = Color.white;
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
