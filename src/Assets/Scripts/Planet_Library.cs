/*
 * Registers two planet assets into a static list that is read through Planets. Each gets a biome
 * group string and a rarity: 3 for the temperate one and 7 for the desert one. Calling
 * RegisterPlanets again appends both a second time.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PlanetLibrary
{
    public static List<PlanetAsset> Planets => _planets;
    private static List<PlanetAsset> _planets = new List<PlanetAsset>();

    public static void RegisterPlanets()
    {
        var earth = new PlanetBuilder("planet_greenrock")
            .SetBiomeGroup("temperate")
            .SetRarity(3)
            .SetName("Greenrock")
            .SetDescription("A lush planet with rocky outcrops.")
            .Build();
        _planets.Add(earth);

        var mars = new PlanetBuilder("planet_barren")
            .SetBiomeGroup("desert")
            .SetRarity(7)
            .SetName("Barren Dune")
            .SetDescription("Dry dunes and scattered stone.")
            .Build();
        _planets.Add(mars);
    }
}
