using UnityEngine;


/// <summary>
/// Fades the SpriteRenderer alpha from 1 to 0 over fadeTime, then destroys the GameObject. Without
/// a renderer it still destroys on time.
/// </summary>
public class FadeAndDelete : MonoBehaviour
{
    [Tooltip("Duration of the fade in seconds")]
    public float fadeTime = 2.0f;

    private SpriteRenderer sr;
    private float t;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Prevent divide by zero if fadeTime set to 0 in inspector
        if (fadeTime <= 0f) fadeTime = 0.01f;

        // advance timer by delta (scale by speed)
        t += Time.deltaTime / fadeTime;

        if (sr != null)
        {
            Color c = sr.color;
            c.a = Mathf.Lerp(1f, 0f, t);
            sr.color = c;
        }

        // Reached after fadeTime seconds. At 2 s and 60 fps, that is about 120 frames.
        if (t >= 1f)
        {
            Destroy(gameObject);
        }
    }
}
