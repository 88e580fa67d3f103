/*
 * Builds three terrain biomes, each from its tile sprites, two far-view hex colors, the tree ids
 * that can grow there, a sparseness flag and a wood amount. The built biomes are appended to a
 * static list read through Biomes, with LoadTileSet supplying the sprites from Resources folders.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BiomeLibrary
{
    private static List<BiomeAsset> _biomes = new List<BiomeAsset>();
    public static List<BiomeAsset> Biomes => _biomes;

    public static void RegisterBiomes()
    {
        // Your sprite sheet for this biome using loaded sprites. 4 sprites per biome.
        var grassTiles = LoadTileSet("grass", 4);  // looks for tile_0, tile_1, tile_2, tile_3
        // The tile sets are loaded before the builders so each biome receives its finished list.
        var rockTiles = LoadTileSet("rock", 4);
        var sandTiles = LoadTileSet("sand", 4);
        
        var grass = new BiomeBuilder("grass")
            .SetTiles(grassTiles)
            .SetFarColor("#6BBF59")
            .SetFarColor2("#58A64B")
            .SetTrees(new string[] { "wisp","whirly", "whip" })
            .SetSparse(false)
            .AddResource("wood",50)
            .Build();
        _biomes.Add(grass);

        // Sand uses the cactus tree ids and is the only biome marked sparse.
        var sand = new BiomeBuilder("sand")
            .SetTiles(sandTiles)
            .SetFarColor("#EED8A7")
            .SetFarColor2("#DCC28A")
            .SetTrees(new string[] { "cacti1", "cacti2", "cacti3", "cacti4" })
            .SetSparse(true)
            .AddResource("wood",50000)
            .Build();
        _biomes.Add(sand);

        var rock = new BiomeBuilder("rock")
            .SetTiles(rockTiles)
            .SetFarColor("#9E9E9E")
            .SetFarColor2("#7F7F7F")
            .SetTrees(new string[] { "wisp","whirly", "whip" })
            .SetSparse(false)
            .AddResource("wood",50000)
            .Build();
        _biomes.Add(rock);
        
    }
    
    /// <summary>
    /// Loads tiles/{subfolder}/tile_0 up to tile_{count-1} and skips any that Resources.Load cannot
    /// find, so the list can be shorter than count; e.g. a missing tile_2 yields three sprites:
    /// tile_0, tile_1 and tile_3.
    /// </summary>
    private static List<Sprite> LoadTileSet(string subfolder, int count)
    {
        List<Sprite> tiles = new List<Sprite>();
        
        for (int i = 0; i < count; i++)
        {
            Sprite sprite = Resources.Load<Sprite>($"tiles/{subfolder}/tile_{i}");
            if (sprite != null)
            {
                tiles.Add(sprite);
            }
        }
        
        return tiles;
    }
}
