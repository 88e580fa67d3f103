/*
 * Draws an in-game debug window, opened and closed with F4, that shows frame rate and world
 * counts, exposes global static switches, lets behavior types be turned off and mirrors Unity log
 * output in a console tab. Awake collects the concrete AIBehavior types by reflection, Update
 * samples frame time, and HandleLog fills a capped log list while the component is enabled. OnGUI
 * builds the styles once, then DrawWindow draws the tab bar and calls one tab method per frame.
 * The disabled-behavior set and the three flags are static, so they outlive the window and are
 * read through IsBehaviorAllowed and the public fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class DebugMenu : MonoBehaviour
{
    /// <summary>
    /// The stats tab writes these public switches by reference through DrawFancyToggle, so code
    /// reading them sees the change at once.
    /// </summary>
    public static bool ShowActorOverlay = false;
    public static bool TimeActive = true;
    public static bool FarRenderEnabled = true;

    /// <summary>
    /// Behavior types that should not run; an empty set means all run. Entries are exact runtime
    /// types, so disabling one type does not disable its subclasses.
    /// </summary>
    private static HashSet<System.Type> _disabledBehaviors = new HashSet<System.Type>();

    private bool _isOpen = false;
    /// <summary>
    /// Initial position and size. GUILayout.Window returns the dragged rect, which is stored back
    /// here every frame.
    /// </summary>
    private Rect _windowRect = new Rect(100, 100, 850, 750);
    /// <summary>
    /// 0 is stats, 1 debug, 2 cheats and 3 console; DrawWindow switches on it.
    /// </summary>
    private int _activeTab = 0;

    private float _fps;
    private float _avgFps;
    private float _bufferTimer;
    /// <summary>
    /// Per-frame FPS samples, capped at 7200 entries. At a steady 60 fps that covers the two
    /// minutes the stats label names.
    /// </summary>
    private List<float> _fpsBuffer = new List<float>();

    private Vector2 _consoleScroll;
    private Vector2 _debugScroll;
    private Vector2 _statsScroll;

    private List<LogEntry> _logs = new List<LogEntry>();
    private string _consoleInput = "";
    private List<System.Type> _allBehaviorTypes = new List<System.Type>();

    private GUIStyle _headerStyle, _windowStyle, _tabButtonStyle, _labelStyle, _descStyle, _buttonStyle, _inputStyle, _toggleStyle;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Scans every loaded assembly once for non-abstract types assignable to AIBehavior; the
        // debug tab lists exactly these.
        _allBehaviorTypes = System.AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(s => s.GetTypes())
            .Where(p => typeof(AIBehavior).IsAssignableFrom(p) && !p.IsAbstract)
            .ToList();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F4)) _isOpen = !_isOpen;

        // Unscaled delta time keeps the reading correct when the time scale is changed or zero;
        // e.g. 0.016 s gives 62.5.
        _fps = 1.0f / Time.unscaledDeltaTime;
        _fpsBuffer.Add(_fps);
        // Once past the cap, the oldest sample is dropped.
        if (_fpsBuffer.Count > 120 * 60) _fpsBuffer.RemoveAt(0);

        _bufferTimer += Time.unscaledDeltaTime;
        // The average is recomputed about once a second rather than every frame. The timer resets
        // to zero, so any overshoot past one second is dropped.
        if (_bufferTimer >= 1.0f)
        {
            _avgFps = _fpsBuffer.Count > 0 ? _fpsBuffer.Average() : 0;
            _bufferTimer = 0;
        }
    }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable stops the handler from being called
    /// while the component is disabled or after it is destroyed.
    /// </summary>
    private void OnEnable() => Application.logMessageReceived += HandleLog;
    private void OnDisable() => Application.logMessageReceived -= HandleLog;

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        _logs.Add(new LogEntry { message = logString, type = type });
        // Keeps only the newest 500 entries; the stack trace is not stored.
        if (_logs.Count > 500) _logs.RemoveAt(0);
    }

    private void OnGUI()
    {
        if (!_isOpen) return;
        // The styles copy GUI.skin, which Unity only allows inside OnGUI, so they are built lazily
        // here instead of in Awake.
        InitStyles();

        // The window id 99 is fixed. The returned rect keeps the drag position between frames.
        _windowRect = GUILayout.Window(99, _windowRect, DrawWindow, " Bramwick is fat!", _windowStyle);
    }

    private void InitStyles()
    {
        // _headerStyle doubles as the built-once marker, so all styles are created together the
        // first time the window opens.
        if (_headerStyle != null) return;

        // One near-opaque 2x2 dark texture is shared by every window state, so the background
        // stays the same when the window is focused or clicked.
        Texture2D backgroundTex = CreateTexture(2, 2, new Color(0.1f, 0.1f, 0.1f, 0.98f));
        _windowStyle = new GUIStyle(GUI.skin.window);
        _windowStyle.normal.background = _windowStyle.onNormal.background =
        _windowStyle.focused.background = _windowStyle.onFocused.background =
        _windowStyle.active.background = _windowStyle.onActive.background = backgroundTex;
        _windowStyle.normal.textColor = Color.cyan;
        _windowStyle.fontSize = 20;

        _headerStyle = new GUIStyle(GUI.skin.label) { fontSize = 26, fontStyle = FontStyle.Bold, alignment = TextAnchor.MiddleCenter };
        _headerStyle.normal.textColor = Color.cyan;

        _tabButtonStyle = new GUIStyle(GUI.skin.button) { fontSize = 20, fixedHeight = 55, fontStyle = FontStyle.Bold };

        _labelStyle = new GUIStyle(GUI.skin.label) { fontSize = 20, fontStyle = FontStyle.Bold };
        _labelStyle.normal.textColor = Color.white;

        _descStyle = new GUIStyle(GUI.skin.label) { fontSize = 15, fontStyle = FontStyle.Italic, wordWrap = true };
        _descStyle.normal.textColor = new Color(0.7f, 0.7f, 0.7f);

        _buttonStyle = new GUIStyle(GUI.skin.button) { fontSize = 18, fixedHeight = 45 };
        _inputStyle = new GUIStyle(GUI.skin.textField) { fontSize = 20, fixedHeight = 40 };

        _toggleStyle = new GUIStyle(GUI.skin.toggle);
        _toggleStyle.fontSize = 22;
        _toggleStyle.normal.textColor = Color.white;
        _toggleStyle.onNormal.textColor = Color.cyan;
        // The 45-pixel left padding leaves room for the checkbox. DrawFancyToggle indents its
        // description by the same 45 so the text lines up with the title.
        _toggleStyle.padding = new RectOffset(45, 0, 0, 0);
    }

    private void DrawWindow(int windowID)
    {
        GUILayout.BeginHorizontal();
        // Clicking the active tab returns false, which leaves _activeTab unchanged, so one tab is
        // always selected.
        if (GUILayout.Toggle(_activeTab == 0, "STATS", _tabButtonStyle)) _activeTab = 0;
        if (GUILayout.Toggle(_activeTab == 1, "DEBUG", _tabButtonStyle)) _activeTab = 1;
        if (GUILayout.Toggle(_activeTab == 2, "CHEATS", _tabButtonStyle)) _activeTab = 2;
        if (GUILayout.Toggle(_activeTab == 3, "CONSOLE", _tabButtonStyle)) _activeTab = 3;
        GUILayout.EndHorizontal();

        GUILayout.Space(25);

        switch (_activeTab)
        {
            case 0: DrawStats(); break;
            case 1: DrawDebug(); break;
            case 2: GUILayout.Label("\n\nComing Soon :3", _headerStyle); break;
            case 3: DrawConsole(); break;
        }
        // Called after the contents so their controls take clicks first. The 50-pixel strip across
        // the top acts as the drag handle.
        GUI.DragWindow(new Rect(0, 0, 10000, 50));
    }

    private void DrawStats()
    {
        _statsScroll = GUILayout.BeginScrollView(_statsScroll);

        GUILayout.BeginVertical("box");
        GUILayout.Label("performance UwU", _headerStyle);
        StatLabel("Current FPS", $"{_fps:0.}");
        StatLabel("Avg FPS (2m)", $"{_avgFps:0.}");

        GUILayout.Space(10);
        // The null-conditional yields null when a manager instance does not exist, and ?? turns
        // that into "0".
        StatLabel("Total Actors", ActorManager.Instance?.GetAllActors().Count.ToString() ?? "0");
        StatLabel("Total Trees", TreeManager.Instance?._trees.Count.ToString() ?? "0");
        StatLabel("Active Nations", NationManager.Instance?.nations.Count.ToString() ?? "0");
        GUILayout.EndVertical();

        GUILayout.Space(20);
        GUILayout.Label("Sum Toggles :3", _headerStyle);

        DrawFancyToggle("Actor Debug Overlay", "Will show a overlay over actors displaying their needs and current AI behavior, warning: will lag your game if you have many actors.", ref ShowActorOverlay);
        DrawFancyToggle("Time System", "Toggles the time system meaning actors and everything will pause.", ref TimeActive);
        DrawFancyToggle("Far Render System", "This system produces a low quality version of the map that you view from far angles, THIS MIGHT CRASH YOUR GAME IF YOU DISABLE.", ref FarRenderEnabled);

        GUILayout.EndScrollView();
    }

    /// <summary>
    /// Draws a boxed toggle with its description under it. The result is written straight back
    /// through ref, so passing a static field changes it globally.
    /// </summary>
    private void DrawFancyToggle(string title, string description, ref bool value)
    {
        GUILayout.BeginVertical("box");
        GUILayout.BeginHorizontal();
        value = GUILayout.Toggle(value, title, _toggleStyle);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(45);
        GUILayout.Label(description, _descStyle);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.Space(5);
    }

    private void DrawDebug()
    {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("CLEAR ACTORS", _buttonStyle)) ClearActors();
        if (GUILayout.Button("CLEAR TREES", _buttonStyle)) ClearTrees();
        GUILayout.EndHorizontal();

        GUILayout.Space(25);
        GUILayout.Label("behaviors :3", _headerStyle);
        _debugScroll = GUILayout.BeginScrollView(_debugScroll, GUILayout.Height(300));
        foreach (var behavior in _allBehaviorTypes)
        {
            // A type shows as on unless it is in the set, so on first open every listed behavior
            // is on.
            bool enabled = !_disabledBehaviors.Contains(behavior);
            bool newState = GUILayout.Toggle(enabled, $" Run {behavior.Name}", _toggleStyle);
            // The set changes only when the user flips a toggle, not on every redraw.
            if (newState != enabled)
            {
                if (newState) _disabledBehaviors.Remove(behavior);
                else _disabledBehaviors.Add(behavior);
            }
        }
        GUILayout.EndScrollView();
    }

    private void DrawConsole()
    {
        _consoleScroll = GUILayout.BeginScrollView(_consoleScroll, "box", GUILayout.Height(380));
        foreach (var log in _logs)
        {
            // GUI.color tints each line by severity: errors and exceptions red, warnings yellow,
            // everything else white.
            if (log.type == LogType.Error || log.type == LogType.Exception) GUI.color = Color.red;
            else if (log.type == LogType.Warning) GUI.color = Color.yellow;
            else GUI.color = Color.white;
            GUILayout.Label($"[{log.type}] {log.message}", _labelStyle);
        }
        // Restores the tint so later controls are not drawn in the last log's color.
        GUI.color = Color.white;
        GUILayout.EndScrollView();

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        _consoleInput = GUILayout.TextField(_consoleInput, _inputStyle);
        // Either the button or a Return key event submits. The text is echoed through Debug.Log,
        // which HandleLog captures, so it appears in the list above with a "> " prefix. Empty
        // input is ignored, and the field is cleared after sending.
        if (GUILayout.Button("SEND", _buttonStyle, GUILayout.Width(120)) || (Event.current.isKey && Event.current.keyCode == KeyCode.Return))
        {
            if (!string.IsNullOrEmpty(_consoleInput)) { Debug.Log("> " + _consoleInput); _consoleInput = ""; }
        }
        GUILayout.EndHorizontal();
    }

    private void StatLabel(string title, string value)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(title, _labelStyle);
        // The flexible space pushes the value into a fixed 100-pixel column at the right edge.
        GUILayout.FlexibleSpace();
        GUILayout.Label(value, _labelStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();
    }

    private void ClearActors()
    {
        var all = ActorManager.Instance?.GetAllActors();
        // Removes actors from a ToList snapshot, so RemoveActor can change the manager's
        // collection during the loop without breaking enumeration.
        if (all != null) all.ToList().ForEach(a => ActorManager.Instance.RemoveActor(a));
    }

    private void ClearTrees()
    {
        var all = TreeManager.Instance?._trees.Values;
        // Uses the same snapshot approach over the Values of _trees.
        if (all != null) all.ToList().ForEach(t => TreeManager.Instance.RemoveTree(t));
    }

    private Texture2D CreateTexture(int width, int height, Color color)
    {
        // Fills every pixel with one color. Apply uploads the pixels so the texture can be drawn.
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; i++) pix[i] = color;
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();
        return result;
    }

    /// <summary>
    /// Matches on the behavior's exact runtime type against the set that the debug tab edits.
    /// </summary>
    public static bool IsBehaviorAllowed(AIBehavior behavior) => !_disabledBehaviors.Contains(behavior.GetType());
    private struct LogEntry { public string message; public LogType type; }
}
