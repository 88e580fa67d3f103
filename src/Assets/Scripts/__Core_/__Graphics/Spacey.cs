/*
 * Draws a procedural starfield behind the camera it sits on. Start builds a soft round star
 * texture and material, then three particle layers (distant, mid and bright) under a container
 * placed 20 units ahead, each emitting, drifting and fading stars at its own size, speed and
 * brightness. UpdateBackgroundScale then sizes every layer's spawn rectangle to cover the view
 * once. LateUpdate keeps the container in front of the camera and hides it whenever
 * RenderModeSystem reports ShortMode.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Spacey : MonoBehaviour
{
    /// <summary>
    /// The total is split across layers by integer division: 800 gives 400, 266 and 66 stars, so
    /// about 732 are live at once.
    /// </summary>
    public int starCount = 800;
    public Color spaceColor = new Color(0.01f, 0.01f, 0.04f, 1f);

    [Range(0.1f, 5f)]
    public float sizeMultiplier = 1.5f;
    public bool useColorVariety = true;
    public float driftSpeed = 0.4f;
    public float twinkleFrequency = 1.0f;
    
    private GameObject _container;
    private Material _starMat;
    private ParticleSystem[] _layers = new ParticleSystem[3];
    private Camera _cam;
    /// <summary>
    /// Lifetime in seconds; each layer's emission rate is its count divided by this, so a prewarmed
    /// layer holds about count particles.
    /// </summary>
    private const float STAR_LIFETIME = 25f;

    // Cached shape scale — recalculated only when the camera transform changes
    private Vector3 _cachedShapeScale;
    /// <summary>
    /// Once true, UpdateBackgroundScale returns without recomputing anything.
    /// </summary>
    private bool _scaleCached;

    void Start()
    {
        _cam = GetComponent<Camera>();
        // The container and the material must exist before the SetupLayer calls, which parent each
        // layer under the container and give its renderer _starMat.
        CreateBackgroundContainer();
        CreateStarMaterial();

        // Layer 0: Distant Stars (heavily dimmed)
        SetupLayer(0, starCount / 2, 0.2f, 0.3f, 0.1f, 0.4f);
        // Layer 1: Mid Stars
        SetupLayer(1, starCount / 3, 0.4f, 0.6f, 0.4f, 0.7f);
        // Layer 2: Sparse Bright Stars
        SetupLayer(2, starCount / 12, 0.8f, 1.2f, 1f, 1f);

        // A solid clear in the dark space color gives the stars their background; RequireComponent
        // ensures _cam is found.
        _cam.clearFlags = CameraClearFlags.SolidColor;
        _cam.backgroundColor = spaceColor;

        // Runs after the layers exist because it writes each layer's shape scale; any slot still
        // null is skipped.
        UpdateBackgroundScale();
    }

    void CreateBackgroundContainer()
    {
        _container = new GameObject("SpaceBackground_Root");
        _container.transform.SetParent(transform);
        // 20 units along the camera's local forward; the perspective branch of
        // UpdateBackgroundScale uses this z as its depth.
        _container.transform.localPosition = new Vector3(0, 0, 20f);
    }

    void CreateStarMaterial()
    {
        // A 64x64 linear-space texture without mipmaps; alpha falls from the center to zero at
        // radius 26.
        Texture2D starTex = new Texture2D(64, 64, TextureFormat.RGBA32, false, true);
        starTex.filterMode = FilterMode.Bilinear;
        starTex.wrapMode = TextureWrapMode.Clamp;
        for (int y = 0; y < 64; y++)
        {
            for (int x = 0; x < 64; x++)
            {
                float dist = Vector2.Distance(new Vector2(x, y), new Vector2(32, 32));
                // Falloff is 1 at the center (32,32) and 0 from distance 26 outward; alpha is
                // falloff to the power 2.8, so at distance 13, falloff 0.5 gives alpha of about
                // 0.14.
                float falloff = Mathf.Clamp01(1f - (dist / 26f));
                starTex.SetPixel(x, y, new Color(1, 1, 1, Mathf.Pow(falloff, 2.8f)));
            }
        }
        // Uploads the pixels and makes the texture non-readable, dropping its CPU copy, so
        // SetPixel can't be used on it afterwards.
        starTex.Apply(false, true);

        // Tries the URP unlit particle shader first, then the built-in one.
        Shader shader = Shader.Find("Universal Render Pipeline/Particles/Unlit")
                        ?? Shader.Find("Particles/Standard Unlit");
        if (shader == null)
        {
            Debug.LogError("Spacey: No compatible particle shader found!");
            // Disabling the component stops LateUpdate from moving or toggling the container.
            enabled = false;
            return;
        }

        _starMat = new Material(shader);
        _starMat.hideFlags = HideFlags.DontSave;
        
        // URP particle shaders read _BaseMap; the built-in fallback uses the main texture slot.
        if (_starMat.HasProperty("_BaseMap"))
            _starMat.SetTexture("_BaseMap", starTex);
        else
            _starMat.mainTexture = starTex;

        _starMat.EnableKeyword("_ALPHATEST_ON");
        // 3000 is the start of Unity's transparent render queue.
        _starMat.renderQueue = 3000;
    }

    /// <summary>
    /// Builds one star layer as a child particle system: minS and maxS are start sizes before
    /// sizeMultiplier, speedMult scales driftSpeed, brightness becomes the start alpha, and index
    /// picks the _layers slot and the sorting order.
    /// </summary>
    void SetupLayer(int index, int count, float minS, float maxS, float speedMult, float brightness)
    {
        GameObject go = new GameObject($"StarLayer_{index}");
        go.transform.SetParent(_container.transform, false);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        _layers[index] = ps;

        ParticleSystem.MainModule main = ps.main;
        main.loop = true;
        // Prewarm together with loop brings the layer to its steady star count on the first frame
        // instead of starting empty.
        main.prewarm = true;
        main.startLifetime = STAR_LIFETIME;
        main.startSize = new ParticleSystem.MinMaxCurve(minS * sizeMultiplier, maxS * sizeMultiplier);
        // Local simulation keeps existing stars attached to the container as it follows the
        // camera.
        main.simulationSpace = ParticleSystemSimulationSpace.Local;
        main.scalingMode = ParticleSystemScalingMode.Local;

        ParticleSystem.SizeOverLifetimeModule sizeOverLifetime = ps.sizeOverLifetime;
        sizeOverLifetime.enabled = false;

        // Color variety via start color
        if (useColorVariety)
        {
            // The start color comes from this white, pale blue and warm yellow gradient, with the
            // layer's brightness as alpha throughout.
            Gradient varianceGrad = new Gradient();
            varianceGrad.SetKeys(
                new GradientColorKey[] {
                    new GradientColorKey(Color.white, 0f),
                    new GradientColorKey(new Color(0.75f, 0.85f, 1.0f), 0.5f),
                    new GradientColorKey(new Color(1.0f, 0.95f, 0.8f), 1.0f)
                },
                new GradientAlphaKey[] {
                    new GradientAlphaKey(brightness, 0f),
                    new GradientAlphaKey(brightness, 1f)
                }
            );
            main.startColor = new ParticleSystem.MinMaxGradient(varianceGrad);
        }
        else
        {
            main.startColor = new Color(1, 1, 1, brightness);
        }

        ParticleSystem.EmissionModule em = ps.emission;
        // Rate is count / 25 per second; with 25 s lifetimes this keeps about count stars alive,
        // e.g. layer 0 at 800 stars emits 16 per second.
        em.rateOverTime = count / STAR_LIFETIME;

        ParticleSystem.ColorOverLifetimeModule col = ps.colorOverLifetime;
        col.enabled = true; // Keep enabled to fade out individual stars
        Gradient grad = new Gradient();
        // Alpha fades in over the first 15% of life and out over the last 15%, about 3.75 s each
        // at 25 s, multiplied with the start color.
        grad.SetKeys(
            new GradientColorKey[] {
                new GradientColorKey(Color.white, 0f),
                new GradientColorKey(Color.white, 1f)
            },
            new GradientAlphaKey[] {
                new GradientAlphaKey(0, 0),
                new GradientAlphaKey(1, 0.15f),
                new GradientAlphaKey(1, 0.85f),
                new GradientAlphaKey(0, 1)
            }
        );
        col.color = grad;

        ParticleSystem.ShapeModule shape = ps.shape;
        shape.shapeType = ParticleSystemShapeType.Rectangle;
        // Scale cached in UpdateBackgroundScale(), not here

        ParticleSystem.NoiseModule noise = ps.noise;
        // Low-strength noise perturbs positions only; with sizeAmount 0 it never changes star
        // size.
        noise.enabled = true;
        noise.strength = 0.1f;
        noise.frequency = twinkleFrequency;
        noise.sizeAmount = 0f;

        ParticleSystem.VelocityOverLifetimeModule vol = ps.velocityOverLifetime;
        vol.enabled = true;
        // Constant drift along +x with a tenth as much along +y; speedMult gives parallax, e.g. x
        // drift 0.04 for distant stars and 0.4 for bright ones.
        vol.x = new ParticleSystem.MinMaxCurve(driftSpeed * speedMult);
        vol.y = new ParticleSystem.MinMaxCurve(driftSpeed * 0.1f * speedMult);

        ParticleSystemRenderer rend = ps.GetComponent<ParticleSystemRenderer>();
        rend.material = _starMat;
        // Sorting orders -5000 to -4998 place the layers behind sprites with higher orders, with
        // bright stars over distant ones.
        rend.sortingOrder = -5000 + index;
    }

    /// <summary>
    /// Recalculates star spawn area only when camera settings change.
    /// Called once in Start() and cached — not every frame.
    /// </summary>
    void UpdateBackgroundScale()
    {
        if (_scaleCached) return;

        float height, width;
        if (_cam.orthographic)
        {
            // orthographicSize is half the view height, so this is 1.4 times the view; size 10 at
            // 16:9 gives a 49.8 by 28 area.
            height = _cam.orthographicSize * 2.8f;
            width = height * _cam.aspect;
        }
        else
        {
            // Height at the container depth comes from the vertical FOV, widened by aspect, then
            // both are scaled by 2.2; 60 degrees at 16:9 gives 23.1 by 41.1 before scaling and
            // about 50.8 by 90.3 after.
            float depth = _container.transform.localPosition.z;
            height = 2.0f * depth * Mathf.Tan(_cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            width = height * _cam.aspect;
            height *= 2.2f;
            width *= 2.2f;
        }

        // Cache the vector
        _cachedShapeScale = new Vector3(width, height, 1);

        // Apply to all layers once
        foreach (var layer in _layers)
        {
            if (layer == null) continue;
            var shape = layer.shape;
            shape.scale = _cachedShapeScale;
        }

        _scaleCached = true;
    }

    void LateUpdate()
    {
        // Re-pinned every frame 20 world units along the camera's forward; LateUpdate runs after
        // Update camera moves.
        _container.transform.position = transform.position + transform.forward * 20f;

        // The starfield shows in every mode except ShortMode; the activeSelf check skips SetActive
        // when nothing changes, and RenderModeSystem.Instance must already exist.
        bool wantActive = RenderModeSystem.Instance.CurrentMode != GameRenderMode.ShortMode;
        if (_container.activeSelf != wantActive)
            _container.SetActive(wantActive);
    }
}
