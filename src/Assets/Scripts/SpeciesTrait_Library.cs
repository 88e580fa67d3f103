/*
 * Defines the species traits that SpeciesLibrary names by id, building each through
 * SpeciesTraitBuilder and appending it to one static list in the order written. Traits are linked
 * into groups through opposite lists: hivemind and freethinker, the seven color traits, the five
 * adult-age traits, and egg and sex. Regenerative and chaotic_instincts declare no opposites.
 * Every pairing is written on both sides, so adding or removing a group member means editing every
 * other member of that group. Opposites are named by id string, and a trait may name one that is
 * built later in the method.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SpeciesTraitLibrary
{
    /// <summary>
    /// Returns the backing list itself, so anything a caller adds to or removes from SpeciesTraits
    /// changes the registered set for every reader.
    /// </summary>
    public static List<SpeciesTraitAsset> SpeciesTraits => _speciestraits;
    private static List<SpeciesTraitAsset> _speciestraits = new List<SpeciesTraitAsset>();

    /// <summary>
    /// Until this runs the list is empty. Every id that SpeciesLibrary passes to AddTrait
    /// (adult_age_18, adult_age_3, sex, egg and hivemind) is registered here. A second call adds
    /// every trait again, because List.Add does not check for an existing id.
    /// </summary>
    public static void RegisterSpeciesTraits()
    {
        // hivemind names freethinker as its opposite before freethinker has been built, so
        // AddOpposite receives only an id string, not an asset.
        var hivemind = new SpeciesTraitBuilder("hivemind")
            .SetName("Hivemind")
            .SetDescription("They are one. We are one.")
            .SetCategory(SpeciesTraitCategory.Brain)
            .AddOpposite("freethinker")
            .Build();
        _speciestraits.Add(hivemind);

        // freethinker mirrors hivemind: both are in the Brain category, and each names the other
        // as its only opposite.
        var freethinker = new SpeciesTraitBuilder("freethinker")
            .SetName("Freethinker")
            .SetDescription("Each individual acts on their own will.")
            .SetCategory(SpeciesTraitCategory.Brain)
            .AddOpposite("hivemind")
            .Build();
        _speciestraits.Add(freethinker);

        // Each of the seven Body color traits lists the other six as opposites; for color_red
        // those are blue, green, black, white, iridescent and none. A new color would need one
        // AddOpposite call on each of the seven existing colors, plus six on itself.
        var color_red = new SpeciesTraitBuilder("color_red")
            .SetName("Red")
            .SetDescription("This species commonly has red pigmentation.")
            .SetCategory(SpeciesTraitCategory.Body)
            .AddOpposite("color_blue")
            .AddOpposite("color_green")
            .AddOpposite("color_black")
            .AddOpposite("color_white")
            .AddOpposite("color_iridescent")
            .AddOpposite("color_none")
            .Build();
        _speciestraits.Add(color_red);

        var color_blue = new SpeciesTraitBuilder("color_blue")
            .SetName("Blue")
            .SetDescription("This species commonly has blue pigmentation.")
            .SetCategory(SpeciesTraitCategory.Body)
            .AddOpposite("color_red")
            .AddOpposite("color_green")
            .AddOpposite("color_black")
            .AddOpposite("color_white")
            .AddOpposite("color_iridescent")
            .AddOpposite("color_none")
            .Build();
        _speciestraits.Add(color_blue);
        
        var color_green = new SpeciesTraitBuilder("color_green")
            .SetName("Green")
            .SetDescription("This species commonly has green pigmentation.")
            .SetCategory(SpeciesTraitCategory.Body)
            .AddOpposite("color_red")
            .AddOpposite("color_blue")
            .AddOpposite("color_black")
            .AddOpposite("color_white")
            .AddOpposite("color_iridescent")
            .AddOpposite("color_none")
            .Build();
        _speciestraits.Add(color_green);

        var color_black = new SpeciesTraitBuilder("color_black")
            .SetName("Black")
            .SetDescription("This species commonly has dark or black pigmentation.")
            .SetCategory(SpeciesTraitCategory.Body)
            .AddOpposite("color_red")
            .AddOpposite("color_blue")
            .AddOpposite("color_green")
            .AddOpposite("color_white")
            .AddOpposite("color_iridescent")
            .AddOpposite("color_none")
            .Build();
        _speciestraits.Add(color_black);

        var color_white = new SpeciesTraitBuilder("color_white")
            .SetName("White")
            .SetDescription("This species commonly has pale or white pigmentation.")
            .SetCategory(SpeciesTraitCategory.Body)
            .AddOpposite("color_red")
            .AddOpposite("color_blue")
            .AddOpposite("color_green")
            .AddOpposite("color_black")
            .AddOpposite("color_iridescent")
            .AddOpposite("color_none")
            .Build();
        _speciestraits.Add(color_white);

        var color_iridescent = new SpeciesTraitBuilder("color_iridescent")
            .SetName("Iridescent")
            .SetDescription("Their skin or fur shifts color depending on light.")
            .SetCategory(SpeciesTraitCategory.Body)
            .AddOpposite("color_red")
            .AddOpposite("color_blue")
            .AddOpposite("color_green")
            .AddOpposite("color_black")
            .AddOpposite("color_white")
            .AddOpposite("color_none")
            .Build();
        _speciestraits.Add(color_iridescent);

        // color_none belongs to the color group like the others, so it is listed as the opposite
        // of every actual color.
        var color_none = new SpeciesTraitBuilder("color_none")
            .SetName("No Special Color")
            .SetDescription("This species is a loser :(")
            .SetCategory(SpeciesTraitCategory.Body)
            .AddOpposite("color_red")
            .AddOpposite("color_blue")
            .AddOpposite("color_green")
            .AddOpposite("color_black")
            .AddOpposite("color_white")
            .AddOpposite("color_iridescent")
            .Build();
        _speciestraits.Add(color_none);

        // Five DNA traits cover the age of adulthood, and each lists the other four as opposites.
        // Their descriptions give adulthood at birth and at ages 3, 10, 18 and 50. Those numbers
        // appear only in the ids and the text; no age value is passed to the builder.
        var adult_immediate = new SpeciesTraitBuilder("adult_immediate")
            .SetName("Born Adult")
            .SetDescription("These creatures are considered adults immediately at birth.")
            .SetCategory(SpeciesTraitCategory.DNA)
            .AddOpposite("adult_age_3")
            .AddOpposite("adult_age_10")
            .AddOpposite("adult_age_18")
            .AddOpposite("adult_age_50")
            .Build();
        _speciestraits.Add(adult_immediate);
        
        var adult_age_3 = new SpeciesTraitBuilder("adult_age_3")
            .SetName("Rapid Maturity")
            .SetDescription("These creatures reach adulthood at age 3.")
            .SetCategory(SpeciesTraitCategory.DNA)
            .AddOpposite("adult_immediate")
            .AddOpposite("adult_age_10")
            .AddOpposite("adult_age_18")
            .AddOpposite("adult_age_50")
            .Build();
        _speciestraits.Add(adult_age_3);

        var adult_age_10 = new SpeciesTraitBuilder("adult_age_10")
            .SetName("Moderate Maturity")
            .SetDescription("These creatures reach adulthood at age 10.")
            .SetCategory(SpeciesTraitCategory.DNA)
            .AddOpposite("adult_immediate")
            .AddOpposite("adult_age_3")
            .AddOpposite("adult_age_18")
            .AddOpposite("adult_age_50")
            .Build();
        _speciestraits.Add(adult_age_10);

        var adult_age_18 = new SpeciesTraitBuilder("adult_age_18")
            .SetName("Slow Maturity")
            .SetDescription("These creatures reach adulthood at age 18.")
            .SetCategory(SpeciesTraitCategory.DNA)
            .AddOpposite("adult_immediate")
            .AddOpposite("adult_age_3")
            .AddOpposite("adult_age_10")
            .AddOpposite("adult_age_50")
            .Build();
        _speciestraits.Add(adult_age_18);

        // adult_age_50 closes the age group; its opposite list names the four other age ids, so
        // the group stays complete at five members.
        var adult_age_50 = new SpeciesTraitBuilder("adult_age_50")
            .SetName("Long Adolescence")
            .SetDescription("These creatures take fucking decades reach adulthood")
            .SetCategory(SpeciesTraitCategory.DNA)
            .AddOpposite("adult_immediate")
            .AddOpposite("adult_age_3")
            .AddOpposite("adult_age_10")
            .AddOpposite("adult_age_18")
            .Build();
        _speciestraits.Add(adult_age_50);

        // Regenerative calls no AddOpposite, so nothing in this method pairs it with another
        // trait.
        var regenerative = new SpeciesTraitBuilder("regenerative")
            .SetName("Regenerative")
            .SetDescription("This species can slowly regenerate injuries.")
            .SetCategory(SpeciesTraitCategory.Body)
            .Build();
        _speciestraits.Add(regenerative);

        // The three literals are joined into one description string at compile time. This is the
        // only trait in the Chaos category, and it has no opposites.
        var chaotic = new SpeciesTraitBuilder("chaotic_instincts")
            .SetName("Chaotic Instincts")
            .SetDescription("Behavior is wildly erratic, impulsive, and completely unpredictable. " +
                            "These creatures may act violently, irrationally, or self-destructively at a moment's notice. " +
                            "Nothing is stable, nothing is safe, and their instincts override logic entirely.")
            .SetCategory(SpeciesTraitCategory.Chaos)
            .Build();
        _speciestraits.Add(chaotic);

        // egg and sex form a two-member group, each naming the other. Both are in the Body
        // category, alongside the colors and regenerative.
        var egg = new SpeciesTraitBuilder("egg")
            .SetName("Asexual Reproduction")
            .SetDescription("These creatures lay eggs.")
            .SetCategory(SpeciesTraitCategory.Body)
            .AddOpposite("sex")
            .Build();
        _speciestraits.Add(egg);
        
        var sex = new SpeciesTraitBuilder("sex")
            .SetName("Sexual Reproduction")
            .SetDescription("These creatures fuck and suck.")
            .SetCategory(SpeciesTraitCategory.Body)
            .AddOpposite("egg")
            .Build();
        _speciestraits.Add(sex);
    }
}
