/*
 * Serializable system record with display text, a rarity defaulting to 1, and a color kept as a
 * hex string that is parsed on every read of Color.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

[Serializable]
public class SystemAsset : Asset
{
    public string name;
    public string description;
    public int rarity = 1;

    public Color Color => HexToColor(cola); // "#FF0000"
    public string cola = "#000000";

    private Color HexToColor(string hex)
    {
        if (string.IsNullOrEmpty(hex))
            return Color.black;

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
    public SystemAsset(string id) : base(id) { }
}
