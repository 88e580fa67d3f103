/*
 * Registers two named biome groups, each a list of biome ids, into a static list read through
 * BiomeGroups. "sand" appears in both groups, so one biome id can belong to several groups.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BiomeGroupLibrary
{
    private static List<BiomeGroupAsset> _biomegroups = new List<BiomeGroupAsset>();
    public static List<BiomeGroupAsset> BiomeGroups => _biomegroups;

    public static void RegisterBiomeGroups()
    {

        var temperate = new BiomeGroupBuilder("temperate")
            .AddBiomeId("grass")
            .AddBiomeId("sand")
            .Build();
        _biomegroups.Add(temperate);

        var desert = new BiomeGroupBuilder("desert")
            .AddBiomeId("sand")
            .AddBiomeId("rock")
            .Build();
        _biomegroups.Add(desert);

    }

}
