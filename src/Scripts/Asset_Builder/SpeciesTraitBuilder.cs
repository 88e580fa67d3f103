/// <summary>
/// Fluent builder for one SpeciesTraitAsset. AddOpposite skips an id that is already listed, so
/// each opposite appears once. It records the link on this trait only, so the other trait has to
/// add this one as well for the pairing to hold both ways.
/// </summary>
public class SpeciesTraitBuilder
{
    private SpeciesTraitAsset _asset;

    public SpeciesTraitBuilder(string id)
    {
        _asset = new SpeciesTraitAsset(id);
    }

    public SpeciesTraitBuilder SetName(string name)
    {
        _asset.name = name;
        return this;
    }

    public SpeciesTraitBuilder SetDescription(string desc)
    {
        _asset.description = desc;
        return this;
    }

    public SpeciesTraitBuilder SetCategory(SpeciesTraitCategory category)
    {
        _asset.category = category;
        return this;
    }

    public SpeciesTraitBuilder AddOpposite(string traitId)
    {
        if (!_asset.oppositeTraitIds.Contains(traitId))
            _asset.oppositeTraitIds.Add(traitId);
        return this;
    }

    public SpeciesTraitAsset Build()
    {
        return _asset;
    }
}
