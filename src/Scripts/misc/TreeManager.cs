/*
 * Places tree GameObjects on tilemap cells and indexes each tree twice: by exact cell in _trees,
 * and by 16-by-16-cell bucket in _treeBuckets, so FindNearestTree only scans nearby buckets.
 * DamageTree lowers health and, at zero or below, plays the fall, spawns the asset's resource
 * drops and removes the tree from both indexes. A tree whose currentChopper is another actor is
 * skipped by searches, and removing a tree clears that field.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Collections.Generic;
using System.Linq;

public class TreeManager : MonoBehaviour
{
    public static TreeManager Instance;
    public Dictionary<Vector3Int, TreeInstance> _trees = new Dictionary<Vector3Int, TreeInstance>();
    /// <summary>
    /// Buckets with no trees are removed, so a missing key means an empty area.
    /// </summary>
    private Dictionary<Vector2Int, List<TreeInstance>> _treeBuckets = new Dictionary<Vector2Int, List<TreeInstance>>();
    private int bucketSize = 16;

    public Color shadowColor = new Color(0, 0, 0, 0.35f);
    public Vector2 shadowOffset = new Vector2(0f, -0.25f);
    public float shadowScaleMultiplier = 0.75f;

    void Awake()
    {
        Instance = this;
    }

    public void SpawnTree(TreeAsset asset, Vector3Int cellPos, Tilemap tilemap, Transform parent)
    {
        // Compute world position
        Vector3 worldPos = tilemap.GetCellCenterWorld(cellPos);

        // Create the GameObject
        GameObject go = new GameObject("tree_" + asset.id);
        // Must be added before the TreeInstance is built below, because its constructor looks the
        // component up.
        go.AddComponent<TreeBALLS>(); // add your fall animation behavior

        // Add SpriteRenderer and assign sprite
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = asset.sprite;
        // Order 10 draws trees under buildings, which use 20.
        sr.sortingOrder = 10;

        // Set parent
        go.transform.SetParent(parent);

        // Set world position (with small z adjust)
        worldPos.z = tilemap.transform.position.z - 0.1f;
        go.transform.position = worldPos;

        // Health starts at the asset's maxHealth.
        _trees[cellPos] = new TreeInstance(asset, go, asset.maxHealth, cellPos);

        // Big sprites keep their native scale; small ones get the 16x factor.
        if (!asset.bigSprite)
        {
            // Default 16x16 sprite scaling
            go.transform.localScale = Vector3.one * 16f;
        }
        
        Vector2Int bucketPos = GetBucket(cellPos);
        if (!_treeBuckets.TryGetValue(bucketPos, out var list))
        {
            list = new List<TreeInstance>();
            _treeBuckets[bucketPos] = list;
        }
        list.Add(_trees[cellPos]);
    }

    private Vector2Int GetBucket(Vector3Int cellPos)
    {
        // Floor division keeps negative cells in the right bucket: cell (-1, 17) maps to bucket
        // (-1, 1), where plain integer division would give (0, 1).
        return new Vector2Int(Mathf.FloorToInt((float)cellPos.x / bucketSize), Mathf.FloorToInt((float)cellPos.y / bucketSize));
    }

    public TreeInstance FindNearestTree(Actor actor, float detectionRange)
    {
        // Starts at the squared range, so only trees found within range can replace it, and each
        // closer match lowers it further.
        float closestDist = detectionRange * detectionRange;
        TreeInstance nearest = null;

        // Calculate bucket coordinates for actor position
        Vector3Int actorCell = MapGen.MapBox.instance.tilemap.WorldToCell(actor.position);
        Vector2Int actorBucket = new Vector2Int(
            Mathf.FloorToInt((float)actorCell.x / bucketSize),
            Mathf.FloorToInt((float)actorCell.y / bucketSize)
        );

        // Calculate how many buckets to check in each direction
        int rangeInBuckets = Mathf.CeilToInt(detectionRange / bucketSize);

        // Loop over nearby buckets
        for (int dx = -rangeInBuckets; dx <= rangeInBuckets; dx++)
        {
            for (int dy = -rangeInBuckets; dy <= rangeInBuckets; dy++)
            {
                Vector2Int bucketPos = new Vector2Int(actorBucket.x + dx, actorBucket.y + dy);

                if (_treeBuckets.TryGetValue(bucketPos, out var trees))
                {
                    foreach (var tree in trees)
                    {
                        // A tree the calling actor already claimed stays eligible, so it can find
                        // its own target again.
                        if (tree.currentChopper != null && tree.currentChopper != actor)
                            continue; // Already managed by someone else

                        float sqrDist = AIUtils.Distance2DSqr(actor.position, tree.Position);
                        if (sqrDist < closestDist)
                        {
                            closestDist = sqrDist;
                            nearest = tree;
                        }
                    }
                }
            }
        }

        return nearest;
    }


    public void RemoveTree(TreeInstance tree)
    {
        _trees.Remove(tree.CellPosition);

        tree.currentChopper = null;

        if (tree.gameObject != null)
            UnityEngine.Object.Destroy(tree.gameObject);

        Vector2Int bucketPos = GetBucket(tree.CellPosition);
        if (_treeBuckets.TryGetValue(bucketPos, out var list))
        {
            list.Remove(tree);
            // Dropping empty buckets keeps the dictionary from collecting keys for cleared areas.
            if (list.Count == 0)
                _treeBuckets.Remove(bucketPos);
        }
    }

    public void DamageTree(Vector3Int pos, int dmg, TreeInstance tree)
    {
        if (_trees.TryGetValue(pos, out var instance))
        {
            // For example, with health 10 and 4 damage per hit: 6, then 2, then -2, so the third
            // hit fells the tree.
            instance.health -= dmg;
            instance.Shake();

            if (instance.health <= 0)
            {
                instance.FallOver();
                // Drops are spawned before RemoveTree, while the tree's asset and position are
                // still read from the instance.
                OnTreeDestroyed(tree);
                RemoveTree(tree);
            }
        }
    }

    private void OnTreeDestroyed(TreeInstance tree)
    {
        if (tree.asset == null)
            return;

        foreach (var drop in tree.asset.resourcesToAdd)
        {
            ItemAsset item = AssetManager.Instance.items.FirstOrDefault(i => i.id == drop.itemId);
            if (item != null)
            {
                // Each unit is a separate drop at the tree's position, so an amount of 3 spawns
                // three drops; items with no matching asset are skipped.
                for (int i = 0; i < drop.amount; i++)
                    ResourceDropSpawner.Spawn(item, tree.Position);
            }
        }
    }


}
