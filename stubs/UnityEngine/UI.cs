// Stand-in for the Unity engine's UI packages: events, uGUI, TextMeshPro, the EventSystems pointer interfaces and tilemaps.
// Nothing is drawn; every component keeps what is set on it, and buttons and input fields raise their events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToList()) l(arg); }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public float scaleFactor = 1f;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Unity uses the camera for non-overlay canvases and returns false when the point misses
        /// the rectangle's plane. This stub ignores cam and always returns true.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public enum TextAlignmentOptions { TopLeft = 257, Center = 514, BottomRight = 1028 }

    public class TMP_FontAsset : Object { }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public float fontSize = 36f;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public bool enableAutoSizing;
    }

    public class TextMeshProUGUI : TMP_Text { }

    [RequireComponent(typeof(RectTransform))]
    public class TMP_InputField : Behaviour
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        private string _text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        /// <summary>
        /// In this stub only the script's set command raises onEndEdit. Typing and losing focus
        /// never do, unlike TMP's field, which raises it when editing ends.
        /// </summary>
        public SubmitEvent onEndEdit = new SubmitEvent();

        // The field the last click landed on has the focus and takes the typed text, as in Unity.
        internal static TMP_InputField focused;
        public bool isFocused => focused == this;

        void Update()
        {
            if (isFocused) text = Input.TypedInto(text);
        }

        // Setting the text raises onValueChanged, as Unity's does.
        public string text
        {
            get => _text;
            set
            {
                value ??= "";
                if (_text == value) return;
                _text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TilemapRenderer : Renderer { }

    // Cells of size 1; a tile and a colour per cell.
    public class Tilemap : Behaviour
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        private readonly Dictionary<Vector3Int, Color> colors = new Dictionary<Vector3Int, Color>();

        public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out var t) ? t : null;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) tiles.Remove(position);
            else tiles[position] = tile;
        }

        public void SetColor(Vector3Int position, Color color) => colors[position] = color;
        public Color GetColor(Vector3Int position) => colors.TryGetValue(position, out var c) ? c : (GetTile(position) as Tile)?.color ?? Color.white;

        public Vector3 CellToWorld(Vector3Int cell) => transform.TransformPoint(new Vector3(cell.x, cell.y, cell.z));
        public Vector3 GetCellCenterWorld(Vector3Int cell) => transform.TransformPoint(new Vector3(cell.x + 0.5f, cell.y + 0.5f, cell.z));

        /// <summary>
        /// Unity's answer depends on the parent Grid's cell size and keeps a z cell. Here cells are
        /// always size 1 and z is always 0.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 world)
        {
            Vector3 local = transform.InverseTransformPoint(world);
            return new Vector3Int(Mathf.FloorToInt(local.x), Mathf.FloorToInt(local.y), 0);
        }

        public Bounds localBounds
        {
            get
            {
                if (tiles.Count == 0) return new Bounds();
                var b = new Bounds();
                b.SetMinMax(
                    new Vector3(tiles.Keys.Min(c => c.x), tiles.Keys.Min(c => c.y), 0),
                    new Vector3(tiles.Keys.Max(c => c.x) + 1, tiles.Keys.Max(c => c.y) + 1, 0));
                return b;
            }
        }
    }
}
