/*
 * xUnit makes a new instance for each test, so the data folder variable and the console
 * redirection are set before Scene.Build; everything written at start then lands in output.
 * Dispose restores the console, clears both variables and deletes the folder if it exists.
 */
using System;
using System.IO;
using UnityEngine;

// Each test starts the game afresh: its own data folder, a fresh engine and the start's scene.
public abstract class SceneTest : IDisposable
{
    protected readonly Scene scene;
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected SceneTest(string serverUrl = null)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);
        Console.SetOut(output);
        scene = Scene.Build(serverUrl);
    }

    protected string Run(string line)
    {
        // Returns only what this one line wrote.
        int start = output.ToString().Length;
        Program.Run(scene, line);
        return output.ToString().Substring(start);
    }

    public virtual void Dispose()
    {
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Environment.SetEnvironmentVariable("ADS_NO_FILL", null);
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
