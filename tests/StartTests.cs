/*
 * Runs Program.Main on scripted console input and checks that the menu opens with the saved stars
 * and that quit ends the run.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : Game
{
    [Fact]
    public void StartOpensTheMenuWithTheSavedStarsAndQuits()
    {
        PlayerPrefs.SetInt("Star", 7);
        Engine.Reset();
        Console.SetIn(new StringReader("screen\nquit\nscreen\n"));
        Assert.Equal(0, Program.Main());
        Assert.Contains("scene: MainMenu\npanels: StartPanel\n", Log.ToString());
        Assert.Contains("StarText: 7", Log.ToString());
        // Exactly one "scene: " dump is logged, so the screen command after quit never runs.
        Assert.Equal(2, Log.ToString().Split("scene: ").Length);
    }
}
