/*
 * Fluent builder for one NameAsset; it creates all three group lists up front because the asset
 * leaves them null.
 */
using System.Collections.Generic;

public class NameBuilder
{
    private NameAsset n;

    public NameBuilder(string id)
    {
        n = new NameAsset(id)
        {
            group1 = new(), 
            group2 = new(),
            group3 = new()
        };
    }
    
    /// <summary>
    /// Appends rather than replacing, so two calls keep both sets of values.
    /// </summary>
    public NameBuilder SetGroup1(params string[] values)
    {
        n.group1.AddRange(values);
        return this;
    }

    public NameBuilder SetGroup2(params string[] values)
    {
        n.group2.AddRange(values);
        return this;
    }

    public NameBuilder SetGroup3(params string[] values)
    {
        n.group3.AddRange(values);
        return this;
    }

    /// <summary>
    /// A call with no argument sets the flag to true.
    /// </summary>
    public NameBuilder UseSpaces(bool value = true)
    {
        n.useSpaces = value;
        return this;
    }

    public NameAsset Build()
    {
        return n;
    }
}
