/*
 * Fluent builder for one BiomeAsset: each setter writes straight into the asset and returns the
 * builder, and Build returns that same instance. Colors are stored as hex strings and are only
 * parsed when the asset's color properties are read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DiscordRPC;
using UnityEngine;
using UnityEngine.Tilemaps;

public class BiomeBuilder
{
    private BiomeAsset b;

    public BiomeBuilder(string id)
    {
        b = new BiomeAsset(id);
    }


    public BiomeBuilder SetFarColor(string hex)
    {
        b.farColorHex = hex;
        return this;
    }

    public BiomeBuilder SetFarColor2(string hex)
    {
        b.farColorHex2 = hex;
        return this;
    }

    // Add a single tile sprite to the biome
    public BiomeBuilder AddTile(Sprite s)
    {
        if (s != null)
            b.tileSprites.Add(s);
        return this;
    }

    // Replace all tile sprites
    public BiomeBuilder SetTiles(IEnumerable<Sprite> sprites)
    {
        // ToList copies the sequence, so later changes to the caller's collection do not reach the
        // biome.
        b.tileSprites = sprites.ToList();
        return this;
    }

    public BiomeBuilder SetTrees(params string[] ids)
    {
        b.treeIds = ids;
        return this;
    }

    public BiomeBuilder SetSparse(bool sparsey)
    {
        b.sparse = sparsey;
        return this;
    }

    public BiomeBuilder AddResource(string resourceId, int amount)
    {
        // Looks the id up in AssetManager's item list when this call runs, so the items must
        // already be registered; if none matches, the cost is still added with a null resource.
        var res = AssetManager.Instance.items.FirstOrDefault(i => i.id == resourceId);
        b.expansionCosts.Add(new BiomeResourceCost
        {
            resource = res,
            amount = amount
        });
        return this;
    }

    // Final build step
    public BiomeAsset Build()
    {
        return b;
    }
}
