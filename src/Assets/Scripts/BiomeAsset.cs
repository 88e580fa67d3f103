using System;
using System.Collections.Generic;
using DiscordRPC;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Colors are stored as hex strings. The Color properties parse them each time they are read.
/// </summary>
[Serializable]
public class BiomeAsset : Asset
{
    public List<Sprite> tileSprites = new();
    public string[] treeIds;

    /// <summary>
    /// Parsed on every read, so a change to the hex string takes effect immediately.
    /// </summary>
    public Color FarColor => HexToColor(farColorHex);
    public Color FarColor2 => HexToColor(farColorHex2);

    public string farColorHex = "#000000";
    public string farColorHex2 = "#000000";

    public List<BiomeResourceCost> expansionCosts = new();
    public bool sparse; // For biomes like desert and grass biomes where there are not a ton of trees and its more "sparse"

    public BiomeAsset(string id) : base(id)
    {
    }

    /// <summary>
    /// Only six hex digits after the leading '#' parse, and any other length gives black. For
    /// example, "#FF8000" gives r=1, g≈0.502, b=0.
    /// </summary>
    private Color HexToColor(string hex)
    {
        if (string.IsNullOrEmpty(hex))
            return Color.black;

        // default color if parsing fails
        Color color = Color.black;

        hex = hex.TrimStart('#');

        // hex to RGB
        if (hex.Length == 6 && uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out uint rgb))
        {
            float r = ((rgb >> 16) & 0xFF) / 255f;
            float g = ((rgb >> 8) & 0xFF) / 255f;
            float b = (rgb & 0xFF) / 255f;
            color = new Color(r, g, b);
        }

        return color;
    }
}
