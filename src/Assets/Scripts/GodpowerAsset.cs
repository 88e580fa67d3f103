using System;
using UnityEngine;
using UnityEngine.Tilemaps;

[Serializable]
public class GodpowerAsset : Asset
{
    public string name;
    public string description;

    // The behavior, using a delegate or event
    public Action<Vector3Int, TileBase, GodpowerAsset> onTileClicked;

    public GodpowerAsset(string id) : base(id) { }
}
