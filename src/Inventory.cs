/*
 * Stores item counts keyed by ItemAsset and offers Add, Remove and count lookups. It also exposes
 * a read-only view of the dictionary and a snapshot list of ItemStack entries for code that
 * changes the inventory while iterating.
 */
using System.Collections.Generic;

public class Inventory
{
    private readonly Dictionary<ItemAsset, int> _items = new Dictionary<ItemAsset, int>();

    public void Add(ItemAsset item, int amount = 1)
    {
        // Null items and amounts of zero or less are ignored.
        if (item == null || amount <= 0) return;

        if (_items.ContainsKey(item)) _items[item] += amount;
        else _items[item] = amount;
    }

    public bool Remove(ItemAsset item, int amount = 1)
    {
        // Fails without changing anything when the item is absent or there are too few. Removing
        // the last unit deletes the key, so zero counts are not kept.
        if (!_items.TryGetValue(item, out int count) || count < amount) return false;

        count -= amount;
        if (count <= 0) _items.Remove(item);
        else _items[item] = count;

        return true;
    }

    public int GetCount(ItemAsset item) => _items.TryGetValue(item, out int count) ? count : 0;

    public IReadOnlyDictionary<ItemAsset, int> Items => _items;

    // Returns a list of all non-zero items (already filtered by Remove)
    public List<ItemStack> GetAllItems()
    {
        // A fresh list is built on each call, so callers may Add or Remove while looping over it.
        List<ItemStack> result = new List<ItemStack>();
        foreach (KeyValuePair<ItemAsset, int> entry in _items)
        {
            result.Add(new ItemStack(entry.Key, entry.Value));
        }
        return result;
    }
}

// Simple helper for uniform iteration
public class ItemStack
{
    /// <summary>
    /// Editing a stack's amount does not change the inventory it came from.
    /// </summary>
    public ItemAsset asset;
    public int amount;

    public ItemStack(ItemAsset asset, int amount)
    {
        this.asset = asset;
        this.amount = amount;
    }
}
