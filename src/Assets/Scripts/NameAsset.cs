/*
 * Serializable name data with three string lists and a useSpaces flag; the lists are null until
 * NameBuilder creates them.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NameAsset : Asset
{
    public List<string> group1;
    public List<string> group2;
    public List<string> group3;

    public bool useSpaces;

    public NameAsset(string id) : base(id) { }
}
