// The base of every test: the engine's state is static, as in Unity, so each test starts it afresh with its own
// PlayerPrefs file, registers the player's scenes and unloads what it loaded. Tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
        EngineHost.WwwLoopback = null;
        PlayerPrefs.FilePath = PrefsPath;
        Scenes.RegisterAll();
        // A new run: no static event keeps a subscriber from an earlier one.
        foreach (Type t in typeof(GameSettings).Assembly.GetTypes().Concat(typeof(EngineHost).Assembly.GetTypes()))
            foreach (EventInfo e in t.GetEvents(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                t.GetField(e.Name, BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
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
