/*
 * Holds one province's claimed cells, population and inventory, and grows the province by claiming
 * neighbouring cells paid for from that inventory. TickExpansion gathers the four-way neighbours
 * of claimed cells that neither this province nor NationGrid owns. It ranks them by their biome's
 * summed expansion cost and claims the top one only if every cost can be paid. ClaimTile writes
 * both the local set and NationGrid, which TickExpansion reads back. TryAssignMissionary
 * separately marks a random living member with a distant target when wood stocks are high and a
 * random roll passes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Province
{
    public int id;
    public string name;
    public Nation nation;
    public BuildingInstance campfire;
    /// <summary>
    /// Assigned here and again in the constructor, so every Province starts with an empty
    /// Inventory.
    /// </summary>
    public Inventory inventory { get; private set; } = new Inventory();
    public List<Actor> population = new List<Actor>();

    private const int BASE_EXPANSION_COST = 5;
    private const float EXPANSION_COOLDOWN = 30f;
    private float expansionTimer;
    /// <summary>
    /// Cells owned by this province in nation-grid coordinates. The set starts empty, so expansion
    /// finds no neighbours until a cell is added.
    /// </summary>
    public HashSet<Vector3Int> claimedTiles = new();

    private const int REQUIRED_WOOD_FOR_MISSIONARY = 600;
    private const float MISSIONARY_CHANCE = 0.05f; // 5% chance per tick

    

    /// <summary>
    /// Adds the founder to the population but claims no cell.
    /// </summary>
    public Province(int id, string name, Nation nation, Actor founder)
    {
        this.id = id;
        this.name = name;
        this.nation = nation;
        this.inventory = new Inventory();
        this.population.Add(founder);
        this.expansionTimer = Random.Range(0f, EXPANSION_COOLDOWN);
    }
    /// <summary>
    /// Appends the given actor without checking whether it is already present.
    /// </summary>
    public void addActor(Actor bitch)
    {
        population.Add(bitch);
    }

    /// <summary>
    /// Each call claims at most one cell. If the top-ranked cell can't be paid for, nothing is
    /// claimed and cheaper neighbours are not tried.
    /// </summary>
    public void TickExpansion(float dt)
    {
        var available = GetAdjacentTiles()
            .Where(cell => !claimedTiles.Contains(cell) && !NationGrid.Instance.IsClaimed(cell))
            .ToList();

        // Also reached whenever claimedTiles is empty.
        if (available.Count == 0)
        {
            Debug.Log("Kill yourself");
            return;
        }

        // evaluate and pick best tile
        var bestCell = available
            .OrderByDescending(EvaluateTileValue)
            .First();

        if (!ConsumeResourcesForExpansion(bestCell))
            return;

        ClaimTile(bestCell);
    }



    /// <summary>
    /// Returns early unless a wood asset exists, stock reaches 600, the 5% roll passes and at least
    /// one living non-baby member exists. The chosen actor gets the target's world position under
    /// the blackboard key missionary_target, plus an AI activity text.
    /// </summary>
    public void TryAssignMissionary()
    {
        ItemAsset wood = AssetManager.Instance.items.FirstOrDefault(i => i.id == "wood");
        if (wood == null) return;

        if (inventory.GetCount(wood) < REQUIRED_WOOD_FOR_MISSIONARY)
            return; // not enough resources

        if (Random.value >= MISSIONARY_CHANCE) return; // chance not met

        var pop = population.Where(a => !a.IsDead && !a.IsBaby).ToList();
        if (pop.Count == 0) return;

        Actor missionary = pop[Random.Range(0, pop.Count)];

        // Pick some far tile from current province
        Vector3Int targetTile = FindFarTile();
        var coords = NationGrid.Instance.nationTilemap.GetCellCenterWorld(targetTile);

        // Store target in blackboard for AI
        missionary.blackboard.Set("missionary_target", coords);

        // Update AI activity
        AIActivity.Set(missionary, $"assigned as missionary to establish new province at {targetTile}");

        // subtract resources
        inventory.Remove(wood, 60);
    }

    /// <summary>
    /// Moves 20 to 39 cells on each axis (the integer Range excludes 40), each with a random sign,
    /// away from the integer centre of the claimed cells.
    /// </summary>
    private Vector3Int FindFarTile()
    {
        Vector3Int offset = new Vector3Int(
                Random.Range(20, 40) * (Random.value < 0.5f ? 1 : -1),
                Random.Range(20, 40) * (Random.value < 0.5f ? 1 : -1),
                0
            );

        return GetCenterTile() + offset;
    }

    /// <summary>
    /// Returns a set, so a cell bordering several claimed cells appears once; claimed cells can
    /// appear too, and the caller filters them out.
    /// </summary>
    private IEnumerable<Vector3Int> GetAdjacentTiles()
    {
        var toCheck = new HashSet<Vector3Int>();

        foreach (var cell in claimedTiles)
        {
            var neighbors = new[]
            {
            cell + Vector3Int.up,
            cell + Vector3Int.down,
            cell + Vector3Int.left,
            cell + Vector3Int.right,
        };

            foreach (var n in neighbors)
                toCheck.Add(n);
        }

        return toCheck;
    }
    /// <summary>
    /// Sums the amounts of the biome's expansion costs regardless of resource, e.g. wood 5 + stone
    /// 3 = 8; a cell with no biome scores 0.
    /// </summary>
    private float EvaluateTileValue(Vector3Int cell)
    {
        var coords = NationGrid.Instance.nationTilemap.GetCellCenterWorld(cell);
        BiomeAsset biome = MapGen.MapBox.instance.GetBiomeAtWorldPosition(coords);
        if (biome == null) return 0;

        float baseValue = 0;
        
        foreach (var cost in biome.expansionCosts)
            baseValue += cost.amount;

        return baseValue;
    }
    private bool ConsumeResourcesForExpansion(Vector3Int cell)
    {
        var coords = NationGrid.Instance.nationTilemap.GetCellCenterWorld(cell);
        BiomeAsset biome = MapGen.MapBox.instance.GetBiomeAtWorldPosition(coords);
        
        // A biome with no expansion costs also blocks expansion onto that cell.
        if (biome == null || biome.expansionCosts.Count == 0)
        {
            Debug.Log("province is gay");
            return false; 
        }


        // All costs are checked before any is removed, so a failure leaves the inventory
        // untouched: costs of wood 5 and stone 3 against 10 wood and 2 stone fail with nothing
        // deducted.
        foreach (var cost in biome.expansionCosts)
        {
            if (inventory.GetCount(cost.resource) < cost.amount)
                return false;
        }

        foreach (var cost in biome.expansionCosts)
        {
            inventory.Remove(cost.resource, cost.amount);
        }

        return true;
    }


    /// <summary>
    /// Both stores change together: the local set feeds GetAdjacentTiles and GetCenterTile, and the
    /// grid claim is what TickExpansion's IsClaimed filter checks.
    /// </summary>
    private void ClaimTile(Vector3Int cell)
    {
        claimedTiles.Add(cell);
        NationGrid.Instance.ClaimTile(cell, this);
    }



    /// <summary>
    /// Integer mean of the claimed cells, truncating toward zero: (1,0) and (2,0) give (1,0), and
    /// (-1,0) and (-2,0) give (-1,0).
    /// </summary>
    public Vector3Int GetCenterTile()
    {
        if (claimedTiles.Count == 0)
            return Vector3Int.zero;

        int totalX = 0, totalY = 0;
        foreach (var tile in claimedTiles)
        {
            totalX += tile.x;
            totalY += tile.y;
        }

        int count = claimedTiles.Count;
        return new Vector3Int(totalX / count, totalY / count, 0);
    }

    /// <summary>
    /// Converts the nation-grid cell to a world point and then to a map-tilemap cell, where
    /// buildings are placed. campfire is reset first, so it stays null if the cell is occupied or
    /// the spawn registers nothing.
    /// </summary>
    public void SpawnCampfire(Vector3Int nationCell)
    {
        BuildingAsset campfireAsset = AssetManager.Instance.buildings.FirstOrDefault(b => b.id == "campfire");
        if (campfireAsset == null)
        {
            Debug.LogError("Campfire building asset not found!");
            return;
        }
        campfire = null ;

        Vector3 worldPos = NationGrid.Instance.nationTilemap.GetCellCenterWorld(nationCell);
        Vector3Int mapCell = MapGen.MapBox.instance.tilemap.WorldToCell(worldPos);

        // Check if a building already exists there
        if (!BuildingManager.Instance.TryGetBuilding(mapCell, out var existing))
        {
            BuildingManager.Instance.SpawnBuilding(campfireAsset, mapCell, MapGen.MapBox.instance.tilemap, MapGen.MapBox.instance.transform);
            campfire = BuildingManager.Instance.TryGetBuilding(mapCell, out var cmp) ? cmp : null;
        }
        else
        {
            Debug.LogWarning($"Cannot place campfire at MapBox cell {mapCell}, tile already occupied.");
        }
    }
}
