// Stand-in for the Unity engine: camera, sprites, textures, materials, renderers, particles, resources and JSON.
// Nothing is drawn; each type keeps what is set on it, and the camera maps points as Unity's orthographic camera does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's rendering types as plain holders of state. The camera maps points with an
    /// orthographic formula, and the particle modules read and write one shared Settings object.
    /// Resources reads PNG sizes from disk, and JsonUtility goes through System.Text.Json.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;

        public float aspect => Screen.width / (float)Screen.height;

        /// <summary>
        /// Returns the first active, enabled camera found, whatever its tag. Unity returns the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        // The camera looks along +z; z of a screen point is the distance in front of it.
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            // orthographic, fieldOfView and the camera's rotation are never read, so every camera
            // maps as an unrotated orthographic one. In Unity, perspective cameras map
            // differently.
            Vector3 p = transform.position;
            return new Vector3(
                p.x + (screen.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                p.y + (screen.y / Screen.height - 0.5f) * 2f * orthographicSize,
                p.z + screen.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3(
                (world.x - p.x) / (2f * orthographicSize * aspect) + 0.5f,
                (world.y - p.y) / (2f * orthographicSize) + 0.5f,
                world.z - p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear = false) : this(width, height) { }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        /// <summary>
        /// Out-of-range coordinates are always clamped. Unity clamps or repeats them according to
        /// wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };

        // Unity's sprite bounds: in units, around the pivot, 0.2 deep.
        public Bounds bounds => new Bounds(
            new Vector3((0.5f - pivot.x) * rect.width / pixelsPerUnit, (0.5f - pivot.y) * rect.height / pixelsPerUnit, 0),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>
        /// Any name gives a new shader. Unity returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }

        public Material(Shader shader) { this.shader = shader; name = shader?.name; }

        /// <summary>
        /// True only for names passed to SetTexture. Unity checks the properties the shader
        /// declares, and mainTexture is not linked to any property name here.
        /// </summary>
        public bool HasProperty(string name) => properties.ContainsKey(name);
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        public void SetColor(int nameID, Color value) => colors[nameID] = value;
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out var c) ? c : new Color(0, 0, 0, 0);
    }

    public class Renderer : Component
    {
        private readonly Dictionary<int, Color> block = new Dictionary<int, Color>();
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.colors.Clear();
            foreach (var kv in block) properties.colors[kv.Key] = kv.Value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block.Clear();
            foreach (var kv in properties.colors) block[kv.Key] = kv.Value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                var scale = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                // Rotation is ignored. Unity's bounds are world-aligned boxes that enclose the
                // rotated sprite.
                return new Bounds(transform.position + Vector3.Scale(b.center, s), Vector3.Scale(b.size, scale));
            }
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public float angularVelocity;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum ParticleSystemShapeType { Sphere = 0, Cone = 4, Box = 5, Circle = 10, Rectangle = 18 }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public float constant => constantMax;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;
            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        // Unity's modules are views onto the system: what is set on one stays on the system.
        public class Settings
        {
            public bool loop = true, prewarm;
            public MinMaxCurve startLifetime = 5f, startSize = 1f, rateOverTime = 10f;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode;
            public MinMaxGradient startColor = Color.white;
            public bool sizeOverLifetime, colorOverLifetime, noise, velocityOverLifetime;
            public Gradient color = new Gradient();
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public Vector3 scale = Vector3.one;
            public float noiseStrength = 1f, noiseFrequency = 0.5f, noiseSizeAmount;
            public MinMaxCurve velocityX, velocityY;
        }

        public readonly Settings settings = new Settings();

        public MainModule main => new MainModule(settings);
        public SizeOverLifetimeModule sizeOverLifetime => new SizeOverLifetimeModule(settings);
        public EmissionModule emission => new EmissionModule(settings);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(settings);
        public ShapeModule shape => new ShapeModule(settings);
        public NoiseModule noise => new NoiseModule(settings);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(settings);

        public struct MainModule
        {
            private readonly Settings s;
            internal MainModule(Settings s) { this.s = s; }
            public bool loop { get => s.loop; set => s.loop = value; }
            public bool prewarm { get => s.prewarm; set => s.prewarm = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => s.simulationSpace; set => s.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => s.scalingMode; set => s.scalingMode = value; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
        }

        public struct SizeOverLifetimeModule
        {
            private readonly Settings s;
            internal SizeOverLifetimeModule(Settings s) { this.s = s; }
            public bool enabled { get => s.sizeOverLifetime; set => s.sizeOverLifetime = value; }
        }

        public struct EmissionModule
        {
            private readonly Settings s;
            internal EmissionModule(Settings s) { this.s = s; }
            public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly Settings s;
            internal ColorOverLifetimeModule(Settings s) { this.s = s; }
            public bool enabled { get => s.colorOverLifetime; set => s.colorOverLifetime = value; }
            /// <summary>
            /// Only the gradient is stored, so a MinMaxGradient made from a plain Color leaves a
            /// null gradient. Unity keeps the color.
            /// </summary>
            public MinMaxGradient color { get => new MinMaxGradient(s.color); set => s.color = value.gradient; }
        }

        public struct ShapeModule
        {
            private readonly Settings s;
            internal ShapeModule(Settings s) { this.s = s; }
            public ParticleSystemShapeType shapeType { get => s.shapeType; set => s.shapeType = value; }
            public Vector3 scale { get => s.scale; set => s.scale = value; }
        }

        public struct NoiseModule
        {
            private readonly Settings s;
            internal NoiseModule(Settings s) { this.s = s; }
            public bool enabled { get => s.noise; set => s.noise = value; }
            /// <summary>
            /// Only constantMax is kept, so a min–max range collapses to one value. Unity keeps the
            /// whole curve.
            /// </summary>
            public MinMaxCurve strength { get => s.noiseStrength; set => s.noiseStrength = value.constant; }
            public float frequency { get => s.noiseFrequency; set => s.noiseFrequency = value; }
            public MinMaxCurve sizeAmount { get => s.noiseSizeAmount; set => s.noiseSizeAmount = value.constant; }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly Settings s;
            internal VelocityOverLifetimeModule(Settings s) { this.s = s; }
            public bool enabled { get => s.velocityOverLifetime; set => s.velocityOverLifetime = value; }
            public MinMaxCurve x { get => s.velocityX; set => s.velocityX = value; }
            public MinMaxCurve y { get => s.velocityY; set => s.velocityY = value; }
        }
    }

    public class ParticleSystemRenderer : Renderer { }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // Loads Resources/<path>.png beside the build as a sprite of the PNG's size; null where there is none.
        public static T Load<T>(string path) where T : Object
        {
            // Any type other than Sprite gives null. Unity's Resources.Load also loads other asset
            // types.
            if (typeof(T) != typeof(Sprite)) return null;
            lock (loaded)
            {
                if (loaded.TryGetValue(path, out var cached)) return (T)cached;
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
                Sprite sprite = null;
                if (File.Exists(file))
                {
                    byte[] png = File.ReadAllBytes(file);
                    int width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
                    int height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
                    var texture = new Texture2D(width, height) { name = Path.GetFileName(path) };
                    sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
                }
                loaded[path] = sprite;
                return (T)(Object)sprite;
            }
        }
    }

    public static class JsonUtility
    {
        private static JsonSerializerOptions Options(bool pretty) => new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty };

        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties and skips
        /// private SerializeField fields. Unity's JsonUtility writes only public fields and fields
        /// marked SerializeField.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options(false));
    }
}
