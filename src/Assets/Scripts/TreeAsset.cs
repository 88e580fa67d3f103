/*
 * Serializable tree record: a sprite, a big-sprite flag, max health defaulting to 50, and resource
 * drops given as item id and amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TreeAsset : Asset
{
    public Sprite sprite;
    public bool bigSprite;
    public int maxHealth = 50;

    public List<ResourceDrop> resourcesToAdd = new();

    public TreeAsset(string id) : base(id) { }
}
