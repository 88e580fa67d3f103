/*
 * Exercises the World scene's UI through scripts and direct calls: the tab bar and its sliding
 * content panel, the spawn godpower button and map clicks, the actor and species windows, tooltips
 * and hover colours, and the exit window. StandingHuman gives several tests a human at cell (50,
 * 30) with time stopped, so clicks and hovers find it where it was spawned. ColourOf reads a
 * sprite's tint from its MaterialPropertyBlock.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    [Fact]
    public void TabButtonsOpenAndCloseTheirPanelsAndHoldTheirButtons()
    {
        Play.Scene("World");
        Tabs tabs = Object.FindObjectOfType<Tabs>();
        Transform content = tabs.tabContentPanel;

        // Every tab asset has a button named after its id plus 'Button'; the human spawn button
        // sits three levels below spawningContainer.
        Assert.All(AssetManager.Instance.tabs, tab => Assert.NotNull(GameObject.Find(tab.id + "Button")));
        Assert.Equal("spawningContainer", GameObject.Find("humanspawn").transform.parent.parent.parent.name);

        // Pressing the main tab selects index 0, shows mainContainer in place of spawningContainer
        // and slides the content to x = -500; pressing it again slides it back to 0.
        Play.Script("press mainButton; wait 60");
        Assert.Equal(0, tabs.GetCurrentTabIndex());
        Assert.NotNull(GameObject.Find("mainContainer"));
        Assert.Null(GameObject.Find("spawningContainer"));
        Assert.Equal(-500f, content.localPosition.x, 0);

        Play.Script("press mainButton; wait 60");
        Assert.Equal(0f, content.localPosition.x, 0);

        // Tab indices wrap: back from 0 gives 5, and forward from 5 gives 0 again.
        tabs.PreviousTab();
        Assert.Equal(5, tabs.GetCurrentTabIndex());
        tabs.NextTab();
        Assert.Equal(0, tabs.GetCurrentTabIndex());
    }

    [Fact]
    public void ASpawnButtonSelectsItsGodpowerAndAClickOnTheMapSpawnsThere()
    {
        Play.Scene("World");
        Transform button = GameObject.Find("humanspawn").transform;
        Vector3 cell = Play.ScreenPointOf(Play.CellCenter(45, 25));

        // Selecting humanspawn activates godpower_human and tilts its button by 10 degrees;
        // pressing it again later clears the godpower and turns the button back to 0.
        Play.Script("press spawningButton; press humanspawn; wait 60");
        Assert.True(GodpowersManager.Instance.IsActive("godpower_human"));
        Assert.Equal(10f, button.rotation.eulerAngles.z, 1);

        Play.Script($"click {cell.x} {cell.y}; wait 1");
        // A single click spawns exactly one actor, within 0.1 of the clicked cell centre.
        Assert.True(AIUtils.Distance2D(Play.CellCenter(45, 25), Play.Actors.Single().position) < 0.1f);

        Vector3 other = Play.ScreenPointOf(Play.CellCenter(55, 25));
        // Holding Shift with the mouse button down over four frames keeps spawning, so at least
        // five actors exist, counting the first.
        Play.Script($"mouse {other.x} {other.y}; hold LeftShift; hold Mouse0; wait 4; release Mouse0; release LeftShift; wait 1");
        Assert.True(Play.Actors.Count >= 5, "holding Shift repeats");

        Play.Script("press humanspawn; wait 60");
        Assert.Null(GodpowersManager.Instance._activeGodpower);
        Assert.Equal(0f, button.rotation.eulerAngles.z, 1);
    }

    private static Color ColourOf(GameObject view)
    {
        // Reads _Color from the renderer's property block, which is where the hover tint is
        // expected.
        var block = new MaterialPropertyBlock();
        view.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
        return block.GetColor(Shader.PropertyToID("_Color"));
    }

    private static Actor StandingHuman()
    {
        Play.Scene("World");
        Actor actor = Play.Spawn("human", Play.CellCenter(50, 30));
        DebugMenu.TimeActive = false; // actors stand still, so a click finds them
        Play.Frames(1);
        return actor;
    }

    [Fact]
    public void ClickingAnActorOpensItsWindowWhereItCanBeRenamed()
    {
        Actor actor = StandingHuman();
        actor.AddItem(AssetManager.Instance.items.Single(i => i.id == "wood"), 3);

        // Clicking the actor's view, named Human, opens its window and sets the game state to
        // Inactive; closing the window restores Active.
        string screen = Play.Script("click Human; wait 1; screen");

        Assert.Equal(GameState.Inactive, Globals.Instance.gameState);
        Assert.Contains("ActorAssetName: Human", screen);
        Assert.Contains("ActorAge: 18", screen);
        Assert.Contains($"ActorActivity: {AIActivity.Get(actor)}", screen);
        Assert.Contains($"ActorEmotion: {actor.emotion.CurrentEmotion}", screen);
        Assert.Contains("ActorHP: 50/50", screen);
        Assert.Contains("ActorKids: 0", screen);
        Assert.Contains($"ActorName: [{actor.actorName}]", screen);
        // The three wood added before the click show as a slot whose image uses the wood item's
        // icon.
        Assert.Contains("Count: 3", screen);
        Assert.Same(AssetManager.Instance.items.Single(i => i.id == "wood").icon, GameObject.Find("Wood").GetComponent<Image>().sprite);

        // Setting the name field writes straight through to actor.actorName.
        Play.Script("set ActorName Bob the Builder");
        Assert.Equal("Bob the Builder", actor.actorName);

        Play.Script("press actor/Panel/Close; wait 60");
        Assert.Null(GameObject.Find("ActorAssetName"));
        Assert.Equal(GameState.Active, Globals.Instance.gameState);
    }

    [Fact]
    public void TheSpeciesWindowShowsItsSpeciesAndTogglesTraits()
    {
        Actor actor = StandingHuman();
        Species species = actor.species;

        string screen = Play.Script("click Human; wait 1; press SpeciesButton; wait 1; screen");

        // A fresh species shows Day 1 of Gecko, Year 1 as its creation date, one member and two
        // traits; Body holds 10 trait buttons and DNA holds 5.
        Assert.Contains("SpeciesCreated: Day 1 of Gecko, Year 1", screen);
        Assert.Contains("SpeciesMembers: 1", screen);
        Assert.Contains("SpeciesTraits: 2", screen);
        Assert.Equal(10, GameObject.Find("Body").transform.childCount);
        Assert.Equal(5, GameObject.Find("DNA").transform.childCount);
        Assert.Equal(Color.green, GameObject.Find("Body").transform.GetChild(9).GetComponent<Image>().color);

        // The tenth Body button starts green; the first press gives the species egg instead of
        // sex, keeps two traits and turns the button white; the second press removes egg and
        // leaves one trait.
        Play.Script("press Body/TraitButton(Clone)#9");
        Assert.True(species.HasTrait("egg"));
        Assert.False(species.HasTrait("sex"));
        Assert.Equal(Color.white, GameObject.Find("Body").transform.GetChild(9).GetComponent<Image>().color);
        Assert.Contains("SpeciesTraits: 2", Play.Screen());

        Play.Script("press Body/TraitButton(Clone)#9");
        Assert.False(species.HasTrait("egg"));
        Assert.Contains("SpeciesTraits: 1", Play.Screen());

        // Renaming writes to the species asset's displayName.
        Play.Script("set SpeciesName Humies");
        Assert.Equal("Humies", species.asset.displayName);
    }

    [Fact]
    public void HoveringShowsATooltipAndLeavingHidesIt()
    {
        Actor actor = StandingHuman();
        Vector3 onActor = Play.ScreenPointOf(actor.position);

        // Hovering a UI button shows its title and description, and unhovering removes the
        // tooltip.
        string screen = Play.Script("hover spawningButton; screen");
        Assert.Contains("TooltipTitle: Mobs", screen);
        Assert.Contains("TooltipDescription: Spawn a bunch of goofy little things", screen);

        Assert.DoesNotContain("TooltipTitle", Play.Script("unhover spawningButton; screen"));

        screen = Play.Script("hover humanspawn; screen");
        Assert.Contains("TooltipTitle: Spawn Human", screen);
        Play.Script("unhover humanspawn");

        // Over the actor on the map, the tooltip shows the actor's name and HP; moving to screen
        // point (10, 10) hides it.
        screen = Play.Script($"mouse {onActor.x} {onActor.y}; screen");
        Assert.Contains($"TooltipTitle: {actor.actorName}", screen);
        Assert.Contains("HP: 50/50", screen);
        Assert.DoesNotContain("TooltipTitle", Play.Script("mouse 10 10; screen"));

        DebugMenu.TimeActive = true; // the views are updated each frame while time runs
        Play.Script($"mouse {onActor.x} {onActor.y}; wait 2");
        // Hovering tints the actor's view yellow and leaving restores white; time is stopped again
        // afterwards so the later click still finds the actor.
        Assert.Equal(Color.yellow, ColourOf(GameObject.Find("Human")));
        Play.Script("mouse 10 10; wait 2");
        Assert.Equal(Color.white, ColourOf(GameObject.Find("Human")));
        DebugMenu.TimeActive = false;

        actor.AddItem(AssetManager.Instance.items.Single(i => i.id == "wood"), 2);
        // The click opens the actor window, and the tooltip of its Wood slot lists description,
        // type, amount and burn_time, one per line.
        screen = Play.Script($"mouse {onActor.x} {onActor.y}; click; wait 1; hover Wood; screen");
        Assert.Contains("TooltipTitle: Wood", screen);
        Assert.Contains("Description: Who and what doesn't need Wood?\nType: Resource\nAmount: 2\nburn_time: 5", screen);
    }

    [Fact]
    public void EscapeShowsTheExitWindowAndAnOpenWindowPausesTheGame()
    {
        Play.Scene("World");
        Actor actor = Play.Spawn("human", Play.CellCenter(50, 30));

        Play.Script("key Escape; wait 1");
        // The open exit window pauses the game, so StandsStill passes; once it is closed, 400
        // frames move the actor and advance the date to the 2nd of Gecko.
        Vector3 standing = Play.StandsStill(actor);
        Assert.True(Windows.Instance.IsOpen("exit"));

        Play.Script("press exit/Panel/Close; wait 400");
        Assert.NotEqual(standing, actor.position);
        Assert.Contains("Date: 2nd of Gecko", Play.Screen());

        // Quit in the exit window sets Engine.Quitting, just as the menu's Quit does.
        Play.Script("key Escape; wait 1; press Quit");
        Assert.True(Engine.Quitting);
    }
}
