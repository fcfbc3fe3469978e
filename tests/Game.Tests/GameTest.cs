// The base of every test: the engine's state is static, as in Unity, so each test starts it afresh with its own
// PlayerPrefs file, registers the player's scenes and unloads what it loaded. Tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid() + ".prefs");

    protected GameTest()
    {
        EngineHost.Output = null;
        EngineHost.Reset();
        EngineHost.Platform = RuntimePlatform.Android;
        EngineHost.LaunchArguments = "";
        EngineHost.WwwLoopback = "http://127.0.0.1:9"; // web requests stay on this machine, where nothing answers
        Galaxy.sectors.Clear(); // a new run reads the galaxy afresh
        Galaxy.CurrentPlanetData = null;
        PlayerPrefs.FilePath = PrefsPath;
        Scenes.RegisterAll();
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        if (File.Exists(PrefsPath)) File.Delete(PrefsPath);
    }

    // The log lines printed so far that contain the text.
    protected bool Logged(string text) { return EngineHost.Lines.Any(l => l.Contains(text)); }

    // Runs one of the player's input commands, as a script line would.
    protected static void Do(string command) { Program.Run(command.Split(' ')); }
}
