/*
 * Seeds tree clusters over the generated map and grows them slowly, as a singleton that persists
 * across scenes. On Start it reads the map, counts the cells whose biome lists tree ids, spreads
 * cluster centres over a jittered grid and precomputes each cluster's spawn cells. Each day-change
 * event then plants up to treesPerStep trees per cluster from those queues and drops clusters
 * whose queues are empty. The map must exist by Start; otherwise no clusters are built and no day
 * handler is added.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Nature : MonoBehaviour
{
    public static Nature Instance { get; private set; }
    private MapGen.MapBox map;

    /// <summary>
    /// Clusters seeded per valid cell; 0.0025 is one per 400 cells, before the floor of 10 is
    /// applied.
    /// </summary>
    [SerializeField] private float baseClusterDensity = 0.0025f;
    /// <summary>
    /// Radii are multiplied by planetScale/5 in InitializeClusters and measured in cells.
    /// </summary>
    [SerializeField] private int minClusterRadius = 3;
    [SerializeField] private int maxClusterRadius = 8;
    [SerializeField] private float baseTreeDensity = 0.35f; // Base density for the center of the cluster
    [SerializeField] private float edgeFalloff = 1.2f; // How quickly trees thin towards the edge
    [SerializeField] private int treesPerStep = 5; // controls tree growth per cluster each day
    private Transform  _treesParent;
    /// <summary>
    /// Clusters that still have queued spawns; GrowTrees removes each one once its queue is empty.
    /// </summary>
    List<TreeCluster> activeClusters = new List<TreeCluster>();

    /// <summary>
    /// One cluster's fixed centre, radius and biome, plus the cells still waiting for a tree,
    /// consumed from the end of the list.
    /// </summary>
    private class TreeCluster
    {
        public Vector3Int center;
        public int radius;
        public BiomeAsset biome;
        public List<Vector3Int> pendingSpawns = new List<Vector3Int>();
    }

    void Awake()
    {
        // A second instance destroys itself and returns before touching the tree parent, so only
        // the first instance sets it up.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);



        // Reuses a scene object named Trees as the parent for spawned trees, or creates one if
        // none exists.
        _treesParent = GameObject.Find("Trees")?.transform ?? new GameObject("Trees").transform;
    }

    void Start()
    {
        map = MapGen.MapBox.instance;
        
        if (map == null)
        {
            Debug.LogError("[Nature] MapBox not found in scene.");
            return;
        }

        RenderModeSystem.Instance.treesRoot = _treesParent.gameObject;

        InitializeClusters();
        // Subscribes only after the queues are built, so the first day tick already has work.
        Calenda.OnDayChanged += GrowTrees;

    }

    public void InitializeClusters()
    {
        if (map == null) return;

        // Example: width 40, height 30 and planetScale 5 give a 200 by 150 cell scan.
        int totalTilesX = map.width * map.planetScale;
        int totalTilesY = map.height * map.planetScale;

        // Only the count of this list is used, to size how many clusters get seeded.
        List<Vector3Int> emptyTiles = new List<Vector3Int>();
        for (int y = 0; y < totalTilesY; y++)
        {
            for (int x = 0; x < totalTilesX; x++)
            {
                Vector3Int pos = new Vector3Int(x, y, 0);
                if (map.tilemap.HasTile(pos))
                {
                    BiomeAsset biome = map.GetBiomeAtCell(pos);
                    if (biome != null && biome.treeIds != null && biome.treeIds.Length > 0)
                        emptyTiles.Add(pos);
                }
            }
        }

        if (emptyTiles.Count == 0)
        {
            Debug.Log("🌲 No valid tiles for tree clusters.");
            return;
        }

        // density here seeds cluster positions, not individual trees
        int density = Mathf.Max(10, Mathf.RoundToInt(emptyTiles.Count * baseClusterDensity));

        // Integer division: minClusterRadius 3 and planetScale 10 give 6, and maxClusterRadius 8
        // gives 16.
        int minR = Mathf.Max(minClusterRadius * map.planetScale / 5) ;
        int maxR = Mathf.Max(maxClusterRadius * map.planetScale / 5) ;


        // --- some grid math so we don't litter clusters randomly ---
        int gridCols = Mathf.CeilToInt(Mathf.Sqrt(density * totalTilesX / (float)totalTilesY));
        // Columns and rows keep grid cells roughly square with at least density cells in total;
        // density 50 on 200 by 100 tiles gives 10 columns, 5 rows and 20 by 20 cells.
        int gridRows = Mathf.CeilToInt(density / (float)gridCols);
        float cellWidth = totalTilesX / (float)gridCols;
        float cellHeight = totalTilesY / (float)gridRows;

        System.Random rng = new System.Random();

        for (int gy = 0; gy < gridRows; gy++)
        {
            for (int gx = 0; gx < gridCols; gx++)
            {
                // pick a spot somewhere inside this grid cell
                int cx = Mathf.Clamp((int)(gx * cellWidth + rng.NextDouble() * cellWidth), 0, totalTilesX - 1);
                int cy = Mathf.Clamp((int)(gy * cellHeight + rng.NextDouble() * cellHeight), 0, totalTilesY - 1);
                Vector3Int center = new Vector3Int(cx, cy, 0);

                BiomeAsset biome = map.GetBiomeAtCell(center);
                // A grid cell whose sampled centre has no trees yields no cluster, so the final
                // count can be below rows times columns.
                if (biome == null || biome.treeIds == null || biome.treeIds.Length == 0) continue;

                // The integer Range excludes its upper bound, hence the +1 so maxR can be chosen.
                int clusterRadius = UnityEngine.Random.Range(minR, maxR + 1);

                // Create this cluster's spawn queue
                TreeCluster cluster = new TreeCluster
                {
                    center = center,
                    radius = clusterRadius,
                    biome = biome,
                    pendingSpawns = GeneratePendingSpawns(center, clusterRadius, biome)
                };

                activeClusters.Add(cluster);
            }
        }

        Debug.Log($"Initialized {activeClusters.Count} tree clusters yay.");
    }

    /// <summary>
    /// Builds a cluster's spawn list once. Every tile cell inside the circle is kept at random,
    /// with a probability that falls from the centre to the rim. A cell is then rejected if an
    /// earlier pick lies within treeSpacing cells on both axes. The occupied set is local, so
    /// spacing is checked only against this cluster's own picks.
    /// </summary>
    private List<Vector3Int> GeneratePendingSpawns(Vector3Int center, int radius, BiomeAsset biome)
    {
        List<Vector3Int> spawns = new List<Vector3Int>();
        HashSet<Vector3Int> occupied = new HashSet<Vector3Int>();
        

        int minTreeSpacing = 2;
        bool sparseBiome = biome.sparse;

        int treeSpacing = sparseBiome ? 4 : minTreeSpacing;      // bigger gap in sparse biomes
        float densityMultiplier = sparseBiome ? 0.35f : 1f;      // fewer overall
        float falloffMultiplier = sparseBiome ? 1.6f : 1f;       // smoother edge falloff

        for (int dy = -radius; dy <= radius; dy++)
        {
            for (int dx = -radius; dx <= radius; dx++)
            {
                int x = center.x + dx;
                int y = center.y + dy;
                if (x < 0 || y < 0 || x >= map.width * map.planetScale || y >= map.height * map.planetScale)
                    continue;

                Vector3Int pos = new Vector3Int(x, y, 0);
                if (!map.tilemap.HasTile(pos)) continue;

                // Circle test on squared distance: radius 4 keeps offsets with dx*dx+dy*dy up to
                // 16.
                float distSq = dx * dx + dy * dy;
                if (distSq > radius * radius) continue;

                float norm = Mathf.Sqrt(distSq) / radius;
                // With defaults and a non-sparse biome, norm 0.5 gives 0.35 * 0.5^1.2 ≈ 0.15,
                // while the centre gives 0.35 and the rim 0.
                float localDensity = baseTreeDensity * densityMultiplier * Mathf.Pow(1 - norm, edgeFalloff * falloffMultiplier);
                if (Random.value > localDensity) continue;

                // Basic spacing check
                bool tooClose = false;
                // Scans a square of side 2*treeSpacing+1 around pos; the outer loop's !tooClose
                // test ends the scan after the inner break.
                for (int oy = -treeSpacing; oy <= treeSpacing && !tooClose; oy++)
                {
                    for (int ox = -treeSpacing; ox <= treeSpacing; ox++)
                    {
                        if (ox == 0 && oy == 0) continue;
                        if (occupied.Contains(new Vector3Int(pos.x + ox, pos.y + oy, 0)))
                        {
                            tooClose = true;
                            break;
                        }
                    }
                }
                if (!tooClose)
                {
                    spawns.Add(pos);
                    occupied.Add(pos);
                }
            }
        }

        return spawns;
    }


    /// <summary>
    /// Runs on each day change. Each queue is walked from its end so RemoveAt never shifts entries
    /// not yet visited. Every visited cell is removed whether or not a tree spawned, but only
    /// spawned trees count toward treesPerStep. Queues were built lowest row first, so growth runs
    /// from the cluster's highest row downward.
    /// </summary>
    private void GrowTrees()
    {
        // Iterates over a copy because emptied clusters are removed from activeClusters inside the
        // loop.
        foreach (var cluster in activeClusters.ToArray())
        {
            int spawned = 0;

            for (int i = cluster.pendingSpawns.Count - 1; i >= 0 && spawned < treesPerStep; i--)
            {
                Vector3Int cell = cluster.pendingSpawns[i];
                string treeId = cluster.biome.treeIds[UnityEngine.Random.Range(0, cluster.biome.treeIds.Length)];
                TreeAsset tree = AssetManager.Instance.trees.FirstOrDefault(t => t.id == treeId);
                if (tree != null)
                {
                    TreeManager.Instance.SpawnTree(tree, cell, map.tilemap, _treesParent);
                    spawned++;
                }

                cluster.pendingSpawns.RemoveAt(i);
            }

            if (cluster.pendingSpawns.Count == 0)
                activeClusters.Remove(cluster);
        }
    }

}
