/*
 * Records which province owns each cell of the nation overlay tilemap and paints claimed cells in
 * the owning nation's colour at half opacity. Claims are first-come: a claimed cell is never
 * reassigned, and each claim is stored both here and in the province's claimedTiles.
 */
using MapGen;
using UnityEngine;
using UnityEngine.Tilemaps;

public class NationGrid : MonoBehaviour
{
    public static NationGrid Instance;

    public Tilemap    nationTilemap;
    public TileBase   nomanslandTile;

    /// <summary>
    /// Having a key at all marks a cell as claimed; IsClaimed relies on that.
    /// </summary>
    private System.Collections.Generic.Dictionary<Vector3Int, NationTileData> tileData
        = new System.Collections.Generic.Dictionary<Vector3Int, NationTileData>();

    void Awake() { Instance = this; }

    public Vector3Int WorldToNationCell(Vector3 worldPos)
        => nationTilemap.WorldToCell(worldPos);

    public bool IsClaimed(Vector3Int cell) => tileData.ContainsKey(cell);

    public void ClaimTile(Vector3Int cell, Province province)
    {
        // A second claim on the same cell is ignored, and the province's claimedTiles is left
        // unchanged.
        if (tileData.ContainsKey(cell)) return;
        tileData[cell] = new NationTileData { province = province };
        province.claimedTiles.Add(cell);

        // Place the placeholder tile so the tilemap has something to color
        if (!nationTilemap.HasTile(cell))
            nationTilemap.SetTile(cell, nomanslandTile);

        PaintTile(cell, province.nation.color);
    }

    private void PaintTile(Vector3Int cell, Color nationColor)
    {
        // Keeps the nation's hue but forces alpha to 0.5, so the terrain underneath stays visible.
        Color tinted = new Color(nationColor.r, nationColor.g, nationColor.b, 0.5f);

        // Ensure a tile exists at this cell before coloring
        if (!nationTilemap.HasTile(cell))
            nationTilemap.SetTile(cell, nomanslandTile);

        nationTilemap.SetColor(cell, tinted);
    }
}
