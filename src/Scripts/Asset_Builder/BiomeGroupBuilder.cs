/// <summary>
/// Fluent builder that collects biome ids into one BiomeGroupAsset; null or empty ids are skipped,
/// and duplicates are kept in call order.
/// </summary>
public class BiomeGroupBuilder
{
    private BiomeGroupAsset g;
    
    public BiomeGroupBuilder(string id){
        g = new BiomeGroupAsset(id);
    }
    
    public BiomeGroupBuilder AddBiomeId(string biomeId)
    {
        if (!string.IsNullOrEmpty(biomeId)){
            g.biomeIds.Add(biomeId);
        }

        return this;
    }

    public BiomeGroupAsset Build()
    {
        return g;
    }
}
