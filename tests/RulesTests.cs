/*
 * Mixes plain unit checks on AIBlackboard, EmotionState, Needs and Inventory, built directly with
 * new, with checks that need a running World scene: clamping, fatigue growth over frames, and
 * species traits.
 */
using System.Linq;
using Xunit;

// The rules the jobs rest on: blackboard types, needs and emotions, trait opposites, inventory counts.
public class RulesTests
{
    [Fact]
    public void TheBlackboardAnswersOnlyForTheTypeItHolds()
    {
        var blackboard = new AIBlackboard();
        blackboard.Set("sleepDaysRemaining", 2);
        blackboard.Set("parent", null);

        // TryGet succeeds only when the stored value has the requested type; an int asked for as
        // float, a missing key and a null stored under 'parent' all return false.
        Assert.True(blackboard.TryGet("sleepDaysRemaining", out int days));
        Assert.Equal(2, days);
        Assert.False(blackboard.TryGet("sleepDaysRemaining", out float _));
        Assert.False(blackboard.TryGet("missing", out int _));
        Assert.False(blackboard.TryGet("parent", out Actor _));
    }

    [Fact]
    public void NeedsAreClampedAndTheStrongestGiveTheEmotion()
    {
        Play.Scene("World");
        Actor actor = Play.Spawn("human", Play.CellCenter(50, 30));
        // Out-of-range needs are written directly; one frame later fatigue is back at 100 and fear
        // at 0, and full fatigue yields Utter Collapse.
        actor.needs.fatigue = 150f;
        actor.needs.fear = -20f;
        Play.Frames(1);
        Assert.Equal(100f, actor.needs.fatigue, 1);
        Assert.Equal(0f, actor.needs.fear);
        Assert.Equal("Utter Collapse", actor.emotion.CurrentEmotion);

        Actor peanut = Play.Spawn("peanut", Play.CellCenter(40, 30));
        float fatigue = peanut.needs.fatigue;
        Play.Frames(180);
        // A rise of 0.3 over 180 frames at 0.1 per second means these frames count as three
        // seconds of game time.
        Assert.Equal(fatigue + 0.3f, peanut.needs.fatigue, 2); // 0.1 a second of game time, whatever the think interval

        var emotion = new EmotionState();
        emotion.UpdateEmotion(new Needs());
        Assert.Equal("Calm", emotion.CurrentEmotion);
        // Stress 80 loses to fatigue 70, and hunger 50 beats boredom 20, so the emotion follows
        // the need ranked strongest, not simply the highest number.
        emotion.UpdateEmotion(new Needs { stress = 80f, fatigue = 70f });
        Assert.Equal("Grinding Fatigue", emotion.CurrentEmotion);
        emotion.UpdateEmotion(new Needs { hunger = 50f, boredom = 20f });
        Assert.Equal("Gnawing Voracity", emotion.CurrentEmotion);
        emotion.UpdateEmotion(new Needs { lust = 90f });
        Assert.Equal("Overwhelming Crave", emotion.CurrentEmotion);
    }

    [Fact]
    public void AnAddedTraitDropsItsOppositesAndASpeciesKeepsItsMembers()
    {
        Play.Scene("World");
        Actor actor = Play.Spawn("human", Play.CellCenter(50, 30));
        Species species = actor.species;
        var traits = AssetManager.Instance.speciestraits;

        // Adding adult_immediate removes adult_age_18 from both the species and its asset's list,
        // and the existing actor counts as adult at once.
        species.AddTrait(traits.Single(t => t.id == "adult_immediate"));
        Assert.False(species.HasTrait("adult_age_18"));
        Assert.DoesNotContain("adult_age_18", species.asset.traitIds);
        Assert.True(actor.IsAdult);

        // Adding egg drops sex, after which the asset lists only the two added traits.
        species.AddTrait(traits.Single(t => t.id == "egg"));
        Assert.False(species.HasTrait("sex"));
        Assert.Equal(new[] { "adult_immediate", "egg" }, species.asset.traitIds.OrderBy(t => t));

        // an asset listing two opposites keeps the first of them
        species.asset.traitIds.AddRange(new[] { "hivemind", "freethinker" });
        // RebuildTraits also removes freethinker from the asset's list, not only from the active
        // traits.
        species.RebuildTraits();
        Assert.True(species.HasTrait("hivemind"));
        Assert.Equal(new[] { "adult_immediate", "egg", "hivemind" }, species.asset.traitIds.OrderBy(t => t));

        // GetOrCreate returns the actor's own species object, and null for an unknown id instead
        // of creating one.
        Assert.Same(species, SpeciesManager.Instance.GetOrCreate("human_species"));
        Assert.Contains(actor, species.members);
        Assert.Null(SpeciesManager.Instance.GetOrCreate("no_such_species"));
    }

    [Fact]
    public void InventoriesCountWhatIsAddedAndRefuseToGiveMoreThanTheyHold()
    {
        var wood = new ItemAsset("wood");
        var seed = new ItemAsset("seed");
        var inventory = new Inventory();

        // Adds accumulate: 5 plus the default of one gives 6; adding 0 seeds leaves no entry, as
        // the later Empty check shows.
        inventory.Add(wood, 5);
        inventory.Add(wood);
        inventory.Add(seed, 0);
        Assert.Equal(6, inventory.GetCount(wood));
        Assert.Equal(0, inventory.GetCount(seed));

        // A failed removal of 7 leaves the count unchanged, since all 6 can still be removed;
        // emptying the item drops its entry.
        Assert.False(inventory.Remove(wood, 7));
        Assert.True(inventory.Remove(wood, 6));
        Assert.Empty(inventory.GetAllItems());
        Assert.False(inventory.Remove(seed));
    }
}
