/*
 * Serializable planet record that names its biome group by id, with display text and a rarity
 * defaulting to 1.
 */
using System;

[Serializable]
public class PlanetAsset : Asset
{
    public string biomeGroupId;
    public string planetName;
    public string description;
    public int rarity = 1;
    public PlanetAsset(string id) : base(id)
    {
    }
}
