/*
 * Bobs a spawned drop up and down around its starting point, scales its sprite into a 0.3-unit
 * box, and keeps it listed in ResourceDropManager from Init until it is destroyed.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class ResourceDropView : MonoBehaviour
{
    private ItemAsset item;

    private float floatTime;
    private Vector3 startPos;
    private const float FLOAT_SPEED = 2.0f;
    private const float FLOAT_HEIGHT = 0.25f;

    public ItemAsset GetItem() => item;

    public void Init(ItemAsset item)
    {
        this.item = item;
        // Captured before anything else moves it; Update sets the position from this point every
        // frame, so moving the object elsewhere is overwritten.
        startPos = transform.position;

        // Auto-scale sprite to fit within 0.3 worldspace square
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null && sr.sprite != null)
        {
            Vector2 spriteSize = sr.sprite.bounds.size;
            // Each axis is scaled separately, so non-square sprites are stretched: a 0.6 by 0.3
            // sprite gets scale 0.5 by 1 and fills the full square.
            float scaleX = 0.3f / spriteSize.x;
            float scaleY = 0.3f / spriteSize.y;
            transform.localScale = new Vector3(scaleX, scaleY, 1f);
        }

        ResourceDropManager.Instance.Register(this);
    }

    void OnDestroy()
    {
        ResourceDropManager.Instance?.Unregister(this);
    }

    void Update()
    {
        floatTime += Time.deltaTime * FLOAT_SPEED;
        // The height follows the sine of accumulated time: FLOAT_SPEED 2 gives a period of about
        // 3.14 s, swinging 0.25 above and below startPos.
        transform.position = startPos + Vector3.up * Mathf.Sin(floatTime) * FLOAT_HEIGHT;
    }
}
