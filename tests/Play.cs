using System;
using System.Linq;
using UnityEngine;
using Xunit;

[CollectionDefinition("Engine")]
public class EngineCollection { }

/// <summary>
/// Plays scenes through the host's builders and commands; a test fails on any error or exception
/// that the engine logged. Each test class joins the one collection, as the engine is static.
/// </summary>
public abstract class Play : IDisposable
{
    protected Play() { Engine.Output = null; }

    public void Dispose()
    {
        Assert.True(Engine.Errors == 0, string.Join("\n", Engine.Log.Where(l => l.StartsWith("e"))));
    }

    protected static void Start(string scene, params (string key, int value)[] prefs)
    {
        Engine.Reset();
        foreach (var (key, value) in prefs) { PlayerPrefs.SetInt(key, value); }
        Scenes.Start(scene);
        Engine.Step();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) { Commands.Run(command); }
    }

    protected static void Saw(string line)
    {
        Assert.True(Engine.Log.Contains(line), "not in the log: " + line + "\n" + string.Join("\n", Engine.Log));
    }
    protected static void NotSaw(string line) { Assert.DoesNotContain(line, Engine.Log); }
    /// <summary>
    /// A stage ended on its clear or game-over panel: shown, its picture set, its rectangle ad shown.
    /// </summary>
    protected static void Ended(string panel, string sprite)
    {
        Assert.True(Shown(panel));
        Saw("sprite " + (panel == "clearPanel" ? "clearImage" : "outImage") + " = " + sprite);
        Saw("ad banner 300x250 rectangle_" + (panel == "clearPanel" ? "CL" : "GO") + "_And shown");
    }
    protected static bool Shown(string name) { return Commands.Named(name).activeInHierarchy; }
    protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
}
