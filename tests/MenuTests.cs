/*
 * Checks the Menu scene: the press-any-key intro, the Play and Quit buttons, and the verse maker
 * that takes a four-digit seed and a name. The verse maker writes verse.json under
 * Verses.VersesRootPath. PastIntro takes each test past the intro before it presses buttons. Text
 * the game prints is captured through Play.Script, or through CaptureLoad for a direct call.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Waits 40 frames after Space, longer than the 35 after which the first test already finds the
    /// main panel in place.
    /// </summary>
    private static void PastIntro()
    {
        Play.Scene("Menu");
        Play.Script("key Space; wait 40");
    }

    [Fact]
    public void AnyKeyFadesToWhiteSwapsTheObjectsAndShowsTheVortex()
    {
        Play.Scene("Menu");
        RawImage background = Object.FindObjectOfType<RawImage>();
        Assert.Contains("Hint: Press any key", Play.Screen());
        Assert.Equal(Color.black, background.color);

        // After 35 frames the background has faded fully to white, and the press-any-key object
        // has been replaced by the main panel.
        Play.Script("key Space; wait 35");
        Assert.Equal(Color.white, background.color);
        Assert.Null(GameObject.Find("PressAnyKey"));
        Assert.NotNull(GameObject.Find("MainPanel"));

        Play.Frames(150);
        // The background texture is read back 150 frames later; a flat fill would give just one
        // distinct pixel colour.
        Color[] vortex = ((Texture2D)background.texture).GetPixels();
        Assert.True(vortex.Distinct().Count() > 100, "the vortex is drawn in many colours");
    }

    [Fact]
    public void PlayLoadsTheWorldAndQuitQuits()
    {
        PastIntro();
        string screen = Play.Script("press Play; wait 3; screen");
        Assert.Contains("scene World", screen);
        Assert.Contains("Date: 1st of Gecko", screen);

        // The intro is replayed because pressing Play left the Menu scene for World.
        PastIntro();
        Play.Script("press Quit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void FourDigitsAndANameMakeAVerse()
    {
        PastIntro();
        string name = "verse" + System.Guid.NewGuid().ToString("N");

        // the name's digits and backspaces go into the focused name field, not into the seed
        string screen = Play.Script($"type 12; type 39; key Backspace; click VerseName; type {name}2b; key Backspace; key Backspace; click Digit4; type 4; screen; press MakeVerse");

        // Traced: 1, 2 and 3 fill three digits and the 9 is erased by Backspace; in the name
        // field, the name plus '2b' loses both extra characters to the two backspaces; clicking
        // Digit4 and typing 4 completes the seed 1, 2, 3, 4.
        Assert.Contains("ReadyText: Seed ready", screen);
        // The seed is checked both in the raw JSON and through LoadVerse, so the file format and
        // the loader must agree.
        string json = File.ReadAllText(Path.Combine(Verses.VersesRootPath, name, "verse.json"));
        Assert.Equal(new[] { 1, 2, 3, 4 }, JsonUtility.FromJson<VerseData>(json).seed);
        Assert.Equal(new[] { 1, 2, 3, 4 }, Verses.LoadVerse(name).seed);
    }

    [Fact]
    public void AnIncompleteSeedAnEmptyNameOrAnExistingVerseIsRefused()
    {
        PastIntro();
        string name = "verse" + System.Guid.NewGuid().ToString("N");

        // With three digits the seed is incomplete: the refusal is printed, no ReadyText appears
        // and no verse directory is created.
        string output = Play.Script($"type 123; set VerseName {name}; press MakeVerse");
        Assert.Contains("Seed is incomplete.", output);
        Assert.DoesNotContain("ReadyText", Play.Screen());
        Assert.False(Directory.Exists(Path.Combine(Verses.VersesRootPath, name)));

        // The fourth digit completes the seed, so only the blank name causes this refusal.
        output = Play.Script("type 4; set VerseName  ; press MakeVerse");
        Assert.Contains("Verse name is empty.", output);

        // Pressing MakeVerse twice with the same name creates the verse once and refuses the
        // second press.
        output = Play.Script($"set VerseName {name}; press MakeVerse; press MakeVerse");
        Assert.Contains($"Created Verse '{name}' with seed [1, 2, 3, 4]", output);
        Assert.Contains($"Verse '{name}' already exists!", output);
        Assert.Contains("Verse 'missing' not found!", CaptureLoad("missing"));
    }

    /// <summary>
    /// Captures what LoadVerse prints for an unknown name, and restores Console.Out as the output
    /// even when the assertion fails.
    /// </summary>
    private static string CaptureLoad(string name)
    {
        var output = new StringWriter();
        Engine.Output = output;
        try { Assert.Null(Verses.LoadVerse(name)); }
        finally { Engine.Output = System.Console.Out; }
        return output.ToString();
    }
}
