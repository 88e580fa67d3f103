/*
 * Places building sprites on tilemap cells and indexes them by cell, with at most one building per
 * cell. SpawnBuilding creates a GameObject whose sprite is loaded from Resources, puts it at the
 * cell centre slightly in front of the tilemap and records a BuildingInstance under that cell.
 * TryGetBuilding and RemoveBuilding look up and tear down by the same cell key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using MapGen;

public class BuildingManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the last instance to wake wins.
    /// </summary>
    public static BuildingManager Instance;

    private Dictionary<Vector3Int, BuildingInstance> _buildings = new();

    void Awake()
    {
        Instance = this;
    }

    public int TotalBuildings => _buildings.Count;

    public void SpawnBuilding(BuildingAsset asset, Vector3Int cellPos, Tilemap tilemap, Transform parent)
    {
        // An occupied cell logs a warning and creates nothing.
        if (_buildings.ContainsKey(cellPos))
        {
            Debug.LogWarning($"Cannot place building {asset.displayName} at {cellPos} — already occupied.");
            return;
        }

        Vector3 worldPos = tilemap.GetCellCenterWorld(cellPos);

        GameObject go = new GameObject("building_" + asset.id);

        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        // The sprite can be null if the resource is missing; the building is still created and
        // recorded.
        Sprite buildingSprite = LoadBuildingSprite(asset.id);
        sr.sprite = buildingSprite;
        // Order 20 draws buildings above trees, which use 10.
        sr.sortingOrder = 20;

        if (parent != null)
            go.transform.SetParent(parent);

        // Sits 0.05 below the tilemap's z, half the offset trees use.
        worldPos.z = tilemap.transform.position.z - 0.05f;
        go.transform.position = worldPos;
        go.transform.localScale = Vector3.one * 16f;

        var instance = new BuildingInstance(asset, go, cellPos);
        _buildings[cellPos] = instance;
    }

    public bool TryGetBuilding(Vector3Int cell, out BuildingInstance building)
    {
        return _buildings.TryGetValue(cell, out building);
    }

    public void RemoveBuilding(Vector3Int cell)
    {
        if (_buildings.TryGetValue(cell, out BuildingInstance b))
        {
            if (b.gameObject != null)
                Destroy(b.gameObject);

            _buildings.Remove(cell);
        }
    }

    private Sprite LoadBuildingSprite(string buildingId)
    {
        // An id of "hut" loads the path "Buildings/hut/main".
        Sprite sprite = Resources.Load<Sprite>($"Buildings/{buildingId}/main");

        if (sprite == null)
            Debug.LogWarning($"Building sprite not found: Buildings/{buildingId}/main");

        return sprite;
    }
}
