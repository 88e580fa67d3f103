/*
 * Registers three species, each naming its traits by ids that SpeciesTraitLibrary registers: human
 * gets adult_age_18 and sex, peanut gets adult_age_3, hivemind and egg, and sheep gets only
 * adult_age_3. No species takes more than one trait from any group of opposites.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SpeciesLibrary
{
    public static List<SpeciesAsset> Species => _species;
    private static List<SpeciesAsset> _species = new List<SpeciesAsset>();

    public static void RegisterSpecies()
    {
        var human = new SpeciesBuilder("human_species")
            .SetName("Human")
            .AddTrait("adult_age_18")
            .AddTrait("sex")
            .Build();
        _species.Add(human);

        var peanut = new SpeciesBuilder("peanut_species")
            .SetName("Peanut")
            .AddTrait("adult_age_3")
            .AddTrait("hivemind")
            .AddTrait("egg")
            .Build();

        _species.Add(peanut);

        var sheep = new SpeciesBuilder("sheep_species")
            .SetName("Sheep")
            .AddTrait("adult_age_3")
            .Build();
        _species.Add(sheep);
    }
}
