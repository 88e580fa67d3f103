using UnityEngine;

/// <summary>
/// Build returns the same ItemAsset, so setters called afterwards still modify it.
/// </summary>
public class ItemBuilder
{
    private ItemAsset _item;

    public ItemBuilder(string id)
    {
        _item = new ItemAsset(id);
    }

    // Set display name
    public ItemBuilder SetName(string name)
    {
        _item.displayName = name;
        return this;
    }

    // Set description
    public ItemBuilder SetDescription(string desc)
    {
        _item.description = desc;
        return this;
    }

    // Set icon
    public ItemBuilder SetIcon(Sprite icon)
    {
        _item.icon = icon;
        return this;
    }

    // Set item type
    public ItemBuilder SetType(ItemType type)
    {
        // Without this call the item stays Seed, the first ItemType value.
        _item.type = type;
        return this;
    }

    // Add or overwrite int stats
    public ItemBuilder SetStat(string stat, int value)
    {
        _item.stats.Set(stat, value);
        return this;
    }

    // Add or overwrite float stats
    public ItemBuilder SetStat(string stat, float value)
    {
        _item.stats.Set(stat, value);
        return this;
    }

    // Build the ItemAsset
    public ItemAsset Build()
    {
        return _item;
    }
}
