/*
 * Serializable species record with a display name, a trait id list created per instance, and a
 * hasEras flag.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SpeciesAsset : Asset
{
    public string displayName;

    public List<string> traitIds = new();
    
    public bool hasEras;

    public SpeciesAsset(string id) : base(id) {}
}
