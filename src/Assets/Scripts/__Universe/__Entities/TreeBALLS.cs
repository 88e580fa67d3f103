/*
 * Gives a tree two reactions: Shake jitters it around its position for 0.3 s, restarting cleanly
 * if it is already shaking, and FallOver turns it into a spinning Rigidbody2D under gravity and
 * adds FadeAndDelete with a 3 s fade. Both do nothing while the object is inactive in the
 * hierarchy.
 */
using System;
using System.Collections;
using UnityEngine;

public class TreeBALLS : MonoBehaviour
{
    private Coroutine _shakeCoroutine;
    private Vector3 _originalPos;

    public void Shake()
    {
        if (!gameObject.activeInHierarchy)
            return;

        if (_shakeCoroutine != null)
        {
            StopCoroutine(_shakeCoroutine);
            transform.position = _originalPos; // back from the stopped shake's offset
        }

        _shakeCoroutine = StartCoroutine(ShakeCoroutine());
    }

    private IEnumerator ShakeCoroutine()
    {
        // Also stored in the field so that Shake can restore it if this run is stopped midway.
        Vector3 originalPos = _originalPos = transform.position;
        float duration = 0.3f;
        float timer = 0f;

        while (timer < duration)
        {
            // Random shake offset
            float x = UnityEngine.Random.Range(-0.1f, 0.1f);
            float y = UnityEngine.Random.Range(-0.05f, 0.05f);
            transform.position = originalPos + new Vector3(x, y, 0f);

            timer += Time.deltaTime;
            yield return null;
        }

        transform.position = originalPos;
    }
    
    public void FallOver()
    {
        if (!gameObject.activeInHierarchy)
            return;

        // Make it a physics object
        Rigidbody2D rb = gameObject.AddComponent<Rigidbody2D>();
        rb.gravityScale = 1f;
        rb.angularVelocity = UnityEngine.Random.Range(-200f, 200f); // random spin as it falls

        gameObject.AddComponent<FadeAndDelete>().fadeTime = 3f;
    }

}
