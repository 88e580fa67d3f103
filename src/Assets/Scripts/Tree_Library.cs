/*
 * Registers seven tree assets, appended in order to a static list that is read through Trees. Each
 * gets a health value, a sprite loaded from the trees folder through Resources, a big-sprite flag
 * and optional resource yields. The first three trees and the four cacti differ in every setting.
 * Whip, whirly and wisp have health 60, 80 and 40, a false flag, and a yield of 15 under the
 * "wood" id that ItemLibrary registers. Cacti1 to cacti4 have health 5, a true flag and no
 * AddResource call.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TreeLibrary
{
    public static List<TreeAsset> Trees => _trees;
    private static List<TreeAsset> _trees = new List<TreeAsset>();

    public static void RegisterTrees()
    {
        var whip = new TreeBuilder("whip")
            .SetHealth(60)
            .SetSprite(Resources.Load<Sprite>("trees/whip"))
            .SetBigSprite(false)
            .AddResource("wood", 15)
            .Build();
        _trees.Add(whip);

        var whirly = new TreeBuilder("whirly")
            .SetHealth(80)
            .SetSprite(Resources.Load<Sprite>("trees/whirly"))
            .SetBigSprite(false)
            .AddResource("wood", 15)
            .Build();
        _trees.Add(whirly);

        var wisp = new TreeBuilder("wisp")
            .SetHealth(40)
            .SetSprite(Resources.Load<Sprite>("trees/wisp"))
            .SetBigSprite(false)
            .AddResource("wood", 15)
            .Build();
        _trees.Add(wisp);

        var cacti1 = new TreeBuilder("cacti1")
            .SetHealth(5)
            .SetSprite(Resources.Load<Sprite>("trees/cacti1"))
            .SetBigSprite(true)
            .Build();
        _trees.Add(cacti1);

        var cacti2 = new TreeBuilder("cacti2")
            .SetHealth(5)
            .SetSprite(Resources.Load<Sprite>("trees/cacti2"))
            .SetBigSprite(true)
            .Build();
        _trees.Add(cacti2);

        var cacti3 = new TreeBuilder("cacti3")
            .SetHealth(5)
            .SetSprite(Resources.Load<Sprite>("trees/cacti3"))
            .SetBigSprite(true)
            .Build();
        _trees.Add(cacti3);

        var cacti4 = new TreeBuilder("cacti4")
            .SetHealth(5)
            .SetSprite(Resources.Load<Sprite>("trees/cacti4"))
            .SetBigSprite(true)
            .Build();
        _trees.Add(cacti4);
    }
}
