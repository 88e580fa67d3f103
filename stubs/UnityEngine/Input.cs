// Stand-in for the Unity engine's input. The device here is an input script of typed lines, played one frame at a time:
//   wait N | key K | hold K | release K | type TEXT | mouse X Y | click [X Y | NAME] | rightdrag DX DY | scroll DY
//   press NAME | hover NAME | unhover NAME | set NAME TEXT | screen        (# starts a comment)
// NAME is an active object's name, or PARENT/NAME, with #N for the N-th so named.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3];
        internal static readonly bool[] mouseDown = new bool[3];
        internal static readonly bool[] mouseUp = new bool[3];
        internal static bool returnPressed => down.Contains(KeyCode.Return);

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }
        /// <summary>
        /// Only 'type' text and 'key Backspace' reach this string. Unity also puts '\n' here for
        /// Return or Enter, which 'key Return' does not add.
        /// </summary>
        public static string inputString { get; internal set; } = "";

        // A focused text field's text after this frame's typing (backspace drops the last character).
        internal static string TypedInto(string text)
        {
            foreach (char c in inputString)
                text = c == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + c;
            return text;
        }

        public static bool anyKeyDown => down.Count > 0 || mouseDown.Any(b => b);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only 'hold' adds to held, so during a scripted click GetKey(KeyCode.Mouse0) stays false,
        /// while Unity's GetKey also reports a held mouse button.
        /// </summary>
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButton(int button) => mouseHeld[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        /// <summary>
        /// Only these two axes exist here, fixed to the arrows and WASD. Unity reads axes from the
        /// project's Input Manager, whose default set also has axes such as Mouse X, Jump and
        /// Fire1; those throw here.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
                default: throw new ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }

        internal static void BeginFrame() { }

        internal static void EndFrame()
        {
            down.Clear();
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
            mouseScrollDelta = Vector2.zero;
            inputString = "";
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            Array.Clear(mouseHeld, 0, 3);
            mousePosition = Vector3.zero;
        }
    }

    internal class InputScript
    {
        private readonly TextReader script;
        private readonly Queue<Action> frames = new Queue<Action>();

        public InputScript(TextReader script) { this.script = script; }

        private static TextWriter Out => Engine.Output;

        // Plays the next frame; false when the script has ended.
        public bool Next()
        {
            while (frames.Count == 0)
            {
                string line = script.ReadLine();
                if (line == null) return false;
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try { Parse(line); }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    Out.WriteLine($"script: cannot read '{line}'");
                }
            }
            frames.Dequeue()();
            return true;
        }

        private void Frame(Action before = null) => frames.Enqueue(() => { before?.Invoke(); Engine.Step(); });

        private static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        private static KeyCode Key(string s) => s.Length == 1 && char.IsDigit(s[0]) ? KeyCode.Alpha0 + (s[0] - '0') : (KeyCode)Enum.Parse(typeof(KeyCode), s, true);

        private void Parse(string line)
        {
            string[] parts = line.Split(' ', 2);
            string cmd = parts[0].ToLowerInvariant();
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (cmd)
            {
                case "wait":
                    int n = arg.Length == 0 ? 1 : (int)Num(arg);
                    for (int i = 0; i < n; i++) Frame();
                    break;
                case "key":
                    var key = Key(arg);
                    Frame(() => { Input.down.Add(key); if (key == KeyCode.Backspace) Input.inputString += "\b"; });
                    break;
                case "hold":
                    var holdKey = Key(arg);
                    Frame(() =>
                    {
                        Input.down.Add(holdKey);
                        Input.held.Add(holdKey);
                        if (holdKey >= KeyCode.Mouse0) Input.mouseDown[holdKey - KeyCode.Mouse0] = Input.mouseHeld[holdKey - KeyCode.Mouse0] = true;
                    });
                    break;
                case "release":
                    var releaseKey = Key(arg);
                    Frame(() =>
                    {
                        Input.held.Remove(releaseKey);
                        if (releaseKey >= KeyCode.Mouse0) Input.mouseUp[releaseKey - KeyCode.Mouse0] = !(Input.mouseHeld[releaseKey - KeyCode.Mouse0] = false);
                    });
                    break;
                case "type":
                    string text = arg.Replace("\\b", "\b");
                    Frame(() => Input.inputString = text);
                    break;
                case "mouse":
                    var to = new Vector3(Num(args[0]), Num(args[1]), 0);
                    Frame(() => Input.mousePosition = to);
                    break;
                case "click":
                    Frame(() =>
                    {
                        TMP_InputField.focused = null;
                        if (args.Length == 2 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _)) Input.mousePosition = new Vector3(Num(args[0]), Num(args[1]), 0);
                        else if (arg.Length > 0)
                        {
                            var target = Named(arg);
                            if (target == null) { Out.WriteLine($"click: no active object named '{arg}'"); return; }
                            Input.mousePosition = ScreenPoint(target);
                            TMP_InputField.focused = target.GetComponent<TMP_InputField>();
                        }
                        Input.mouseDown[0] = Input.mouseHeld[0] = true;
                    });
                    Frame(() => { Input.mouseHeld[0] = false; Input.mouseUp[0] = true; });
                    break;
                case "rightdrag":
                    var delta = new Vector3(Num(args[0]), Num(args[1]), 0);
                    Frame(() => Input.mouseDown[1] = Input.mouseHeld[1] = true);
                    Frame(() => Input.mousePosition += delta);
                    Frame(() => { Input.mouseHeld[1] = false; Input.mouseUp[1] = true; });
                    break;
                case "scroll":
                    float dy = Num(arg);
                    Frame(() => Input.mouseScrollDelta = new Vector2(0, dy));
                    break;
                case "press":
                    Frame(() => Press(arg));
                    frames.Enqueue(() =>
                    {
                        if (GUI.pressed != null) Out.WriteLine($"press: nothing named '{arg}'");
                        GUI.pressed = null;
                        Engine.Step();
                    });
                    break;
                case "hover":
                case "unhover":
                    bool enter = cmd == "hover";
                    Frame(() =>
                    {
                        var target = Named(arg);
                        if (target == null) { Out.WriteLine($"{cmd}: no active object named '{arg}'"); return; }
                        var data = new PointerEventData { position = Input.mousePosition };
                        foreach (var c in target.GetComponents<Component>())
                        {
                            if (enter && c is IPointerEnterHandler e) e.OnPointerEnter(data);
                            if (!enter && c is IPointerExitHandler x) x.OnPointerExit(data);
                        }
                    });
                    break;
                case "set":
                    string[] nameAndText = arg.Split(' ', 2);
                    Frame(() =>
                    {
                        var field = Named(nameAndText[0])?.GetComponent<TMP_InputField>();
                        if (field == null) { Out.WriteLine($"set: no input field named '{nameAndText[0]}'"); return; }
                        string value = nameAndText.Length > 1 ? nameAndText[1] : "";
                        field.text = value;
                        field.onEndEdit.Invoke(value);
                    });
                    break;
                case "screen":
                    frames.Enqueue(Screen);
                    break;
                default:
                    Out.WriteLine($"script: unknown command '{line}'");
                    break;
            }
        }

        private static GameObject Named(string name) => Named(name, g => true);

        // NAME, or PARENT/NAME, with #N for the N-th active object so named
        private static GameObject Named(string name, Func<GameObject, bool> wanted)
        {
            int index = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int n))
            {
                index = n;
                name = name.Substring(0, hash);
            }
            string[] path = name.Split('/');
            return Engine.AllObjects().Where(g => g.activeInHierarchy && OnPath(g.transform, path) && wanted(g)).Skip(index - 1).FirstOrDefault();
        }

        private static bool OnPath(Transform t, string[] path)
        {
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.gameObject.name != path[i]) return false;
            return true;
        }

        private static Vector3 ScreenPoint(GameObject target)
        {
            if (target.GetComponentInParent<Canvas>() != null) return target.transform.position;
            Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
            return new Vector3(p.x, p.y, 0);
        }

        private static void Press(string name)
        {
            var button = Named(name, g => g.GetComponent<UI.Button>() != null && g.GetComponent<UI.Button>().enabled)?.GetComponent<UI.Button>();
            if (button != null) button.onClick.Invoke();
            else GUI.pressed = name;
        }

        // Every active text with its object's name, then what IMGUI drew in the last frame.
        private static void Screen()
        {
            Out.WriteLine($"--- screen (scene {Engine.ActiveScene}, frame {Time.frameCount}) ---");
            foreach (var go in Engine.AllObjects().Where(g => g.activeInHierarchy))
            {
                foreach (var text in go.GetComponents<TMP_Text>())
                    if (text.enabled && !string.IsNullOrEmpty(text.text)) Out.WriteLine($"{go.name}: {text.text}");
                foreach (var field in go.GetComponents<TMP_InputField>())
                    if (field.enabled) Out.WriteLine($"{go.name}: [{field.text}]");
            }
            foreach (var line in GUI.LastFrame) Out.WriteLine("gui " + line);
            Out.WriteLine("---");
        }
    }
}
