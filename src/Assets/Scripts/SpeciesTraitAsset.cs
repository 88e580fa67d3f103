/*
 * Declares trait categories and a serializable trait record that keeps its opposite traits as a
 * list of ids.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public enum SpeciesTraitCategory
{
    Physical,
    Mental,
    Social,
    Body, Brain, Attitude, Chaos, DNA
}


[Serializable]
public class SpeciesTraitAsset : Asset
{
    public string name;
    public string description;

    public List<string> oppositeTraitIds = new();
    /// <summary>
    /// Starts as Physical, the enum's first value, until it is set.
    /// </summary>
    public SpeciesTraitCategory category;
    public SpeciesTraitAsset(string id) : base(id) { }
}
