/*
 * Fluent builder for one SystemAsset; Build returns the same instance that the setters wrote into.
 */
using UnityEngine;

public class SystemBuilder
{
    private SystemAsset s;
    
    public SystemBuilder(string id)
    {
        s = new SystemAsset(id);
    }
    
    /// <summary>
    /// Clamped to 1 through 10, so -3 becomes 1 and 12 becomes 10.
    /// </summary>
    public SystemBuilder SetRarity(int r)
    {
        s.rarity = Mathf.Clamp(r, 1, 10);
        return this;
    }
    
    public SystemBuilder SetName(string name)
    {
        s.name = name;
        return this;
    }
    
    public SystemBuilder SetDescription(string desc)
    {
        s.description = desc;
        return this;
    }

    /// <summary>
    /// Stored unparsed in cola; a malformed string only shows up as black when Color is read.
    /// </summary>
    public SystemBuilder SetTheColor(string hex)
    {
        s.cola = hex;
        return this;
    }

    public SystemAsset Build()
    {
        return s;
    }
}
