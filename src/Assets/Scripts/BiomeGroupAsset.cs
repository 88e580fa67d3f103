/*
 * Serializable asset that holds an ordered list of biome ids forming one group.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BiomeGroupAsset : Asset
{
    public List<string> biomeIds = new List<string>();

    public BiomeGroupAsset(string id) : base(id) {}
}
