/*
 * Keeps a registry of resource drop views; Register skips a view that is already listed, so each
 * view appears at most once, and GetAllDrops hands out the live list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceDropManager : MonoBehaviour
{
    public static ResourceDropManager Instance;

    private readonly List<ResourceDropView> drops = new();

    void Awake()
    {
        Instance = this;
    }

    public void Register(ResourceDropView drop)
    {
        if (!drops.Contains(drop))
            drops.Add(drop);
    }

    public void Unregister(ResourceDropView drop)
    {
        drops.Remove(drop);
    }

    public IReadOnlyList<ResourceDropView> GetAllDrops() => drops;
}
