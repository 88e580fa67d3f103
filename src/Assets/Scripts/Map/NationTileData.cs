/// <summary>
/// Holds one reference to a Province, as per-tile data.
/// </summary>
public class NationTileData
{
    public Province province;
}
