/*
 * Builds two godpowers, each of which spawns an actor by id at the targeted position, and appends
 * them to a shared static list. The list stays empty until RegisterGodpowers runs, and each later
 * call appends the same two entries again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public static class GodpowerLibrary
{
    public static List<GodpowerAsset> Powers => _godpowers;
    private static List<GodpowerAsset> _godpowers = new List<GodpowerAsset>();

    public static void RegisterGodpowers()
    {
        // The action lambda ignores its tile argument and its third argument. It only forwards the
        // position, along with a fixed actor id, to ActionLibrary.SpawnActor.
        var humanPower = new GodpowerBuilder("godpower_human")
            .SetName("Summon Human")
            .SetDescription("Spawns a human at the target location.")
            .SetAction((pos, tile, p) => ActionLibrary.SpawnActor("human", pos))
            .Build();
        _godpowers.Add(humanPower);

        var peanutPower = new GodpowerBuilder("godpower_peanut")
            .SetName("Summon Peanut")
            .SetDescription("Spawns a peanut at the target location.")
            .SetAction((pos, tile, p) => ActionLibrary.SpawnActor("peanut", pos))
            .Build();
        _godpowers.Add(peanutPower);
    }
}
