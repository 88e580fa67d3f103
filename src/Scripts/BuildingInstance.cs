/*
 * Links a building asset to a GameObject and a tilemap cell position, all three set once in the
 * constructor.
 */
using UnityEngine;

public class BuildingInstance
{
    public BuildingAsset asset;
    public GameObject gameObject;
    public Vector3Int CellPosition;

    public BuildingInstance(BuildingAsset a, GameObject go, Vector3Int cellPos)
    {
        asset = a;
        gameObject = go;
        CellPosition = cellPos;
    }
}
