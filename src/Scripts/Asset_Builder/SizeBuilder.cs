/// <summary>
/// Fluent builder for one SizeAsset; SetChildSize writes the asset's babySize, and any size left
/// unset stays 0.
/// </summary>
public class SizeBuilder
{
    private SizeAsset s;
    
    public SizeBuilder(string id)
    {
        s = new SizeAsset(id);
    }
    
    public SizeBuilder SetAdultSize(int r)
    {
        s.adultSize = r;
        return this;
    }
    
    public SizeBuilder SetChildSize(int r)
    {
        s.babySize = r;
        return this;
    }

    public SizeAsset Build()
    {
        return s;
    }
}
