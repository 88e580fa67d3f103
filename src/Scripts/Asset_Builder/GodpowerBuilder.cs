/*
 * Fluent builder for one GodpowerAsset. SetAction replaces any earlier tile-click handler, which
 * takes a cell position, a tile and the power asset.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

public class GodpowerBuilder
{
    private GodpowerAsset _power;

    public GodpowerBuilder(string id)
    {
        _power = new GodpowerAsset(id);
    }

    public GodpowerBuilder SetName(string name) { _power.name = name; return this; }
    public GodpowerBuilder SetDescription(string desc) { _power.description = desc; return this; }
    public GodpowerBuilder SetAction(Action<Vector3Int, TileBase, GodpowerAsset> action)
    {
        _power.onTileClicked = action;
        return this;
    }

    public GodpowerAsset Build() => _power;
}
