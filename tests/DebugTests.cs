/*
 * Drives the debug menu through Play's scripts and checks both what the game prints and what state
 * changes. Each test loads a fresh World scene with Play.Scene and spawns humans at cell centres.
 * It then sends key, press, type and wait commands and matches lines in the returned screen text.
 * The tests cover the statistics, the clear buttons and console, the Time System and Far Render
 * System toggles, the per-actor overlay, and the presence activities received by the app object on
 * the discord-ipc-0 path under Play.RuntimeDir.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class DebugTests
{
    [Fact]
    public void TheDebugMenuShowsStatsClearsActorsAndTreesAndKeepsAConsole()
    {
        Play.Scene("World");
        Play.Spawn("human", Play.CellCenter(40, 30));
        Play.Spawn("human", Play.CellCenter(60, 30));
        Play.Frames(305);
        // The tree count is read after the frames have run, so the expected Total Trees line
        // matches whatever number the world holds at that point, not a fixed value.
        int trees = TreeManager.Instance._trees.Count;

        // Every screen line of the menu is prefixed with 'gui', and each label's value follows on
        // the next line, hence the embedded newlines in the expected text.
        string screen = Play.Script("key F4; screen");
        Assert.Contains("gui Total Actors\ngui 2\n", screen);
        Assert.Contains($"gui Total Trees\ngui {trees}\n", screen);
        // With these two humans, the menu is expected to report two nations.
        Assert.Contains("gui Active Nations\ngui 2\n", screen);
        Assert.Contains("gui [x] Time System", screen);

        // The removals are checked on the live lists right after the script, while the screen
        // still shows behaviour toggles such as Run ReproduceBehavior ticked.
        screen = Play.Script("press DEBUG; press CLEAR ACTORS; press CLEAR TREES; wait 1; screen");
        Assert.Empty(Play.Actors);
        Assert.Empty(TreeManager.Instance._trees);
        Assert.Contains("gui [x] Run ReproduceBehavior", screen);

        screen = Play.Script("press CONSOLE; type hello; press SEND; screen");
        Assert.Contains("gui [Log] Initialized", screen);
        Assert.Contains("gui [Log] > hello", screen);
        for (int i = 0; i < 500; i++) Debug.Log($"line {i}");
        screen = Play.Script("wait 1; screen");
        Assert.DoesNotContain("gui [Log] Initialized", screen);
        Assert.Contains("gui [Log] line 499", screen);

        // A second F4 closes the menu, leaving no gui line on screen at all.
        Assert.DoesNotContain("gui", Play.Script("key F4; screen"));
    }

    [Fact]
    public void TheTimeAndFarRenderTogglesStopTheirSystems()
    {
        Play.Scene("World");
        Actor actor = Play.Spawn("human", Play.CellCenter(50, 30));

        Play.Script("key F4; press Time System");
        // With Time System unticked, StandsStill must see both the actor and the date stay
        // unchanged.
        Vector3 standing = Play.StandsStill(actor);

        // With Far Render off, scrolling out leaves the mode at ShortMode; once both toggles are
        // back on, the same zoom ends in FarMode and the actor moves again.
        Play.Script("press Far Render System; scroll -5; wait 30");
        Assert.Equal(GameRenderMode.ShortMode, RenderModeSystem.Instance.CurrentMode);

        Play.Script("press Time System; press Far Render System; wait 400");
        Assert.NotEqual(standing, actor.position);
        Assert.Equal(GameRenderMode.FarMode, RenderModeSystem.Instance.CurrentMode);
    }

    [Fact]
    public void TheOverlayShowsEachActorsActivityIntentAndNeedsWhenToggledOn()
    {
        Play.Scene("World");
        Actor actor = Play.Spawn("human", Play.CellCenter(50, 30));
        Play.Frames(5);
        // The overlay starts hidden because Play.Scene resets ShowActorOverlay to false.
        Assert.DoesNotContain("NEEDS", Play.Screen());

        // The first F4 opens the menu to tick the overlay and the second closes it, so the gui
        // lines checked come from the overlay rather than the menu.
        string screen = Play.Script("key F4; press Actor Debug Overlay; key F4; wait 1; screen");

        Assert.Contains("gui == Human ==", screen);
        // Activity and fatigue are read from the actor at assert time, so the test follows
        // whatever the AI chose; fatigue uses one decimal to match the overlay's formatting.
        Assert.Contains($"gui ACT: {AIActivity.Get(actor)}", screen);
        Assert.Contains("gui AI: Wander", screen);
        Assert.Contains("gui HP: 50/50", screen);
        Assert.Contains("gui SPD: 2.0", screen);
        Assert.Contains("gui == NEEDS ==", screen);
        Assert.Contains($"gui Fatigue: {actor.needs.fatigue:F1}", screen);
    }

    [Fact]
    public void DiscordPresenceTellsThePlanetTheGodpowerAndTheCounts()
    {
        // The app is created before the scene loads, on the path that Play's XDG_RUNTIME_DIR
        // points to, and is disposed when the test ends.
        using var app = new DiscordAppStandIn(Path.Combine(Play.RuntimeDir, "discord-ipc-0"));
        Play.Scene("World");
        Vector3 cell = Play.ScreenPointOf(Play.CellCenter(50, 30));

        // two humans on one tile: the second finds it claimed; then time stops so that nobody walks off to found another
        Play.Script($"press humanspawn; mouse {cell.x} {cell.y}; hold LeftShift; hold Mouse0; wait 1; release Mouse0; release LeftShift; wait 1");
        Play.Script("key F4; press Time System; key F4");

        // Each activity is a pair of details and state text; the expected state counts one nation
        // and one province for the two humans.
        var wanted = ("On Greenrock planet • Using Summon Human", "2 Actors | 1 Nations | 1 Provinces");
        DateTime until = DateTime.UtcNow.AddSeconds(20);
        // Polls in rounds of 60 frames plus a short sleep, stopping as soon as the pair arrives or
        // after 20 seconds of wall time.
        while (!app.Activities.Contains(wanted) && DateTime.UtcNow < until)
        {
            Play.Frames(60);
            Thread.Sleep(50);
        }

        Assert.Contains(wanted, app.Activities);
        // The first activity received must already carry the planet line in its details.
        Assert.Equal("On Greenrock planet", app.Activities.First().details);
    }
}
