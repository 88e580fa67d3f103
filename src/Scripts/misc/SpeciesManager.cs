/*
 * Creates one Species per species asset id on first request and links actors to it. GetOrCreate
 * caches each Species and returns null when no asset matches, and RegisterActor sets the actor's
 * species and adds the actor to that Species.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpeciesManager : MonoBehaviour
{
    public static SpeciesManager Instance { get; private set; }
    private Dictionary<string, Species> species = new Dictionary<string, Species>();

    void Awake()
    {
        Instance = this;
    }
    public Species GetOrCreate(string speciesAssetId)
    {
        if (species.TryGetValue(speciesAssetId, out var existing))
            return existing;

        SpeciesAsset asset = AssetManager.Instance.species.FirstOrDefault(s => s.id == speciesAssetId);
        // A missing asset is not cached, so every later request for that id searches and warns
        // again.
        if (asset == null)
        {
            Debug.LogWarning($"[SpeciesManager] SpeciesAsset '{speciesAssetId}' not found");
            return null;
        }

        Species s = new Species(asset);
        species[speciesAssetId] = s;
        return s;
    }
    
    public void RegisterActor(Actor actor)
    {
        // Grab the string ID from the ActorAsset, not the trait asset:
        string id = actor.asset.speciesAssetId;
        // Actors whose asset has no species id are left untouched.
        if (string.IsNullOrEmpty(id)) return;

        var specie = GetOrCreate(id);
        // Set even when lookup failed, which leaves actor.species null.
        actor.species = specie;
        specie?.AddActor(actor);
    }

    public void UnregisterActor(Actor actor)
    {
        // Removes from every species, so the caller need not know which one holds the actor.
        foreach (var entry in species.Values)
            entry.RemoveActor(actor);
    }

}
