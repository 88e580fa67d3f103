/*
 * Runs the built program in a separate dotnet process with the given arguments. It writes the
 * script to standard input and closes it, then reads all standard output and waits up to a minute
 * for the process to exit.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

// The start as a user runs it: the example program with its arguments and an input script on standard input.
public class StartTests
{
    private static string Run(string arguments, string script)
    {
        string dll = typeof(Program).Assembly.Location;
        var info = new ProcessStartInfo("dotnet", $"\"{dll}\" {arguments}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Path.GetDirectoryName(dll)
        };
        // The child shares the tests' runtime folder.
        info.Environment["XDG_RUNTIME_DIR"] = Play.RuntimeDir;
        using Process process = Process.Start(info);
        process.StandardInput.Write(script);
        // Input is closed before output is read, so the program reaches the end of its script.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(60000));
        return output;
    }

    [Fact]
    public void WithLauncherTheMenuSceneLoads()
    {
        string output = Run("-launcher", "wait 3\nscreen\n");

        Assert.Contains("scene Menu", output);
        Assert.Contains("Hint: Press any key", output);
    }

    [Fact]
    public void WithoutLauncherTheGameSaysSoAndQuits()
    {
        string output = Run("", "wait 3\nscreen\n");

        Assert.Contains("Missing -launcher argument. Exiting game...", output);
        // No '--- screen' block appears, so the script's screen command never ran.
        Assert.DoesNotContain("--- screen", output);
    }

    [Fact]
    public void ModdedAddsTheModLoader()
    {
        string output = Run("-launcher -modded", "wait 3\n");

        Assert.Contains("[ModLoader] started", output);
    }
}
