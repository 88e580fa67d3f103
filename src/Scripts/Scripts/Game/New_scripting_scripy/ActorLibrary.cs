/*
 * Defines the actor types by chaining ActorBuilder calls and appending each built asset to a
 * static list exposed through Actors. Each call to RegisterActors appends again, so calling it
 * twice leaves every id in the list twice.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ActorLibrary
{
    private static List<ActorAsset> _actors = new List<ActorAsset>();
    public static List<ActorAsset> Actors => _actors;

    public static void RegisterActors()
    {
        // The behavior instances carry their own tuning values, such as a detection range of 40
        // for the tree, nation and gathering steps versus 6 for reproduction, and a per-instance
        // AdultOnly flag.
        var human = new ActorBuilder("human")
            .SetName("Human")
            .SetStat("health", 50)
            .SetStat("speed", 2f)
            .SetStat("vision_range", 5f)
            .SetStat("attack_range", 1.1f)
            .SetStat("attack_damage", 5)
            .SetSprite(Resources.Load<Sprite>("actors/human/human"))
            .SetSizeID("human_size")
            .SetSpeciesID("human_species")
            .SetNameTemplate("human_names")
            .AddBehavior(new CoreBehavior { AdultOnly = false })
            .AddBehavior(new ReproduceBehavior { detectionRange = 6f, AdultOnly = true })
            .AddBehavior(new WanderBehavior { roamRadius = 5f, AdultOnly = false })
            .AddBehavior(new ShitFuckTree { detectionRange = 40f, AdultOnly = true }) // walk to tree
            .AddBehavior(new NationBehavior { AdultOnly = true }) // walk to empty work place
            .AddBehavior(new ResourceGatherBehavior { detectionRange = 40f, AdultOnly = true }) // gather resource when at work place
            .AddBehavior(new BabyBehavior { AdultOnly = false })
            .AddBehavior(new GuardMate { AdultOnly = true })
            .Build();
        _actors.Add(human);

        // Peanuts copy the human stats and size id, but their only behavior is reproduction.
        var peanut = new ActorBuilder("peanut")
            .SetName("Peanut")
            .SetStat("health", 50)
            .SetStat("speed", 2f)
            .SetStat("vision_range", 5f)
            .SetStat("attack_range", 1.1f)
            .SetStat("attack_damage", 5)
            .SetSprite(Resources.Load<Sprite>("actors/peanut/Peanut_guy"))
            .SetSizeID("human_size")
            .SetSpeciesID("peanut_species")
            .SetNameTemplate("peanut_names")
            .AddBehavior(new ReproduceBehavior { detectionRange = 6f, AdultOnly = true })
            .Build();
        _actors.Add(peanut);

        // Sheep have 10 health against 50 for the other two, and pair their own SheepBehavior with
        // the same wander radius of 5 that humans use.
        var sheep = new ActorBuilder("sheep")
            .SetName("Sheep")
            .SetStat("health", 10)
            .SetStat("speed", 2f)
            .SetStat("vision_range", 5f)
            .SetStat("attack_range", 1.1f)
            .SetStat("attack_damage", 5)
            .SetSprite(Resources.Load<Sprite>("actors/sheep/sheepy"))
            .SetSizeID("human_size")
            .SetSpeciesID("sheep_species")
            .SetNameTemplate("sheep_names")
            .AddBehavior(new SheepBehavior { AdultOnly = false })
            .AddBehavior(new WanderBehavior { roamRadius = 5f, AdultOnly = false })
            .Build();
        _actors.Add(sheep);
    }

}
