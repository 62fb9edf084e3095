using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as play/ does, on an empty save folder, with the game's static state as at a new launch.
/// </summary>
public class Game
{
    static Dictionary<FieldInfo, object> initial;

    /// <summary>A new install; its first run is the tutorial only where tutorial is set.</summary>
    public Game(string fbUser = null, string twitterUser = null, bool tutorial = false)
    {
        initial ??= Statics().ToDictionary(f => f, f => f.GetValue(null));
        foreach (var pair in initial) pair.Key.SetValue(null, pair.Value);
        Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
        User(fbUser, twitterUser);
        UnityEngine.Random.InitState(7);
        Program.Start();
        if (!tutorial) PlayerPrefs.SetInt("Tutorial", 1);
    }

    static IEnumerable<FieldInfo> Statics() =>
        new[] { typeof(Home).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);

    public void User(string fbUser, string twitterUser = null)
    {
        Environment.SetEnvironmentVariable("FB_USER", fbUser);
        Environment.SetEnvironmentVariable("TWITTER_USER", twitterUser);
    }

    /// <summary>Restarts the program on the same save folder.</summary>
    public void Restart()
    {
        foreach (var pair in initial) pair.Key.SetValue(null, pair.Value);
        Program.Start();
    }

    public Game Do(params string[] commands)
    {
        foreach (string c in commands) Program.Run(c);
        return this;
    }

    public Game Wait(float seconds)
    {
        Program.Wait(seconds);
        return this;
    }

    public object Get(string path) => Program.Resolve(path);
    public string Text(string path) => (string)Get(path);
    public int Prefs(string key) => PlayerPrefs.GetInt(key);

    /// <summary>What the game prints while the commands run, errors included.</summary>
    public string Said(params string[] commands)
    {
        TextWriter old = Console.Out, oldError = Console.Error;
        var text = new StringWriter();
        Console.SetOut(text);
        Console.SetError(text);
        try { Do(commands); } finally { Console.SetOut(old); Console.SetError(oldError); }
        return text.ToString();
    }

    /// <summary>Starts a run from the Home screen: a mode button, then level 1 or the endless button.</summary>
    public Game Run(int mode)
    {
        Do("press Home.SelectMode " + mode).Wait(1).Do(mode < 2 ? "press ElementLevel#1.Play" : "press Home.Endless").Wait(0.1f);
        return Do("press MngUI.Ready");
    }
}
