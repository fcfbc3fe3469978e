// The player: stands in for the Unity player on a device. It builds the scenes, runs frames and feeds in the input
// commands of a script (a file, or standard input), printing what the game logs and what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    const string Usage = "usage: dotnet run --project player -- [--platform NAME] [--prefs FILE] [--scene NAME] [--launch-args TEXT] [--www URL] [script]";

    public static int Main(string[] args)
    {
        string script = null, scene = "__MainMenu";
        for (int i = 0; i < args.Length; i++)
        {
            string a = args[i];
            if (a == "--platform" && i + 1 < args.Length) EngineHost.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true);
            else if (a == "--prefs" && i + 1 < args.Length) PlayerPrefs.FilePath = args[++i];
            else if (a == "--scene" && i + 1 < args.Length) scene = args[++i];
            else if (a == "--launch-args" && i + 1 < args.Length) EngineHost.LaunchArguments = args[++i];
            else if (a == "--www" && i + 1 < args.Length) EngineHost.WwwLoopback = args[++i];
            else if (a.StartsWith("--")) { Console.Error.WriteLine(Usage); return 2; }
            else script = a;
        }
        Scenes.RegisterAll();
        if (!EngineHost.SceneNames.Contains(scene)) { Console.Error.WriteLine("no scene " + scene + "; scenes: " + string.Join(", ", EngineHost.SceneNames)); return 2; }
        EngineHost.LoadScene(scene);
        TextReader input = script == null ? Console.In : new StreamReader(script);
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { if (!Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))) break; }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            }
        }
        PlayerPrefs.Save(); // the run ends: Unity writes PlayerPrefs when the application quits
        return 0;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // Runs one input command; false ends the run.
    public static bool Run(string[] c)
    {
        switch (c[0])
        {
            case "wait": EngineHost.Run(F(c[1])); break;
            case "tap":
                Touch(c.Length >= 3 && float.TryParse(c[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? new Vector2(F(c[1]), F(c[2])) : PointOf(string.Join(" ", c.Skip(1))), null, 0f); break;
            case "hold":
                if (c.Length >= 4) Touch(new Vector2(F(c[1]), F(c[2])), null, F(c[3]));
                else Touch(PointOf(c[1]), null, F(c[2]));
                break;
            case "drag": Touch(new Vector2(F(c[1]), F(c[2])), new Vector2(F(c[3]), F(c[4])), F(c[5])); break;
            case "key":
                Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), c[1], true));
                Settle();
                break;
            case "screen": Console.WriteLine(ScreenText.Describe()); break;
            case "message": // a native plug-in's message to a GameObject by name
                GameObject target = GameObject.Find(c[1]);
                if (target == null) throw new ArgumentException("no active object named " + c[1]);
                if (c.Length > 3) target.SendMessage(c[2], string.Join(" ", c.Skip(3)));
                else target.SendMessage(c[2]);
                break;
            case "pause": EngineHost.ApplicationPause(true); break;
            case "resume": EngineHost.ApplicationPause(false); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + c[0]); break;
        }
        return !EngineHost.QuitRequested;
    }

    static void Touch(Vector2 from, Vector2? to, float seconds)
    {
        Input.SimulateTouch(from, to ?? from, seconds);
        Settle();
    }

    // Runs frames until the input fed in has been taken.
    static void Settle()
    {
        for (int i = 0; Input.Busy && i < 100000 && !EngineHost.QuitRequested; i++) EngineHost.Step();
    }

    // The screen point of a named object, seen by the camera that draws its layer.
    public static Vector2 PointOf(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object named " + name);
        Camera cam = ScreenText.CameraFor(go);
        if (cam == null) throw new ArgumentException("no camera sees " + name);
        Collider col = go.GetComponent<Collider>();
        Vector3 p = cam.WorldToScreenPoint(col != null ? col.bounds.center : go.transform.position);
        return new Vector2(p.x, p.y);
    }
}
