/*
 * Registers one size asset into a static list that is read through Sizes, with an adult size of 4
 * and a child size of 2.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SizeLibrary
{
    public static List<SizeAsset> Sizes => _sizes;
    private static List<SizeAsset> _sizes = new List<SizeAsset>();

    public static void RegisterSizes()
    {
        var human = new SizeBuilder("human_size")
            .SetAdultSize(4)
            .SetChildSize(2)
        .Build();
        _sizes.Add(human);
    }
}
