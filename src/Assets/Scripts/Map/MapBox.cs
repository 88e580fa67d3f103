/*
 * Generates the planet's cell grid when it wakes and answers biome and tile lookups for positions.
 * Awake records the static instance and lays every cell: the planet type selects a biome group
 * from AssetManager, and 24 random patch centers each get a biome. Each cell then takes the biome
 * of its nearest center and a random tile sprite from that biome. Start renders the same biome
 * grid as a one-pixel-per-cell far-view sprite. The grid is shared state, and the lookups return
 * null outside it or before it exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace MapGen
{
    public class MapBox : MonoBehaviour
    {
        public static MapBox instance;

        public int width = 20;
        public int height = 12;
        public int planetScale = 5; // the map is width*planetScale by height*planetScale cells
        public Tilemap tilemap;
        public string planetType = "planet_greenrock";

        /// <summary>
        /// When there are fewer biomes than patches, biomes repeat by index modulo the biome count.
        /// </summary>
        private const int BiomePatches = 24;

        private BiomeAsset[,] _biomes;

        void Awake()
        {
            instance = this;
            LayPlanet();
        }

        void Start()
        {
            // a low quality version of the map that you view from far angles
            RenderModeSystem.Instance.bitchballs.GetComponent<SpriteRenderer>().sprite = MakeFarView();
        }

        private void LayPlanet()
        {
            // With the defaults 20, 12 and 5 this is a 100 by 60 grid.
            int w = width * planetScale;
            int h = height * planetScale;
            _biomes = new BiomeAsset[w, h];

            // A missing planet leaves group null through the ?. lookups, which makes biomes empty
            // and leads to the error case below.
            PlanetAsset planet = AssetManager.Instance.planets.FirstOrDefault(p => p.id == planetType);
            BiomeGroupAsset group = AssetManager.Instance.biomegroups.FirstOrDefault(g => g.id == planet?.biomeGroupId);
            List<BiomeAsset> biomes = AssetManager.Instance.biomes.Where(b => group != null && group.biomeIds.Contains(b.id)).ToList();
            // On this early return _biomes is allocated but all null. MakeFarView then sets no
            // pixels, the lookups return null for every cell, and no tiles are placed.
            if (biomes.Count == 0)
            {
                Debug.LogError($"[MapBox] planet '{planetType}' has no biomes");
                return;
            }

            // patches: every cell takes the biome of its nearest patch center
            Vector2Int[] centers = new Vector2Int[BiomePatches];
            BiomeAsset[] patchBiomes = new BiomeAsset[BiomePatches];
            for (int i = 0; i < BiomePatches; i++)
            {
                centers[i] = new Vector2Int(Random.Range(0, w), Random.Range(0, h));
                // Example: with 3 biomes, patches 0, 3, 6 and onward get the first biome, patches
                // 1, 4, 7 and onward the second, and so on, so each biome covers 8 patches.
                patchBiomes[i] = biomes[i % biomes.Count];
            }

            // One Tile is made per sprite and shared by every cell that drew that sprite. Cells
            // whose biome has no sprites all share one empty tile.
            Dictionary<Sprite, Tile> tiles = new Dictionary<Sprite, Tile>();
            Tile blank = ScriptableObject.CreateInstance<Tile>();
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int nearest = 0;
                    int best = int.MaxValue;
                    for (int i = 0; i < BiomePatches; i++)
                    {
                        int dx = centers[i].x - x, dy = centers[i].y - y;
                        // Strict less-than keeps the lower index on ties, so the earlier patch
                        // claims cells that are equally far from two centers.
                        if (dx * dx + dy * dy < best)
                        {
                            best = dx * dx + dy * dy;
                            nearest = i;
                        }
                    }

                    BiomeAsset biome = patchBiomes[nearest];
                    _biomes[x, y] = biome;

                    Tile tile = blank;
                    if (biome.tileSprites.Count > 0)
                    {
                        Sprite sprite = biome.tileSprites[Random.Range(0, biome.tileSprites.Count)];
                        if (!tiles.TryGetValue(sprite, out tile))
                        {
                            tile = ScriptableObject.CreateInstance<Tile>();
                            tile.sprite = sprite;
                            tiles[sprite] = tile;
                        }
                    }
                    // Tilemap cell (x, y) matches _biomes[x, y], which GetBiomeAtCell relies on.
                    tilemap.SetTile(new Vector3Int(x, y, 0), tile);
                }
            }
        }

        // one pixel a cell, in its biome's far colours
        private Sprite MakeFarView()
        {
            // Uses the same size as LayPlanet and reads _biomes, so it needs Awake to have laid
            // the planet first.
            int w = width * planetScale;
            int h = height * planetScale;
            Texture2D texture = new Texture2D(w, h);
            texture.filterMode = FilterMode.Point;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    BiomeAsset biome = _biomes[x, y];
                    if (biome != null)
                        texture.SetPixel(x, y, Random.value < 0.5f ? biome.FarColor : biome.FarColor2);
                }
            }
            texture.Apply();
            // With the pivot at the bottom-left and 1 pixel per unit, pixel (x, y) covers units x
            // to x+1 and y to y+1 from the sprite's origin.
            return Sprite.Create(texture, new Rect(0, 0, w, h), Vector2.zero, 1f);
        }

        public BiomeAsset GetBiomeAtCell(Vector3Int cell)
        {
            // Negative cells from positions left of or below the map are rejected here too.
            if (_biomes == null || cell.x < 0 || cell.y < 0 || cell.x >= _biomes.GetLength(0) || cell.y >= _biomes.GetLength(1))
                return null;
            return _biomes[cell.x, cell.y];
        }

        /// <summary>
        /// World positions go through the tilemap's own cell conversion, so the result follows the
        /// tilemap's transform.
        /// </summary>
        public BiomeAsset GetBiomeAtWorldPosition(Vector3 position) => GetBiomeAtCell(tilemap.WorldToCell(position));

        public TileBase GetTileAtWorldPosition(Vector3 position, out Vector3Int cell)
        {
            cell = tilemap.WorldToCell(position);
            return tilemap.GetTile(cell);
        }
    }
}
