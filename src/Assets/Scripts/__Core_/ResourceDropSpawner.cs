/*
 * Creates a world pickup for an item: a new object showing the item's icon as a sprite, with a
 * ResourceDropView that animates and registers it.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class ResourceDrop
{
    public string itemId;
    public int amount;
}

public static class ResourceDropSpawner
{
    public static void Spawn(ItemAsset item, Vector3 position)
    {
        // Offsets the spawn point randomly by up to 0.2 units in any direction, z included.
        GameObject go = new GameObject("Drop_" + item.displayName)
        {
            transform = { position = position + Random.insideUnitSphere * 0.2f }
        };

        var spriteRenderer = go.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = item.icon;
        spriteRenderer.sortingOrder = 5;

        var dropView = go.AddComponent<ResourceDropView>();
        dropView.Init(item);
    }
}
