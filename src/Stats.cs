/*
 * Keeps a list of named stats with set and typed get helpers, finding entries by a linear search
 * on name.
 */
using System.Collections.Generic;

[System.Serializable]
public class Stats
{
    public List<Stat> values = new List<Stat>();

    public void Set(string name, int value)
    {
        // An existing stat keeps its type tag and only the field for this overload is written, so
        // GetValue may still report the old field.
        var stat = values.Find(s => s.name == name);
        if (stat != null) stat.intValue = value;
        else values.Add(new Stat(name, value));
    }

    public void Set(string name, float value)
    {
        var stat = values.Find(s => s.name == name);
        if (stat != null) stat.floatValue = value;
        else values.Add(new Stat(name, value));
    }

    public void Set(string name, string value)
    {
        var stat = values.Find(s => s.name == name);
        if (stat != null) stat.stringValue = value;
        else values.Add(new Stat(name, value));
    }

    public Stat Get(string name) => values.Find(s => s.name == name);

    /// <summary>
    /// Missing stats read as 0, 0f or null. The typed getters read their own field regardless of
    /// the stat's tag.
    /// </summary>
    public int GetInt(string name) => Get(name)?.intValue ?? 0;
    public float GetFloat(string name) => Get(name)?.floatValue ?? 0f;
    public string GetString(string name) => Get(name)?.stringValue;
}
