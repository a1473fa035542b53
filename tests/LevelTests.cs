/*
 * Plays levels through menu commands and checks the running game: the seeded item schedule and
 * conveyor speed-up, the first-play tutorial, and kicking with its force and sound. It also covers
 * the clock's slow motion, hearts, game over with a paid continue, pause, and the level-four
 * stump, logs and splinters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Game
{
    [Fact]
    public void ItemsFollowTheScriptedScheduleAndTheConveyorSpeedsUp()
    {
        // Seeding the stub's random source makes the spawn order repeatable, and the patterns
        // below rely on that.
        Random.InitState(1);
        Play(1);
        Do("wait 5.1");
        // After 5.1 seconds tempSpeed stands at 1.1, and after 20.1 seconds conveyorSpeed stands
        // at 1.2.
        Assert.Equal(1.1f, GameManager.Instance.tempSpeed, 3);
        Do("wait 15");
        Assert.Equal(1.2f, GameManager.Instance.conveyorSpeed, 3);
        var seen = new System.Collections.Generic.List<GameObject>();
        System.Func<int, string> until = count =>
        {
            // Steps one frame at a time, appends clones in the order they are first seen, and
            // returns the initial of each one's tag.
            for (; seen.Count < count; seen.AddRange(Items().Except(seen))) Engine.Step();
            return string.Concat(seen.Select(i => i.tag[0]));
        };
        // R: the level's rock, D: dynamite.
        Assert.Matches("^RRRR[RD]S[RD]{13}S[RD]{8}C[RD]{11}$", until(40));
        // The clock left in the scene turns only clock picks into rocks, so the 55th item is the heart.
        Assert.Matches("^.{40}[RD]{14}H[RD]{3}$", until(58));
        // Past 60 the counter wraps, so the 63rd item is the 6th's star again, heart or no heart.
        Assert.Matches("^.{58}[RD]{4}S$", until(63));
        // Nothing removes a dynamite here, so a second one is never spawned.
        Assert.DoesNotMatch("D.*D", until(63));
    }

    [Fact]
    public void FirstPlayRunsTheTutorialUntilTheThirdTap()
    {
        Start();
        // Index 1 picks level 2, because Play maps level n to index n − 1, and no tutorial flag is
        // set yet.
        Do("click UI ChangeGameModeButton 1", "click UI PlayButton", "wait 0.1");
        Assert.False(Shown("PauseButton") || Shown("TimeController") || Shown("SpawnController"));
        Assert.Single(Items());
        Do("wait 2");
        Assert.Equal(0f, GameManager.Instance.conveyorSpeed);
        // The first tap starts the conveyor at speed 1 and brings a second item.
        Do("click UI ToolKickButton true", "wait 1");
        Assert.Equal(2, Items().Length);
        Assert.Equal(1f, GameManager.Instance.conveyorSpeed);
        Do("click UI ToolKickButton false", "wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialLevel_2"));
        Do("click UI ToolKickButton true", "wait 1");
        // The third tap marks the tutorial done for all seven levels at once.
        Assert.All(Enumerable.Range(1, 7), level => Assert.Equal(1, PlayerPrefs.GetInt("TutorialLevel_" + level)));
        Assert.True(Shown("SpawnController") && Shown("KickButton") && Shown("PauseButton"));
        Start();
        // The second start skips the tutorial: the spawner and timer show, and no item is out yet.
        Do("click UI PlayButton", "wait 0.1");
        Assert.True(Shown("SpawnController") && Shown("TimeController"));
        Assert.Empty(Items());
    }

    [Fact]
    public void KickPulsesTheForceThatTakesAStar()
    {
        Play(1);
        WaitFor("Star");
        Do("click UI ToolKickButton true");
        // The AudioSource stub logs each sound, which is how the kick is heard.
        Assert.Contains("Sound kick", Log.ToString());
        Assert.True(SawController.isPressed);
        Do("touch Force Star", "click UI TapButton");
        Assert.Null(GameObject.FindGameObjectWithTag("Star"));
        Assert.Equal("1", Text("StarText"));
        Assert.True(ToolController.isCut);
        Do("wait 0.3");
        Assert.False(Shown("Force"));
        Play(3);
        Do("click UI ToolKickButton true");
        // Level 3 kicks with SneakerForce.
        Assert.True(Shown("SneakerForce"));
    }

    [Fact]
    public void KickedClockSlowsTheConveyorUntilTheSliderRunsOut()
    {
        Play(1);
        WaitFor("Clock");
        // A clock reaching the game-over zone stops a sound but leaves the third heart.
        Do("touch GameOverZone Clock");
        Assert.Contains("Sound stopped", Log.ToString());
        Assert.True(Shown("HeartIcon3"));
        float speed = GameManager.Instance.tempSpeed;
        Do("click UI ToolKickButton true", "touch Force Clock", "wait 1");
        // The kicked clock halves the conveyor speed.
        Assert.Equal(speed / 2, GameManager.Instance.conveyorSpeed, 3);
        Assert.True(Shown("SlowMoSlider"));
        Assert.True(Obj("SlowMoSlider").GetComponent<UnityEngine.UI.Slider>().value < 300f);
        Assert.Matches("\nhearts: 3\nconveyor speed: 0\\.\\d\\d\nslow motion: \\d+(\\.5)? of 300\nitems: Rock\\(Clone\\) x\\d+", Do("screen"));
        // After 12 more seconds the slider is gone, and 3 seconds later the speed is back near
        // tempSpeed.
        Do("wait 12");
        Assert.False(Shown("SlowMoSlider"));
        Do("wait 3");
        Assert.Equal(GameManager.Instance.tempSpeed, GameManager.Instance.conveyorSpeed, 2);
    }

    [Fact]
    public void MissedItemsCostHeartsUntilGameOverBanksTheRunOnce()
    {
        PlayerPrefs.SetInt("Star", 100);
        Play(1);
        Do("wait 1.1");
        // 25 stars earned in the run, added to the 100 saved, give the 125 banked at game over.
        StarController.Instance.AddStar(25);
        // Two misses hide hearts 3 and 2; two more open the game-over panel.
        Do("touch GameOverZone Rock", "touch GameOverZone Rock");
        Assert.False(Shown("HeartIcon3") || Shown("HeartIcon2") || Shown("GameOverPanel"));
        Do("touch GameOverZone Rock", "touch GameOverZone Rock");
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal(125, PlayerPrefs.GetInt("Star"));
        Assert.Equal("continue  37", Text("ContinueCostText"));

        Do("click UI ContinueButton");
        // The continue costs the quoted 37, so 125 − 37 = 88, and it refills all three hearts and
        // clears isGameOver.
        Assert.Equal(88, PlayerPrefs.GetInt("Star"));
        Assert.True(Shown("HeartIcon1") && Shown("HeartIcon2") && Shown("HeartIcon3"));
        Assert.False(Shown("GameOverPanel") || GameManager.Instance.isGameOver);
        Do("touch GameOverZone Rock", "touch GameOverZone Rock", "touch GameOverZone Rock");
        Assert.Equal("continue  20", Text("ContinueCostText"));
        // The second game over quotes 20 and banks nothing, leaving 88.
        Assert.Equal(88, PlayerPrefs.GetInt("Star"));
    }

    [Fact]
    public void PauseStopsSpawningUntilPressedAgain()
    {
        Play(1);
        Do("wait 1.1", "click UI PauseButton");
        Assert.True(Shown("PausePanel"));
        int count = Items().Length;
        Do("wait 5");
        Assert.Equal(count, Items().Length);
        Do("click UI PauseButton", "wait 3");
        Assert.False(Shown("PausePanel"));
        Assert.True(Items().Length > count);
    }

    [Fact]
    public void StumpLogsRingsAndSplintersOfLevelFour()
    {
        Play(4);
        Do("wait 0.1");
        Assert.Equal(0.95f, Obj("Stump").GetComponent<Rigidbody>().velocity.z);
        Assert.InRange(Obj("RingHigh").transform.localScale.y, 60f, 150f);
        Assert.InRange(Obj("RingDeep").transform.position.z, -2.3f, -1.9f);
        Do("leave LogSpawner Stump");
        // The stump leaving the spawner spawns a long log at z −7.22.
        Assert.Equal(-7.22f, Obj("LongLog(Clone)").transform.position.z);
        Assert.Contains(System.FormattableString.Invariant($"\nStump velocity: 0.95\nlong logs: 1\nRingHigh height: {Obj("RingHigh").transform.localScale.y}\nRingDeep depth: {Obj("RingDeep").transform.position.z}"), Do("screen"));
        Do("click UI PauseButton");
        Assert.Equal(0f, Obj("Stump").GetComponent<Rigidbody>().velocity.z);
        Do("click UI PauseButton", "collide Ground Splinter");
        // Touching the ground unparents the splinter, and 2.1 seconds later it is gone.
        Assert.Null(Obj("Splinter").transform.parent);
        Do("wait 2.1");
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Splinter");
    }
}
