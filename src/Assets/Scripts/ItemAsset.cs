/*
 * Declares item categories and a serializable item record with display text, an icon, a category
 * and a Stats container created per instance.
 */
using System;
using UnityEngine;

public enum ItemType
{
    Seed,
    Weapon,
    Misc,
    Resource
}

[Serializable]
public class ItemAsset : Asset
{
    public string displayName;
    public string description;
    public Sprite icon;
    public ItemType type;

    public Stats stats = new();

    public ItemAsset(string id) : base(id) { }
}
