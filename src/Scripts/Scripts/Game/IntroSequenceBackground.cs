/*
 * Runs a title intro on a RawImage. The image starts black; on the first key press a coroutine
 * fades it to white, swaps two sets of scene objects, then fades from white into a procedurally
 * drawn color vortex. Once started, Update redraws the 128x128 vortex texture every frame. The
 * coroutine drives whiteAlpha and vortexVisibility, which the redraw reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(RawImage))]
public class IntroSequenceBackground : MonoBehaviour
{
    /// <summary>
    /// Rates are per second: 2.0 makes the fade to white take about 0.5 s, and 0.5 makes the fade
    /// out take about 2 s.
    /// </summary>
    [SerializeField] private float whiteFadeInSpeed = 2.0f;
    [SerializeField] private float whiteFadeOutSpeed = 0.5f;

    /// <summary>
    /// These objects are hidden and shown while the screen is fully white, so the swap cannot be
    /// seen; null entries are skipped.
    /// </summary>
    [SerializeField] private GameObject[] shitToDisable;
    [SerializeField] private GameObject[] shitToEnable;
    private RawImage displayImage;
    private Texture2D vortexTexture;
    private bool hasStarted;
    private float whiteAlpha;
    private float vortexTimer;
    private float vortexVisibility;

    private void Start()
    {
        displayImage = GetComponent<RawImage>();
        // A black tint on black pixels keeps the screen dark until a key is pressed.
        displayImage.color = Color.black;
        vortexTexture = new Texture2D(128, 128);
        vortexTexture.wrapMode = TextureWrapMode.Repeat;
        vortexTexture.filterMode = FilterMode.Bilinear;
        displayImage.texture = vortexTexture;
        Color[] blackColors = new Color[128 * 128];
        for (int i = 0; i < blackColors.Length; i++) blackColors[i] = Color.black;
        vortexTexture.SetPixels(blackColors);
        vortexTexture.Apply();
    }

    private void Update()
    {
        // hasStarted ensures the sequence starts only once.
        if (!hasStarted && Input.anyKeyDown)
        {
            hasStarted = true;
            StartCoroutine(RunIntroSequence());
        }

        if (hasStarted) UpdateVortexEffect();
    }

    private IEnumerator RunIntroSequence()
    {
        while (whiteAlpha < 1f)
        {
            whiteAlpha += Time.deltaTime * whiteFadeInSpeed;
            // During this fade the texture is white because vortexVisibility is still 0, so the
            // tint alone moves the screen from black to white.
            displayImage.color = Color.Lerp(Color.black, Color.white, whiteAlpha);
            yield return null;
        }

        // Snaps to exact values because the loop can overshoot past 1.
        displayImage.color = Color.white;
        whiteAlpha = 1f;

        foreach (GameObject obj in shitToDisable) if (obj != null) obj.SetActive(false);
        foreach (GameObject obj in shitToEnable) if (obj != null) obj.SetActive(true);

        while (whiteAlpha > 0f)
        {
            whiteAlpha -= Time.deltaTime * whiteFadeOutSpeed;
            // vortexVisibility mirrors whiteAlpha, so the vortex blends in over white as the fade
            // runs; e.g. whiteAlpha 0.25 gives 0.75.
            vortexVisibility = 1f - whiteAlpha;
            yield return null;
        }

        vortexVisibility = 1f;
        whiteAlpha = 0f;
    }

    private void UpdateVortexEffect()
    {
        vortexTimer += Time.deltaTime * 0.8f;
        int res = vortexTexture.width;
        Color[] pixels = new Color[res * res];

        for (int y = 0; y < res; y++)
        {
            for (int x = 0; x < res; x++)
            {
                // Maps pixel indices into the range -1 to 1 so the spiral is centered; e.g. x = 64
                // of 128 gives 0.
                float nx = (2.0f * x / res) - 1.0f;
                float ny = (2.0f * y / res) - 1.0f;
                // Atan2 divided by 2π gives the angle in turns, from -0.5 to 0.5.
                float angle = (Mathf.Atan2(ny, nx) / (2.0f * Mathf.PI));
                float distance = Mathf.Sqrt(nx * nx + ny * ny);
                // The 0.5/(distance+0.05) term winds the hue faster near the center, and the 0.05
                // avoids division by zero. Adding vortexTimer rotates the pattern over time.
                float spiralFactor = angle + (0.5f / (distance + 0.05f)) + vortexTimer;
                // Brightness ramps from 0 at the center to full at distance 2/3 and beyond,
                // leaving a dark middle.
                float alpha = Mathf.SmoothStep(0, 1, distance * 1.5f);
                // Abs folds the negative remainders that come from negative angles into the 0 to 1
                // hue range.
                Color pixelColor = Color.HSVToRGB(Mathf.Abs(spiralFactor % 1.0f), 0.7f, alpha);

                // Only fade in if we are actually past the start sequence
                if (!hasStarted)
                    pixels[y * res + x] = Color.black;
                else
                    pixels[y * res + x] = Color.Lerp(Color.white, pixelColor, vortexVisibility);
            }
        }
        vortexTexture.SetPixels(pixels);
        vortexTexture.Apply();
    }
}
