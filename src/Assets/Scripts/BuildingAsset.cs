/*
 * Defines serializable building data: a display name, a list of resource id and amount pairs
 * needed to build it, a Stats container created per instance, and a flag for whether it can be
 * built, which defaults to true.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ResourceCost
{
    public string id;
    public int amount;
}

[Serializable]
public class BuildingAsset : Asset
{
    public string displayName;
    public List<ResourceCost> resourcesToBuild = new List<ResourceCost>();

    public Stats stats = new();
    public bool canBeBuilt = true;

    public BuildingAsset(string id) : base(id) { }
}
