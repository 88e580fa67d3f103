// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; each frame records what was laid out,
// window functions are called, and a button or toggle that the input script pressed answers as clicked.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public float fixedHeight;
        public RectOffset padding = new RectOffset();
        public GUIStyleState normal = new GUIStyleState(), onNormal = new GUIStyleState(), focused = new GUIStyleState(),
            onFocused = new GUIStyleState(), active = new GUIStyleState(), onActive = new GUIStyleState();

        public GUIStyle() { }

        /// <summary>
        /// Unlike Unity's copy constructor, which copies the whole style, this one leaves normal,
        /// focused, active and their on-states as new defaults.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            fixedHeight = other.fixedHeight;
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }

        /// <summary>
        /// Unity looks the name up in the current skin; this stub ignores the name and gives a new
        /// default style.
        /// </summary>
        public static implicit operator GUIStyle(string name) => new GUIStyle();
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), window = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle(), toggle = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public enum EventType { Repaint, KeyDown }

    public class Event
    {
        public bool isKey;
        public KeyCode keyCode;
        public static Event current { get; internal set; } = new Event();
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; } = new GUISkin();
        public static Color color = Color.white;

        internal static List<string> drawing = new List<string>();
        public static IReadOnlyList<string> LastFrame { get; private set; } = new List<string>();
        internal static string pressed;

        internal static void BeginFrame()
        {
            drawing = new List<string>();
            Event.current = new Event { isKey = Input.returnPressed, keyCode = Input.returnPressed ? KeyCode.Return : KeyCode.None };
        }

        internal static void EndFrame() => LastFrame = drawing;

        internal static void Reset()
        {
            drawing = new List<string>();
            LastFrame = drawing;
            pressed = null;
            color = Color.white;
        }

        internal static bool Pressed(string text)
        {
            if (pressed == null || text == null || pressed != text.Trim()) return false;
            pressed = null;
            return true;
        }

        /// <summary>
        /// Unity's window can come back moved after a drag; here the rect is always returned
        /// unchanged, and DragWindow below does nothing.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            drawing.Add($"== {text} ==");
            func(id);
            return clientRect;
        }

        public static void DragWindow(Rect position) { }
    }

    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
            => GUI.Window(id, screenRect, func, text);

        public static void Label(string text, params GUILayoutOption[] options) => GUI.drawing.Add(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.drawing.Add(text);

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            if (GUI.Pressed(text)) value = !value;
            GUI.drawing.Add($"[{(value ? "x" : " ")}] {text.Trim()}");
            return value;
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.drawing.Add($"<{text}>");
            return GUI.Pressed(text);
        }

        // A focused text field: what the script types goes into it.
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            // Unity edits only the field that has keyboard focus; this stub gives every drawn text
            // field the frame's typed text.
            text = Input.TypedInto(text);
            GUI.drawing.Add($"field: {text}");
            return text;
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }
}
