/*
 * Registers one building asset, a campfire with 500 health and 20 defense, into a static list read
 * through Buildings. It lists wood at an amount of zero and is marked as not buildable.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BuildingLibrary
{
    private static List<BuildingAsset> _buildings = new List<BuildingAsset>();
    public static List<BuildingAsset> Buildings => _buildings;

    public static void RegisterBuildings()
    {
        var campfire = new BuildingBuilder("campfire")
            .SetName("Campfire")
            .AddResourceToBuild("wood", 0)
            .SetStat("health", 500)
            .SetStat("defense", 20)
            .SetCanBeBuilt(false)
            .Build();
        _buildings.Add(campfire);

    }

}
