/*
 * Fluent builder for one PlanetAsset; Build returns the same instance that the setters wrote into.
 */
using UnityEngine;

public class PlanetBuilder
{
    private PlanetAsset p;

    public PlanetBuilder(string id)
    {
        p = new PlanetAsset(id);
    }

    public PlanetBuilder SetBiomeGroup(string biomeGroupId)
    {
        p.biomeGroupId = biomeGroupId;
        return this;
    }

    /// <summary>
    /// Rarity is clamped to 1 through 10, so 0 becomes 1 and 15 becomes 10; without this call it
    /// stays at the asset's default of 1.
    /// </summary>
    public PlanetBuilder SetRarity(int r)
    {
        p.rarity = Mathf.Clamp(r, 1, 10);
        return this;
    }
    
    public PlanetBuilder SetName(string name)
    {
        p.planetName = name;
        return this;
    }
    
    public PlanetBuilder SetDescription(string desc)
    {
        p.description = desc;
        return this;
    }

    public PlanetAsset Build()
    {
        return p;
    }
}
