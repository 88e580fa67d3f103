/// <summary>
/// Fluent builder for one SpeciesAsset; AddTrait appends ids without checking for duplicates, and
/// hasEras is left at false.
/// </summary>
public class SpeciesBuilder
{
    private SpeciesAsset _asset;

    public SpeciesBuilder(string id)
    {
        _asset = new SpeciesAsset(id);
    }
    
    public SpeciesBuilder SetName(string name)
    {
        _asset.displayName = name;
        return this;
    }

    public SpeciesBuilder AddTrait(string traitId)
    {
        _asset.traitIds.Add(traitId);
        return this;
    }

    public SpeciesAsset Build()
    {
        return _asset;
    }
}
