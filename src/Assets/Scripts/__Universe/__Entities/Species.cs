/*
 * Runtime record of one species: its asset, the calendar date it was created, its era, the set of
 * trait assets resolved from asset.traitIds, and its member actors. Trait changes update both the
 * traits set and asset.traitIds, adding a trait removes its opposites, and every change re-applies
 * the species to all members through ApplyToActor.
 */
using System.Collections.Generic;
using System.Linq;

public class Species
{
    public SpeciesAsset asset;

    public int creationYear;
    public int creationMonthIndex;
    public int creationDay;

    public Era currentEra;

    public HashSet<SpeciesTraitAsset> traits = new HashSet<SpeciesTraitAsset>();
    public HashSet<Actor> members = new HashSet<Actor>();
    
    public Species(SpeciesAsset asset)
    {
        this.asset = asset;

        creationYear = Calenda.Year;
        creationMonthIndex = Calenda.MonthIndex;
        creationDay = Calenda.Day;

        currentEra = Era.Stone;

        RebuildTraits();
    }

    // =========================
    // Membership
    // =========================

    public void AddActor(Actor actor)
    {
        members.Add(actor);
        ApplyToActor(actor);
    }

    public void RemoveActor(Actor actor)
    {
        members.Remove(actor);
    }

    // =========================
    // Traits
    // =========================

    public void RebuildTraits()
    {
        traits.Clear();

        // Unknown ids are skipped; each id is a linear search of AssetManager's species traits.
        foreach (string traitId in asset.traitIds)
        {
            var trait = AssetManager.Instance.speciestraits
                .FirstOrDefault(t => t.id == traitId);

            if (trait != null)
                traits.Add(trait);
        }

        // Opposites are pruned before actors are updated, so members never see both traits of a
        // conflicting pair.
        ResolveOpposites();
        UpdateAllActors();
    }

    public void AddTrait(SpeciesTraitAsset trait)
    {
        if (traits.Contains(trait))
            return;

        traits.Add(trait);
        // Written back into asset.traitIds so that a later RebuildTraits keeps the trait.
        asset.traitIds.Add(trait.id);
        // Only the new trait's listed opposites are removed; e.g. adding a trait that lists
        // another one drops that other trait and keeps the new one.
        ResolveOpposites(trait);
        UpdateAllActors();
    }

    public void RemoveTrait(SpeciesTraitAsset trait)
    {
        if (!traits.Remove(trait))
            return;

        asset.traitIds.Remove(trait.id);
        UpdateAllActors();
    }

    // =========================
    // Opposites
    // =========================

    private void ResolveOpposites()
    {
        // Iterates over a copy because removals change the set; the Contains check skips traits
        // already removed, so of two mutual opposites, whichever is enumerated first survives.
        foreach (var trait in traits.ToList())
            if (traits.Contains(trait))
                ResolveOpposites(trait);
    }

    private void ResolveOpposites(SpeciesTraitAsset addedTrait)
    {
        if (addedTrait.oppositeTraitIds == null || addedTrait.oppositeTraitIds.Count == 0)
            return;

        foreach (string oppId in addedTrait.oppositeTraitIds)
        {
            var opp = traits.FirstOrDefault(t => t.id == oppId);
            if (opp != null)
            {
                traits.Remove(opp);
                asset.traitIds.Remove(opp.id);
            }
        }
    }

    private void UpdateAllActors()
    {
        foreach (var actor in members)
            ApplyToActor(actor);
    }

    // =========================
    // Evolution
    // =========================

    public void AdvanceEra()
    {
        if (!asset.hasEras)
            return;

        // Stops at Era.Digital; species whose asset has no eras stay in Stone.
        if (currentEra < Era.Digital)
        {
            currentEra++;
            UpdateAllActors();
        }
    }

    // =========================
    // Queries
    // =========================

    public SpeciesTraitAsset GetTrait(string traitId)
        => traits.FirstOrDefault(t => t.id == traitId);

    public bool HasTrait(string traitId)
        => GetTrait(traitId) != null;

    // =========================
    // Application
    // =========================

    private void ApplyToActor(Actor actor)
    {
    }
}
