// Stand-in for the Unity engine: the player loop, scenes, time, logging and the application.
// The host (example/ or a test) registers a builder per scene name, loads the first scene and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        private static int nextOrder;
        internal static int suspendAwake;

        public const float FrameTime = 1f / 60f;
        public static bool Quitting { get; internal set; }
        public static string ActiveScene { get; private set; }
        public static TextWriter Output = Console.Out;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // read-only lookups walk the live list: none of them creates or destroys objects while walking
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(o => !o.destroyed);

        internal static int Register(GameObject go)
        {
            objects.Add(go);
            return nextOrder++;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b)
            {
                behaviours.Add(b);
                if (suspendAwake == 0 && c.gameObject.activeInHierarchy) Wake(b);
            }
        }

        // Awake and OnEnable for every behaviour of this object and its children that is now active.
        internal static void Activate(GameObject go)
        {
            if (suspendAwake > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b && !b.destroyed) Wake(b);
            }
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) Deactivate(child.gameObject);
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                StopCoroutines(b as MonoBehaviour);
                if (b.enabledCalled)
                {
                    b.enabledCalled = false;
                    Send(b, "OnDisable");
                }
            }
        }

        private static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enabledCalled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.enabledCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy || suspendAwake > 0) return;
            if (b.enabled) Wake(b);
            else if (b.enabledCalled)
            {
                b.enabledCalled = false;
                // Disabling a behaviour stops its coroutines in this stub, whereas Unity keeps a
                // disabled MonoBehaviour's coroutines running and stops them only when its object
                // is deactivated or it is destroyed.
                StopCoroutines(b as MonoBehaviour);
                Send(b, "OnDisable");
            }
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keepOnLoad = true;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj.destroyQueued) return;
            obj.destroyQueued = true;
            destroyQueue.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.transform._parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            if (obj is Behaviour b)
            {
                StopCoroutines(b as MonoBehaviour);
                if (b.enabledCalled)
                {
                    b.enabledCalled = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
            }
            obj.destroyed = true;
            if (obj is Component comp && !(obj is Transform)) comp.gameObject.components.Remove(comp);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                co.done = true;
                return co;
            }
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner is null) return;
            foreach (var co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        private static void Advance(Coroutine co)
        {
            try
            {
                while (!co.done && co.stack.Count > 0)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            co.done = true;
        }

        private static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        private static void Send(Behaviour b, string message)
        {
            var m = Method(b.GetType(), message);
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        private static bool Running(Behaviour b) => !b.destroyed && !b.destroyQueued && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

        // Unity loads the scene by name; here the host's builder creates its objects, then all of them wake.
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) DestroyNow(go);
            int first = nextOrder;
            suspendAwake++;
            try { build(); }
            finally { suspendAwake--; }
            ActiveScene = name;
            foreach (var go in objects.Where(o => o.order >= first && o.transform.parent == null).ToList()) Activate(go);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        // One frame of the player loop.
        public static void Step()
        {
            if (Quitting) return;
            Input.BeginFrame();
            foreach (var b in behaviours.ToList())
                if (!b.started && Running(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in behaviours.ToList()) if (b.started && Running(b)) Send(b, "Update");
            foreach (var co in coroutines.ToList())
                if (!co.done && !co.owner.destroyed) Advance(co);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (var b in behaviours.ToList()) if (b.started && Running(b)) Send(b, "LateUpdate");
            GUI.BeginFrame();
            foreach (var b in behaviours.ToList()) if (b.started && Running(b)) Send(b, "OnGUI");
            GUI.EndFrame();
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            Time.Advance();
            Input.EndFrame();
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames && !Quitting; i++) Step();
        }

        // Plays an input script frame by frame; at its end (or at Application.Quit) the application quits.
        public static void Run(TextReader script, bool quitAtEnd = true)
        {
            var device = new InputScript(script);
            while (!Quitting && device.Next()) { }
            if (quitAtEnd) Quit();
        }

        internal static void Quit()
        {
            if (Quitting) return;
            foreach (var b in behaviours.ToList()) if (b.awoken && !b.destroyed) Send(b, "OnApplicationQuit");
            Quitting = true;
        }

        // A fresh application: every object destroyed, the clock and input at zero.
        public static void Reset()
        {
            Quit();
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            pendingScene = null;
            ActiveScene = null;
            Quitting = false;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
        }

        internal static IEnumerable<Behaviour> Behaviours => behaviours;
    }

    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// deltaTime is fixed at 1/60 here whatever real time passes, while Unity measures each
        /// frame's duration; unscaledDeltaTime is the same fixed value.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // time is frameCount times 1/60, so after 3 steps it is 0.05, and it grows only as
            // Step ends; Unity's time follows elapsed time instead.
            time = frameCount * Engine.FrameTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1920 by 1080 here, while Unity reports the actual window or
        /// display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static string _dataPath;

        // The game folder is this program's folder unless the host points it elsewhere.
        public static string dataPath
        {
            // Unity derives dataPath from the platform and the player's name rather than one fixed
            // folder name.
            get => _dataPath ?? Path.Combine(AppContext.BaseDirectory, "Game_Data");
            set => _dataPath = value;
        }

        public static void Quit() => Engine.Quit();

        internal static void Log(string message, LogType type)
        {
            string prefix = type == LogType.Log ? "" : $"[{type}] ";
            Engine.Output.WriteLine(prefix + message);
            // The stack trace passed to logMessageReceived is always empty here, even for
            // exceptions, while Unity passes one.
            logMessageReceived?.Invoke(message, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message?.ToString(), LogType.Log);
        public static void LogWarning(object message) => Application.Log(message?.ToString(), LogType.Warning);
        public static void LogError(object message) => Application.Log(message?.ToString(), LogType.Error);
        public static void LogException(Exception e) => Application.Log(e.ToString(), LogType.Exception);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
