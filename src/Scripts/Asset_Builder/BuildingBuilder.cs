/// <summary>
/// Fluent builder that fills one BuildingAsset and returns it from Build without copying, so setter
/// calls made afterward still change the built asset. Each AddResourceToBuild call appends a new
/// ResourceCost, so naming an id twice lists it twice instead of adding up the amounts. Stats go to
/// the asset's stats container through int, float and string overloads.
/// </summary>
public class BuildingBuilder
{
    private BuildingAsset _asset;

    public BuildingBuilder(string id)
    {
        _asset = new BuildingAsset(id);
    }
    
    public BuildingBuilder SetName(string name)
    {
        _asset.displayName = name;
        return this;
    }

    public BuildingBuilder AddResourceToBuild(string resourceId, int amount)
    {
        _asset.resourcesToBuild.Add(new ResourceCost { id = resourceId, amount = amount });
        return this;
    }
    
    public BuildingBuilder SetStat(string statName, int value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }
    public BuildingBuilder SetStat(string statName, float value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }
    public BuildingBuilder SetStat(string statName, string value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }

    public BuildingBuilder SetCanBeBuilt(bool value)
    {
        _asset.canBeBuilt = value;
        return this;
    }

    public BuildingAsset Build()
    {
        return _asset;
    }
}
