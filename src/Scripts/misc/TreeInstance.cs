/*
 * Holds the runtime state of one placed tree: its asset, GameObject, remaining health, positions,
 * and the actor currently chopping it. Shake and FallOver forward to the TreeBALLS component found
 * on the GameObject at construction and do nothing if there is none.
 */
using UnityEngine;

public class TreeInstance
{
    public TreeAsset asset;
    public GameObject gameObject;
    public int health;

    public Vector3 Position;
    public Vector3Int CellPosition;

    private Coroutine _shakeCoroutine;

    public TreeBALLS TreeComponent;

    public Actor currentChopper;

    public TreeInstance(TreeAsset a, GameObject go, int hp, Vector3Int cellPos)
    {
        asset = a;
        gameObject = go;
        TreeComponent = go.GetComponent<TreeBALLS>();

        health = hp;
        // A snapshot taken when the tree is built; later moves of the GameObject are not reflected
        // here.
        Position = go.transform.position;
        CellPosition = cellPos;
        currentChopper = null;

    }

    public void Shake()
    {
        TreeComponent?.Shake();
    }

    public void FallOver()
    {
        TreeComponent?.FallOver();
    }
}
