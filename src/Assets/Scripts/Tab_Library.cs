/*
 * Registers six UI tab assets into one static list that is read through Tabs. Each has an id, a
 * name, a description and an icon sprite loaded through Resources.Load. The list keeps insertion
 * order: main, spawning, landscaping, nations, disasters, space.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TabLibrary
{
    public static List<TabAsset> Tabs => _tabs;
    private static List<TabAsset> _tabs = new List<TabAsset>();

    public static void RegisterTabs()
    {
        // Resources.Load returns null when no Sprite exists at the path under a Resources folder.
        // That null would be passed to SetIcon, because nothing here checks the result.
        var maintab = new TabBuilder("main")
            .SetName("Main")
            .SetDescription("Main stuff")
            .SetIcon(Resources.Load<Sprite>("ui/tabs/Infinite"))
            .Build();
        _tabs.Add(maintab);

        // The id is spawning while the name is Mobs. Its icon path points into actors rather than
        // ui/tabs, reusing an actor sprite as the tab icon.
        var spawningtab = new TabBuilder("spawning")
            .SetName("Mobs")
            .SetDescription("Spawn a bunch of goofy little things")
            .SetIcon(Resources.Load<Sprite>("actors/human/human"))
            .Build();
        _tabs.Add(spawningtab);

        var landscapingtab = new TabBuilder("landscaping")
            .SetName("Landscaping")
            .SetDescription("UwU i'll write the description for this later")
            .SetIcon(Resources.Load<Sprite>("ui/tabs/landscaping"))
            .Build();
        _tabs.Add(landscapingtab);

        var nationstab = new TabBuilder("nations")
            .SetName("Nations")
            .SetDescription("Everything to do with Nations is here")
            .SetIcon(Resources.Load<Sprite>("ui/tabs/Nations"))
            .Build();
        _tabs.Add(nationstab);

        var disasterstab = new TabBuilder("disasters")
            .SetName("Disasters")
            .SetDescription("Some weapons to play with")
            .SetIcon(Resources.Load<Sprite>("ui/tabs/Disasters"))
            .Build();
        _tabs.Add(disasterstab);

        var spacetab = new TabBuilder("space")
            .SetName("Space")
            .SetDescription("Venture out into the unknown")
            .SetIcon(Resources.Load<Sprite>("ui/tabs/Space"))
            .Build();
        _tabs.Add(spacetab);
    }
}
