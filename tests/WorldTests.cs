/*
 * Play-mode tests that load the World scene through the Play helper, drive it by frames, scripted
 * input or spawns, and then inspect AssetManager libraries, MapBox cells, tilemap and far-view
 * pixels, the calendar, trees, the camera and the render mode. Each test reloads the scene first,
 * so no test depends on state left by another.
 */
using System.Linq;
using MapGen;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Reads the size of each AssetManager library in a fixed order, which the expected array in
    /// the reload test must follow position by position.
    /// </summary>
    private static int[] LibraryCounts()
    {
        AssetManager a = AssetManager.Instance;
        return new[]
        {
            a.names.Count, a.items.Count, a.sizes.Count, a.speciestraits.Count, a.species.Count, a.actors.Count, a.trees.Count,
            a.buildings.Count, a.biomes.Count, a.biomegroups.Count, a.planets.Count, a.systems.Count, a.tabs.Count, a.buttons.Count, a.powers.Count
        };
    }

    [Fact]
    public void EveryLibraryIsRegisteredOnceWhenTheWorldLoadsAgain()
    {
        Play.Scene("World");
        int[] first = LibraryCounts();
        // The second load runs on top of the first, so the comparison below fails if any library
        // adds its entries again on reload instead of registering them once.
        Play.Scene("World");

        Assert.Equal(new[] { 3, 1, 1, 18, 3, 3, 7, 1, 3, 2, 2, 30, 6, 2, 2 }, first);
        Assert.Equal(first, LibraryCounts());
        // Single throws unless a biome has exactly one expansion cost, so this also checks that
        // count.
        Assert.All(AssetManager.Instance.biomes, b => Assert.Equal("wood", b.expansionCosts.Single().resource.id));
    }

    [Fact]
    public void ThePlanetIsLaidInPatchesOfItsBiomeGroupsBiomes()
    {
        Play.Scene("World");
        MapBox map = MapBox.instance;
        var temperate = AssetManager.Instance.biomegroups.Single(g => g.id == "temperate").biomeIds;
        // The cell grid is the map size scaled by planetScale on both axes; sameAsRight counts
        // cells whose right neighbour has the same biome.
        int w = map.width * map.planetScale, h = map.height * map.planetScale, sameAsRight = 0;

        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
                var cell = new Vector3Int(x, y, 0);
                BiomeAsset biome = map.GetBiomeAtCell(cell);
                Assert.Contains(biome.id, temperate);
                Assert.Contains(((Tile)map.tilemap.GetTile(cell)).sprite, biome.tileSprites);
                // The x + 1 < w guard stops the last column from reading past the edge, where the
                // lookup returns null.
                if (x + 1 < w && map.GetBiomeAtCell(new Vector3Int(x + 1, y, 0)) == biome) sameAsRight++;
            }

        // More than 80% of cells must match their right neighbour, which rules out a biome picked
        // per cell at random.
        Assert.True(sameAsRight > 0.8 * w * h, "biomes lie in patches");
        // The cells on the horizontal midline, the vertical midline and the diagonal together must
        // show exactly two distinct biome ids.
        Assert.Equal(2, Enumerable.Range(0, w).Select(x => map.GetBiomeAtCell(new Vector3Int(x, h / 2, 0)).id).Concat(
            Enumerable.Range(0, h).Select(y => map.GetBiomeAtCell(new Vector3Int(w / 2, y, 0)).id)).Concat(
            Enumerable.Range(0, w).Select(x => map.GetBiomeAtCell(new Vector3Int(x, x * h / w, 0)).id)).Distinct().Count());
        Assert.Null(map.GetBiomeAtCell(new Vector3Int(-1, 0, 0)));
        Assert.Null(map.GetBiomeAtCell(new Vector3Int(w, h - 1, 0)));

        Assert.NotNull(map.GetTileAtWorldPosition(new Vector3(10.7f, 20.2f, 0f), out Vector3Int on));
        // The world position is floored to a cell: 10.7 and 20.2 give cell 10,20.
        Assert.Equal(new Vector3Int(10, 20, 0), on);
        Assert.Null(map.GetTileAtWorldPosition(new Vector3(-2.5f, 3f, 0f), out Vector3Int off));
        // Negative coordinates floor away from zero: -2.5 gives -3, not -2; the cell is still
        // reported through out even though no tile is returned.
        Assert.Equal(new Vector3Int(-3, 3, 0), off);
        Assert.Same(map.GetBiomeAtCell(on), map.GetBiomeAtWorldPosition(new Vector3(10.7f, 20.2f, 0f)));
    }

    [Fact]
    public void TheFarViewIsDrawnFromTheBiomesFarColours()
    {
        Play.Scene("World");
        MapBox map = MapBox.instance;
        Texture2D far = GameObject.Find("FarView").GetComponent<SpriteRenderer>().sprite.texture;

        // Each far-view pixel stands for one cell, so the pixel at x,y is checked against the
        // biome of cell x,y.
        Assert.Equal(map.width * map.planetScale, far.width);
        for (int y = 0; y < far.height; y++)
            for (int x = 0; x < far.width; x++)
            {
                BiomeAsset biome = map.GetBiomeAtCell(new Vector3Int(x, y, 0));
                Color pixel = far.GetPixel(x, y);
                Assert.True(pixel == biome.FarColor || pixel == biome.FarColor2, $"pixel {x},{y} is {pixel}");
            }
    }

    [Fact]
    public void ActorsGetGeneratedNames()
    {
        Play.Scene("World");
        Actor first = Play.Spawn("human", Play.CellCenter(40, 30));
        Actor second = Play.Spawn("human", Play.CellCenter(60, 30));
        var parts = AssetManager.Instance.names.Single(n => n.id == "human_names").group1;

        Assert.NotEqual("UNKNOWN", first.actorName);
        Assert.NotEqual("UNKNOWN", second.actorName);
        // The first word of a generated name must be one of the human_names group1 parts.
        Assert.Contains(first.actorName.Split(' ')[0], parts);
        Assert.Contains(second.actorName.Split(' ')[0], parts);
    }

    [Fact]
    public void TheCalendarCountsDaysMonthsAndYearsAndTheTimeScaleSpeedsIt()
    {
        Play.Scene("World");
        Image dayBar = GameObject.Find("DayBar").GetComponent<Image>();

        // The asserted fills put a day at about 300 frames: 295 frames leave the bar nearly full,
        // and 450 land near the middle of the second day.
        Play.Frames(295);
        Assert.Contains("Date: 1st of Gecko", Play.Screen());
        Assert.True(dayBar.fillAmount > 0.95f);

        Play.Frames(155);
        string screen = Play.Screen();
        Assert.Contains("Date: 2nd of Gecko", screen);
        Assert.Contains("Year: 1", screen);
        Assert.InRange(dayBar.fillAmount, 0.45f, 0.55f);

        Calenda.SetTimeScale(75f);
        // Until stops when the year turns to 2 or when the frame cap is reached; after it the date
        // must read day one of the first month again.
        Play.Until(() => Calenda.Year == 2, 15 * 8 * 4 + 10);
        screen = Play.Screen();
        Assert.Contains("Date: 1st of Gecko", screen);
        Assert.Contains("Year: 2", screen);

        Calenda.SetTimeScale(500f); // 25 s of game time in three frames
        Play.Frames(3);
        Assert.InRange(Calenda.Day, 5, 6);
        Assert.InRange(Calenda.DayProgress, 0f, 1f);
    }

    [Fact]
    public void TreeClustersGrowAFewTreesOnTheirBiomeEachDay()
    {
        Play.Scene("World");
        // The tree list starts empty, so counts[0] is 0 and the first day's growth is counted from
        // nothing.
        Assert.Empty(TreeManager.Instance._trees);

        var counts = new System.Collections.Generic.List<int> { 0 };
        for (int day = 0; day < 3; day++)
        {
            Play.Frames(300);
            counts.Add(TreeManager.Instance._trees.Count);
        }

        // Growth on the first day must be positive, and each later day may add nothing but never
        // removes trees.
        Assert.True(counts[1] > 0);
        for (int day = 1; day < counts.Count; day++)
            Assert.InRange(counts[day] - counts[day - 1], 0, 5 * 16); // at most treesPerStep a cluster
        var temperate = AssetManager.Instance.biomegroups.Single(g => g.id == "temperate").biomeIds;
        var planetTrees = AssetManager.Instance.biomes.Where(b => temperate.Contains(b.id)).SelectMany(b => b.treeIds);
        Assert.All(TreeManager.Instance._trees, t =>
        {
            // Every tree key is a cell that has a tile, and its asset must come from the tree list
            // of a temperate biome.
            Assert.True(MapBox.instance.tilemap.HasTile(t.Key));
            Assert.Contains(t.Value.asset.id, planetTrees);
        });

        // a biome with no trees gets no clusters, and the others still grow
        Play.Scene("World", () => AssetManager.Instance.biomes.Single(b => b.id == "sand").treeIds = new string[0]);
        Assert.DoesNotContain("Exception", Play.Script("wait 300"));
        Assert.NotEmpty(TreeManager.Instance._trees);
    }

    [Fact]
    public void TheCameraZoomsMovesAndDragsWithinTheMap()
    {
        Play.Scene("World");
        Camera camera = Camera.main;
        Play.Frames(2);

        // Each scroll step changes orthographicSize; the ranges show a limit near 40 when zooming
        // out and near 3 when zooming in.
        Play.Script("scroll -1; wait 30");
        Assert.InRange(camera.orthographicSize, 35f, 36.1f);
        Play.Script("scroll -5; wait 30");
        Assert.InRange(camera.orthographicSize, 39.9f, 40f);
        Play.Script("scroll 5; wait 60");
        Assert.InRange(camera.orthographicSize, 3f, 3.1f);

        Play.Script("hold RightArrow; wait 59");
        Assert.InRange(camera.transform.position.x, 64.9f, 65.1f);
        // Holding the arrows long enough pushes the camera to its clamp at 99.9 on x and 59.9 on
        // y.
        Play.Script("wait 300; release RightArrow; hold UpArrow; wait 300; release UpArrow");
        Assert.Equal(99.9f, camera.transform.position.x, 3);
        Assert.Equal(59.9f, camera.transform.position.y, 3);

        Play.Script("mouse 900 500; rightdrag 300 0");
        // The drag moves the camera by pixels times orthographicSize times 0.2 over 60; at a size
        // of 3, 300 pixels move it 3 units, to about 96.9.
        Assert.Equal(99.9f - 300 * camera.orthographicSize * 0.2f / 60f, camera.transform.position.x, 2);
    }

    [Fact]
    public void ZoomedOutTheFarViewAndStarsShowAndZoomedInTheMapTreesAndActorsShow()
    {
        Play.Scene("World");
        Play.Spawn("human", Play.CellCenter(50, 30));
        Play.Frames(305);
        // Trees is found while still active, because GameObject.Find returns only active objects
        // and this reference is needed after far mode deactivates it.
        GameObject trees = GameObject.Find("Trees");
        // The star root is reached through the camera's transform, which finds it while it is
        // inactive.
        GameObject stars = Camera.main.transform.Find("SpaceBackground_Root").gameObject;

        Assert.Equal(GameRenderMode.ShortMode, RenderModeSystem.Instance.CurrentMode);
        Assert.True(MapBox.instance.tilemap.GetComponent<TilemapRenderer>().enabled);
        Assert.False(GameObject.Find("FarView").GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(GameObject.Find("Human"));
        Assert.True(trees.activeSelf);
        Assert.False(stars.activeSelf);

        Play.Script("scroll -5; wait 30");
        Assert.Equal(GameRenderMode.FarMode, RenderModeSystem.Instance.CurrentMode);
        Assert.False(MapBox.instance.tilemap.GetComponent<TilemapRenderer>().enabled);
        Assert.True(GameObject.Find("FarView").GetComponent<SpriteRenderer>().enabled);
        // Find returning null shows the spawned human is inactive in far mode.
        Assert.Null(GameObject.Find("Human"));
        Assert.False(trees.activeSelf);
        Assert.True(stars.activeSelf);

        Play.Script("scroll 5; wait 30");
        Assert.Equal(GameRenderMode.ShortMode, RenderModeSystem.Instance.CurrentMode);
        Assert.NotNull(GameObject.Find("Human"));
        Assert.True(trees.activeSelf);
        Assert.False(stars.activeSelf);
    }
}
