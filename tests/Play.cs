/*
 * Gives the tests one driver for the engine. Scene resets the engine and the static game state,
 * loads a scene and steps one frame; Script, Screen, Frames and Until then feed input and advance
 * frames. Output is captured by swapping Engine.Output for the length of one script. Tests run one
 * at a time, because all of them share this static state and a single RuntimeDir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh application on one of the example's scenes and plays input scripts into it.
public static class Play
{
    /// <summary>
    /// A temporary folder created once for the whole run, shared by every test and by the child
    /// processes of StartTests.
    /// </summary>
    public static readonly string RuntimeDir = Directory.CreateTempSubdirectory("godgame").FullName;

    static Play()
    {
        // Discord presence looks for the app here: only the Discord test puts the stand-in there
        Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", RuntimeDir);
        // Keeps Application.dataPath inside the same temporary folder.
        Application.dataPath = Path.Combine(RuntimeDir, "Game_Data");
    }

    public static void Scene(string name, Action beforeStart = null)
    {
        Engine.Reset();
        // A fixed seed makes values drawn from UnityEngine.Random repeat from run to run.
        UnityEngine.Random.InitState(7);
        // The calendar's static events are nulled by reflection, so handlers subscribed in an
        // earlier test do not fire in this one.
        foreach (string e in new[] { "OnDayChanged", "OnMonthChanged", "OnYearChanged" })
            typeof(Calenda).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Calenda.SetTimeScale(1f);
        DebugMenu.ShowActorOverlay = false;
        DebugMenu.TimeActive = true;
        DebugMenu.FarRenderEnabled = true;
        ((HashSet<Type>)typeof(DebugMenu).GetField("_disabledBehaviors", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        Scenes.Register();
        Engine.LoadScene(name);
        beforeStart?.Invoke();
        // The first frame runs only after beforeStart, so a test can change state before the scene
        // updates.
        Engine.Step();
    }

    // plays the script and gives back what the game printed meanwhile
    public static string Script(string script)
    {
        var output = new StringWriter();
        Engine.Output = output;
        // Tests separate commands with '; ', and each one becomes a line; quitAtEnd false keeps
        // the engine alive for later scripts.
        try { Engine.Run(new StringReader(script.Replace("; ", "\n")), quitAtEnd: false); }
        finally { Engine.Output = Console.Out; }
        return output.ToString();
    }

    public static string Screen() => Script("screen");

    public static void Frames(int count) => Engine.Step(count);

    public static void Until(Func<bool> condition, int maxFrames)
    {
        // Stops as soon as the condition holds and then asserts it, so running out of frames
        // without it fails the test.
        for (int i = 0; i < maxFrames && !condition(); i++) Engine.Step();
        Assert.True(condition(), $"not reached within {maxFrames} frames");
    }

    public static Actor Spawn(string id, Vector3 position, Gender? gender = null)
    {
        Actor actor = ActorManager.Instance.Spawn(id, position);
        if (gender.HasValue) actor.gender = gender.Value;
        // Each Spawn call steps one frame before returning the actor.
        Engine.Step();
        return actor;
    }

    // 400 frames in which neither the actor nor the calendar moves
    public static Vector3 StandsStill(Actor actor)
    {
        Vector3 standing = actor.position;
        Frames(400);
        Assert.Equal(standing, actor.position);
        Assert.Contains("Date: 1st of Gecko", Screen());
        return standing;
    }

    public static List<Actor> Actors => ActorManager.Instance.GetAllActors().ToList();

    /// <summary>
    /// For example, CellCenter(50, 30) gives (50.5, 30.5, 0).
    /// </summary>
    public static Vector3 CellCenter(int x, int y) => new Vector3(x + 0.5f, y + 0.5f, 0f);

    public static Vector3 ScreenPointOf(Vector3 world) => Camera.main.WorldToScreenPoint(world);
}
