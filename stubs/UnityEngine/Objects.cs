// Stand-in for the Unity engine: objects, components, transforms and attributes.
// No renderer and no physics; what is here keeps its state and runs for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model: each GameObject keeps a component list whose first entry is
    /// its Transform, Instantiate clones a hierarchy and then copies fields by reflection, and
    /// destruction, activation and lifecycle calls are passed on to Engine.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object
    {
        internal bool destroyed;
        internal bool destroyQueued;
        private string _name;
        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            foreach (var go in Engine.AllObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is T t && (includeInactive || !(c is Behaviour b) || b.enabled)) return t;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned here. Unity's Instantiate also clones
            // other objects such as ScriptableObjects, which throw ArgumentException in this stub.
            if (source == null) throw new ArgumentException("Instantiate: the original is null");
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            Engine.suspendAwake++;
            try
            {
                clone = CloneHierarchy(source, parent, map);
                foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
            }
            finally { Engine.suspendAwake--; }
            clone.name = source.name + "(Clone)";
            Engine.Activate(clone);
            return (T)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            map[source] = go;
            go.SetActiveRaw(source.activeSelf);
            Transform t = go.transform;
            if (source.transform is RectTransform) t = go.AddComponent<RectTransform>();
            map[source.transform] = t;
            if (parent != null) t.SetParent(parent, false);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = go.components.FirstOrDefault(x => x.GetType() == c.GetType() && !map.ContainsValue(x)) ?? go.AddComponent(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneHierarchy(child.gameObject, t, map);
            return go;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            for (Type type = from.GetType(); type != null && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (engineType && (f.Name.Contains("parent") || f.Name.Contains("children"))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, f.GetValue(to)));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, object current)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                // The clone keeps its own event object, so no listeners are copied. Unity carries
                // over the persistent listeners set in the Inspector.
                case Events.UnityEventBase _: return current ?? Activator.CreateInstance(value.GetType());
                case string _: return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map, null), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map, null));
                    return newList;
                // Other reference values, such as instances of serializable classes, are shared
                // between the original and the clone here. Unity serializes them by value and
                // gives the clone its own copy.
                default: return value;
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;
        internal bool keepOnLoad;
        internal readonly int order;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            order = Engine.Register(this);
        }

        public Transform transform
        {
            get => (Transform)components[0];
            set { }
        }

        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void SetActiveRaw(bool value) => _activeSelf = value;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);

            if (typeof(Transform).IsAssignableFrom(type))
                return transform is RectTransform ? null : transform.ReplaceWithRect();

            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, result, includeInactive);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> result, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            result.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToList()) Collect(child.gameObject, result, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// Matches the whole name only. Unity also accepts a slash-separated hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject?.name; set { if (gameObject != null) gameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken, started, enabledCalled;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point) => rotation * Vector3.Scale(point, lossyScale) + position;

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == _parent) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = newParent;
            _parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            Engine.ActiveChanged(gameObject, was);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (current == null) return null;
            }
            return current;
        }

        internal RectTransform ReplaceWithRect()
        {
            var rect = new RectTransform { gameObject = gameObject };
            rect._parent = _parent;
            rect.children = children;
            rect.localPosition = localPosition;
            rect.localRotation = localRotation;
            rect.localScale = localScale;
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = rect;
            foreach (var child in children) child._parent = rect;
            gameObject.components[0] = rect;
            destroyed = true;
            return rect;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// These are plain fields here and are not tied to sizeDelta or the anchors, whereas Unity
        /// derives them.
        /// </summary>
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            // Anchors and the parent's rect are ignored, so this is simply localPosition's x and
            // y. In Unity it is measured from the anchor reference point.
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// The size comes from sizeDelta alone. Unity adds the parent's size times anchorMax minus
        /// anchorMin, so stretched anchors give a different rect there.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
