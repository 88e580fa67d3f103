/*
 * Serializable tab record holding a name, description and icon sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class TabAsset : Asset
{
    public string name;
    public string description;
    public Sprite icon;

    public TabAsset(string id) : base(id) { }
}
