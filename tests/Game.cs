using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the start program does, in fresh data and cloud folders, and fails a
/// test in which a script threw.
/// </summary>
public abstract class Game : IDisposable
{
    protected readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Log = new StringWriter(), Errors = new StringWriter();
    readonly TextWriter output = Console.Out, error = Console.Error;

    protected Game()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Root, "data"));
        Environment.SetEnvironmentVariable("GAME_CLOUD_PATH", Path.Combine(Root, "cloud"));
        Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
        Environment.SetEnvironmentVariable("CHECKVALUE_URL", null);
        Console.SetOut(Log);
        Console.SetError(Errors);
        Engine.Reset();
    }

    /// <summary>A new start of the program: what is in memory goes, the files stay.</summary>
    protected void Start(bool signInFails = false)
    {
        Engine.Reset();
        GooglePlayGames.PlayGamesPlatform.signInFails = signInFails;
        Commands.Start();
    }

    /// <summary>Starts and plays a level from the menu, its tutorial already done.</summary>
    protected void Play(int level)
    {
        PlayerPrefs.SetInt("TutorialLevel_" + level, 1);
        Start();
        Do("click UI ChangeGameModeButton " + (level - 1), "click UI PlayButton", "wait 0.02");
    }

    protected string Do(params string[] lines) { return string.Concat(lines.Select(Commands.Run)); }

    protected static GameObject Obj(string name) { return Engine.Objects.First(o => o.name == name); }

    protected static bool Shown(string name) { return Engine.Objects.Any(o => o.name == name && o.activeInHierarchy); }

    protected static string Text(string name) { return Obj(name).GetComponent<Text>().text; }

    protected static GameObject[] Items() { return Engine.Objects.Where(o => o.name.EndsWith("(Clone)")).ToArray(); }

    protected static void WaitFor(string tag)
    {
        for (int frame = 0; frame < 10000 && GameObject.FindGameObjectWithTag(tag) == null; frame++)
            Engine.Step();
    }

    public void Dispose()
    {
        Console.SetOut(output);
        Console.SetError(error);
        if (Directory.Exists(Root)) Directory.Delete(Root, true);
        Assert.Equal("", Errors.ToString());
    }
}
