/// <summary>
/// Two render modes; the egg test expects an egg hidden in far mode.
/// </summary>
public enum GameRenderMode
{
    FarMode,
    ShortMode
}
