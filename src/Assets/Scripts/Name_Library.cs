/*
 * Builds three name assets, for humans, peanuts and sheep, from syllable groups and appends them
 * to the static list that AssetManager exposes as names. A second call appends duplicates unless
 * the list is cleared first, which AssetManager does before calling this.
 */
using System.Collections.Generic;
using UnityEngine;

public static class NameLibrary
{
    public static List<NameAsset> Names => _names;
    private static List<NameAsset> _names = new List<NameAsset>();

    public static void RegisterNames()
    {
        var human = new NameBuilder("human_names")
            .SetGroup1("Bram", "Tar", "Dan", "Ka", "Ed", "Mor", "Lin", "Sa", "Jo", "Fe")
            .SetGroup2("wick", "vok", "ny", "ra", "gar", "ric", "da", "mo", "ssa", "lix")
            .SetGroup3("the Fat", "the Bold", "of the Hills", "the Lazy", "Stonefoot", "the Loud")
            .UseSpaces()
            .Build();
        _names.Add(human);

        var peanut = new NameBuilder("peanut_names")
            .SetGroup1("Pea", "Nut", "Shell", "Leg", "Goo", "Crunch")
            .SetGroup2("nut", "ster", "bo", "ly", "ums", "y")
            .Build();
        _names.Add(peanut);

        var sheep = new NameBuilder("sheep_names")
            .SetGroup1("Baa", "Woo", "Fluff", "Lamb", "Mut")
            .SetGroup2("ley", "bert", "ton", "chop", "sy")
            .Build();
        _names.Add(sheep);
    }
}
