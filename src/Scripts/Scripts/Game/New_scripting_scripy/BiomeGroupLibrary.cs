using System.Collections.Generic;
using UnityEngine;

public static class BiomeGroupLibrary
{
    private static List<BiomeGroupAsset> _biomegroups = new List<BiomeGroupAsset>();
    public static List<BiomeGroupAsset> BiomeGroups => _biomegroups;

    public static void RegisterBiomeGroups()
    {

        var group1 = new BiomeGroupBuilder("temperate")
            .AddBiomeId("grass")
            .AddBiomeId("sand")
            .Build();
        _biomegroups.Add(group1);

        var group2 = new BiomeGroupBuilder("desert")
            .AddBiomeId("sand")
            .AddBiomeId("rock")
            .Build();
        _biomegroups.Add(group2);

    }

}
