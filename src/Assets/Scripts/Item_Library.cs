/*
 * Registers one resource item, wood, into a static list that stays empty until RegisterItems runs;
 * the item gets an icon loaded from Resources and a burn_time stat of 5.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ItemLibrary
{
    public static List<ItemAsset> Items => _items;
    private static List<ItemAsset> _items = new List<ItemAsset>();

    public static void RegisterItems()
    {
        var wood = new ItemBuilder("wood")
            .SetName("Wood")
            .SetDescription("Who and what doesn't need Wood?")
            .SetType(ItemType.Resource)
            .SetIcon(Resources.Load<Sprite>("items/wood"))
            .SetStat("burn_time", 5)
            .Build();
        _items.Add(wood);
    }
}
