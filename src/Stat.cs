/// <summary>
/// Defines a named stat that holds one value of int, float or string type. Each constructor sets
/// the type tag and the matching field. GetValue returns the field selected by the tag and treats
/// any tag other than Int or Float as string.
/// </summary>
public enum StatType { Int, Float, String }

[System.Serializable]
public class Stat
{
    public string name;
    public StatType type;

    public int intValue;
    public float floatValue;
    public string stringValue;

    public Stat(string name, int value)
    {
        this.name = name;
        this.type = StatType.Int;
        this.intValue = value;
    }

    public Stat(string name, float value)
    {
        this.name = name;
        this.type = StatType.Float;
        this.floatValue = value;
    }

    public Stat(string name, string value)
    {
        this.name = name;
        this.type = StatType.String;
        this.stringValue = value;
    }

    public object GetValue() => type switch
    {
        StatType.Int => intValue,
        StatType.Float => floatValue,
        _ => stringValue
    };
}
