/*
 * Each test loads the World scene through Play, places actors with some needs or blackboard
 * entries set by hand, and advances frames. It then checks what the AI leaves behind: intents,
 * activity text, positions, inventories, nations and births. Actor state is read from the
 * blackboard, chiefly the "intent" entry, and also "mate", "parent" and "missionary_target".
 * Several tests raise Calenda's time scale so waits of days or months fit in a few hundred frames.
 * Some drive the debug menu with input-script lines joined by ';', such as key F4 and press NAME.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The AI played through actors that ActorManager spawns in the World scene.
public class AiTests
{
    /// <summary>
    /// Single throws unless exactly one loaded item has the id "wood", so a missing or repeated
    /// entry fails every test that uses it.
    /// </summary>
    private static ItemAsset Wood => AssetManager.Instance.items.Single(i => i.id == "wood");

    private static AIIntent Intent(Actor actor)
    {
        // Fails the calling test when the blackboard holds no "intent" entry, so callers read it
        // only after frames have run.
        Assert.True(actor.blackboard.TryGet("intent", out AIIntent intent));
        return intent;
    }

    private static void StopTreeGrowth()
    {
        // Reads the non-public static OnDayChanged delegate by reflection and removes each handler
        // whose target is a Nature instance, keeping the other day-change handlers. Delegate
        // subtraction makes a new delegate, so the result must be written back with SetValue. At
        // least one handler must be registered; with none the cast gives null and
        // GetInvocationList throws.
        var field = typeof(Calenda).GetField("OnDayChanged", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        var handlers = (System.Action)field.GetValue(null);
        foreach (System.Delegate handler in handlers.GetInvocationList())
            if (handler.Target is Nature) handlers -= (System.Action)handler;
        field.SetValue(null, handlers);
    }

    private static Vector3Int GrassCellAmidGrass()
    {
        // Scans x from 40 to 59 and, for each x, y from 20 to 39. It returns the first cell whose
        // own biome and whose four orthogonal neighbours' biomes all have the id "grass". For
        // example, (40,20) is taken only if (39,20), (41,20), (40,21) and (40,19) are grass too.
        for (int x = 40; x < 60; x++)
            for (int y = 20; y < 40; y++)
                if (new[] { (0, 0), (1, 0), (-1, 0), (0, 1), (0, -1) }.All(d => MapGen.MapBox.instance.GetBiomeAtCell(new Vector3Int(x + d.Item1, y + d.Item2, 0)).id == "grass"))
                    return new Vector3Int(x, y, 0);
        throw new Xunit.Sdk.XunitException("no grass here");
    }

    [Fact]
    public void TheIntentOfHighestPriorityIsCarriedOutAndNoIntentMeansStandingStill()
    {
        Play.Scene("World");
        Actor human = Play.Spawn("human", Play.CellCenter(50, 30));
        Actor peanut = Play.Spawn("peanut", Play.CellCenter(40, 30));
        human.needs.stress = 70f;

        Play.Frames(3);

        Assert.Equal(AIIntentType.Relax, Intent(human).type);
        Assert.Equal("stressed – relaxing", AIActivity.Get(human));
        Assert.True(human.needs.stress < 70f);
        Assert.Equal(AIIntentType.Wander, Intent(peanut).type);
        // The peanut's position is compared exactly, so any drift during the three frames fails
        // the test.
        Assert.Equal(Play.CellCenter(40, 30), peanut.position);
    }

    [Fact]
    public void HungerBoredomAndCompanyLeadToEatingTalkingAndPlaying()
    {
        Play.Scene("World");
        Actor baby = ActorManager.Instance.Spawn("human", Play.CellCenter(10, 30), isBaby: true);
        Actor talker = Play.Spawn("human", Play.CellCenter(75, 30)); // out of the gatherers' sight of the food
        Actor listener = Play.Spawn("human", talker.position + new Vector3(0.2f, 0f, 0f));
        Actor player = Play.Spawn("human", Play.CellCenter(90, 50));
        // The drop lies on the baby's own position. After one frame it must be gone and hunger
        // must read 50, 30 below the 80 set here.
        ResourceDropSpawner.Spawn(Wood, baby.position);
        baby.needs.hunger = 80f;
        talker.needs.boredom = 45f;
        player.needs.boredom = 60f;

        // food and company are looked for once a second: at this pace the first look reaches them
        Calenda.SetTimeScale(10f);
        Play.Frames(1);
        Assert.Equal(AIIntentType.Eat, Intent(baby).type);
        Assert.Empty(ResourceDropManager.Instance.GetAllDrops());
        // Precision 0 rounds both values to whole numbers, so a hunger from about 49.5 to 50.5
        // passes.
        Assert.Equal(50f, baby.needs.hunger, 0);
        Assert.Equal(AIIntentType.Talk, Intent(talker).type);
        // The listener stands 0.2 units to the talker's right and must be the very actor the talk
        // intent targets.
        Assert.Same(listener, Intent(talker).targetActor);
        Assert.True(talker.needs.boredom < 45f);
        Assert.Equal(AIIntentType.Play, Intent(player).type);

        // Sixty more frames give the playing actor time for its boredom to drop below the 60 set
        // above.
        Play.Frames(60);
        Assert.True(player.needs.boredom < 60f);
    }

    [Fact]
    public void ATiredActorSleepsAtItsCampfireAndWakes()
    {
        Play.Scene("World");
        Calenda.SetTimeScale(10f);
        Actor actor = Play.Spawn("human", Play.CellCenter(50, 30));
        Play.Frames(2);
        actor.needs.fatigue = 95f;

        Play.Until(() => actor.sleeping, 100);
        // Sleep must put the actor exactly on its province's campfire, so province and campfire
        // must both be set by then.
        Assert.Equal(actor.province.campfire.gameObject.transform.position, actor.position);

        Play.Until(() => !actor.sleeping, 3 * 30);
        Assert.True(actor.needs.fatigue < 80f);
    }

    [Fact]
    public void TwoAdultHumansPairAndTheBabyFollowsItsMother()
    {
        Play.Scene("World");
        Calenda.SetTimeScale(100f); // a day every 3 frames
        Actor father = Play.Spawn("human", Play.CellCenter(50, 30), Gender.Male);
        Actor mother = Play.Spawn("human", Play.CellCenter(50, 30), Gender.Female);
        father.needs.lust = mother.needs.lust = 100f;

        Play.Until(() => mother.IsPregnant, 5);
        Assert.True(mother.blackboard.TryGet("mate", out Actor hers) && hers == father);
        Assert.True(father.blackboard.TryGet("mate", out Actor his) && his == mother);
        Assert.False(father.IsPregnant);

        // At a day every 3 frames, 3 * 25 frames are 25 days without a child, and the birth must
        // then come within the next 15 days.
        Play.Frames(3 * 25);
        Assert.Empty(mother.children);
        Play.Until(() => mother.children.Count == 1, 3 * 15);
        Actor baby = mother.children[0];
        Assert.True(baby.IsBaby && !mother.IsPregnant);
        Assert.Same(mother.species, baby.species);
        Assert.Contains(baby, Play.Actors);

        Calenda.SetTimeScale(1f);
        // At scale 1, the baby is set 3 units from its mother with fear 60, and the father 10
        // units away. Within three frames both must aim within 0.2 of the mother.
        baby.position = mother.position + new Vector3(3f, 0f, 0f);
        baby.needs.fear = 60f;
        father.position = mother.position + new Vector3(10f, 0f, 0f);
        Vector3 babyStart = baby.position;
        Play.Frames(3);
        Assert.True(AIUtils.Distance2D(Intent(baby).target, mother.position) < 0.2f, "the baby goes to its mother");
        Assert.True(AIUtils.Distance2D(baby.position, mother.position) < AIUtils.Distance2D(babyStart, mother.position));
        Assert.True(AIUtils.Distance2D(Intent(father).target, mother.position) < 0.2f, "the father returns to guard her");
    }

    [Fact]
    public void AGuardHitsTheThreatBesideItsMate()
    {
        Play.Scene("World");
        Actor father = Play.Spawn("human", Play.CellCenter(46, 30), Gender.Male);
        Actor mother = Play.Spawn("human", Play.CellCenter(50, 30), Gender.Female);
        // The mate pairing is written by hand in both directions, so no lust or courtship is
        // needed before the guard reacts.
        father.blackboard.Set("mate", mother);
        mother.blackboard.Set("mate", father);
        Actor peanut = Play.Spawn("peanut", mother.position + new Vector3(1f, 0f, 0f));

        Play.Frames(3);
        Assert.Equal(AIIntentType.Attack, Intent(father).type);
        Assert.Same(peanut, Intent(father).targetActor);
        // The wait ends once the father's last attack time on the peanut is above zero; the peanut
        // must then be under 50 health.
        Play.Until(() => father.GetLastAttackTime(peanut) > 0f, 300);
        Assert.True(peanut.currentHealth < 50);
    }

    [Fact]
    public void APeanutLaysAnEggThatHatchesAfterFiveMonthsAndTheBabyGrowsUp()
    {
        Play.Scene("World");
        Actor peanut = Play.Spawn("peanut", Play.CellCenter(50, 30));
        peanut.needs.lust = 100f;
        Play.Frames(3);
        GameObject egg = GameObject.Find("Egg_peanut");
        Assert.NotNull(egg);
        Assert.Equal(0f, peanut.needs.lust, 1);
        // Each scroll is followed by 30 frames of waiting before the egg's activeSelf is read.
        Play.Script("scroll -5; wait 30");
        Assert.False(egg.activeSelf, "the egg hides in far mode");
        Play.Script("scroll 5; wait 30");
        Assert.True(egg.activeSelf);

        Calenda.SetTimeScale(500f); // five days in three frames
        // At five days per three frames, 15 * 8 = 120 frames are 200 days, and the hatch must fall
        // in month index 5 or 6.
        Play.Until(() => Play.Actors.Any(a => a.IsBaby), 15 * 8);
        Assert.InRange(Calenda.MonthIndex, 5, 6);
        Actor baby = Play.Actors.Single(a => a.IsBaby);
        Assert.True(baby.blackboard.TryGet("parent", out Actor parent) && parent == peanut);
        Play.Frames(1);
        // A destroyed Unity object compares equal to null while the reference stays set, so this
        // uses == rather than Assert.Null.
        Assert.True(egg == null, "the hatched egg is gone");

        Play.Until(() => !baby.IsBaby, 3 * 120 + 5);
        Assert.True(baby.Age >= 3f);
    }

    [Fact]
    public void AnAdultFoundsANationWhoseProvinceSpendsWoodOnTiles()
    {
        Play.Scene("World");
        Vector3Int cell = GrassCellAmidGrass();
        Actor founder = Play.Spawn("human", Play.CellCenter(cell.x, cell.y));
        Play.Frames(1);

        Nation nation = NationManager.Instance.nations.Single();
        Province province = founder.province;
        Assert.Same(nation, province.nation);
        Assert.True(NationGrid.Instance.IsClaimed(cell));
        Assert.True(BuildingManager.Instance.TryGetBuilding(cell, out BuildingInstance campfire));
        Assert.Same(campfire, province.campfire);
        Assert.Equal(0.5f, NationGrid.Instance.nationTilemap.GetColor(cell).a);
        // The stub's screen dump writes each active text as 'object name: text', so this checks
        // that the NationLabel object shows the nation's name followed by (1).
        Assert.Contains($"NationLabel: {nation.name} (1)", Play.Screen());

        province.inventory.Add(Wood, 120);
        Play.Until(() => province.claimedTiles.Count == 2, 300);
        // Adding 120 wood and waiting for a second claimed tile must leave 70, so the tile cost 50
        // wood.
        Assert.Equal(70, province.inventory.GetCount(Wood));
    }

    [Fact]
    public void AMissionaryEstablishesASecondProvince()
    {
        Play.Scene("World");
        Calenda.SetTimeScale(10f);
        Actor founder = Play.Spawn("human", Play.CellCenter(50, 30));
        Play.Frames(1);
        Nation nation = founder.province.nation;
        founder.province.inventory.Add(Wood, 1000000);

        Play.Until(() => founder.blackboard.TryGet("missionary_target", out Vector3 _), 6000);
        Play.Until(() => nation.provinces.Count == 2, 1000);

        // Expects the new province to be appended after the founder's first one, and the founder
        // to have moved out of the first province's population.
        Province second = nation.provinces[1];
        Assert.Same(second, founder.province);
        Assert.DoesNotContain(founder, nation.provinces[0].population);
        Assert.NotNull(second.campfire);
        Assert.True(NationGrid.Instance.IsClaimed(second.claimedTiles.Single()));
        Assert.False(founder.blackboard.TryGet("missionary_target", out Vector3 _));
    }

    [Fact]
    public void AChoppedTreeDropsWoodThatAGathererOffloadsAtItsCampfire()
    {
        Play.Scene("World");
        Calenda.SetTimeScale(5f);
        // The presses sit between two F4 key frames. The names are IMGUI labels matched against
        // trimmed text, and pressing a toggle's label flips it, so a later press of Run
        // NationBehavior switches that toggle back.
        Play.Script("key F4; press DEBUG; press Run NationBehavior; press CLEAR TREES; key F4");
        StopTreeGrowth(); // only the tree put here stands near the worker
        var cell = new Vector3Int(53, 30, 0);
        TreeManager.Instance.SpawnTree(AssetManager.Instance.trees.Single(t => t.id == "wisp"), cell, MapGen.MapBox.instance.tilemap, null);
        TreeInstance tree = TreeManager.Instance._trees[cell];
        TreeManager.Instance.DamageTree(cell, 1, tree);
        Play.Frames(5);
        // The second hit comes five frames after the first, while the tree still shakes. Thirty
        // frames later its object must be back exactly at tree.Position.
        TreeManager.Instance.DamageTree(cell, 1, tree); // shaken again while it shakes
        Play.Frames(30);
        Assert.Equal(tree.Position, tree.gameObject.transform.position);
        Actor worker = Play.Spawn("human", Play.CellCenter(50, 30));

        Play.Until(() => tree.health < 38, 600);
        Play.Until(() => !TreeManager.Instance._trees.ContainsKey(cell), 3000);
        Assert.Equal(15, ResourceDropManager.Instance.GetAllDrops().Count + worker.inventory.GetCount(Wood));

        Play.Script("key F4; press Run ShitFuckTree; key F4");
        Play.Until(() => worker.inventory.GetCount(Wood) == 15, 1000);
        Assert.Empty(ResourceDropManager.Instance.GetAllDrops());

        Play.Script("key F4; press Run NationBehavior; key F4");
        Play.Until(() => worker.province != null, 10);
        worker.needs.fatigue = 95f;
        Play.Until(() => worker.province.inventory.GetCount(Wood) == 15, 600);
        Assert.Equal(0, worker.inventory.GetCount(Wood));
    }

    [Fact]
    public void AnAttackersHitsBringItsTargetToDeathAndItFades()
    {
        Play.Scene("World");
        // This edits the loaded peanut asset rather than a single actor, so the peanut spawned
        // below starts with the aggressive behaviour.
        AssetManager.Instance.actors.Single(a => a.id == "peanut").defaultBehaviors.Add(new AggressiveWanderBehavior());
        Actor sheep = Play.Spawn("sheep", Play.CellCenter(50, 30));
        Actor attacker = Play.Spawn("peanut", Play.CellCenter(52, 30));
        attacker.currentSpeed = 4f;

        Play.Until(() => sheep.currentHealth < 10, 300);
        Assert.Equal(5, sheep.currentHealth);
        Play.Until(() => sheep.IsDead, 300);
        // The body is fetched by its object name after death, before the fade removes the object.
        SpriteRenderer body = GameObject.Find("Sheep").GetComponent<SpriteRenderer>();
        Assert.DoesNotContain(sheep, sheep.species.members);

        Play.Frames(60);
        Assert.Contains(sheep, Play.Actors);
        // Sixty frames after death the sheep is still listed and its red channel is mid-fade. By
        // 130 frames it and its object are gone, so the fade ends between those two points.
        Assert.InRange(body.color.r, 0.3f, 0.7f);
        Play.Frames(70);
        Assert.DoesNotContain(sheep, Play.Actors);
        Assert.Null(GameObject.Find("Sheep"));
    }

    [Fact]
    public void ABehaviourSwitchedOffInTheDebugMenuProposesNothing()
    {
        Play.Scene("World");
        // No closing F4 follows here, and the later press needs its label still drawn. In the
        // stub, a press that no drawn control takes is reported as 'nothing named' on the next
        // frame.
        Play.Script("key F4; press DEBUG; press Run CoreBehavior");
        Actor actor = Play.Spawn("human", Play.CellCenter(50, 30));
        actor.needs.fatigue = 95f;

        Play.Frames(30);
        Assert.False(actor.sleeping);
        Assert.NotEqual(AIIntentType.Sleep, Intent(actor).type);

        Play.Script("press Run CoreBehavior");
        Play.Until(() => actor.sleeping, 120);
    }
}
