/*
 * Exercises the main menu through the Game test base. Each test calls Start, passes command
 * strings to Do that click, drag or wait, and then checks the active scene, PlayerPrefs, which
 * panels are shown and the shared Log text. Some tests call Start a second time to check that the
 * saved game mode and mute state are read back on the next launch. Engine supplies the quit flag
 * and the live object list used after a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void ChosenModePlaysItsLevelAndIsRestored()
    {
        Start();
        // Choosing mode 4 and pressing Play is expected to load Level_5, and to save 4 under both
        // GameMode and StartingPage.
        Do("click UI ChangeGameModeButton 4", "click UI PlayButton", "wait 0.02");
        Assert.Equal("Level_5", SceneManager.GetActiveScene().name);
        Assert.Equal(4, PlayerPrefs.GetInt("GameMode"));
        Assert.Equal(4, PlayerPrefs.GetInt("StartingPage"));
        Start();
        Assert.Equal(4, GameModesController.Instanse.currentGameMode);
        // With mode 7 chosen, Play leaves the active scene on MainMenu.
        Do("click UI ChangeGameModeButton 7", "click UI PlayButton", "wait 0.02");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SwipesOpenAndCloseTheIslandsPanelAndStores()
    {
        Start();
        Do("drag StartPanel 0 40");
        Assert.True(Shown("IslandsPanel"));
        Do("drag IslandsPanel 0 40");
        Assert.True(Shown("StorePanel0"));
        Do("drag StorePanel0 0 -40");
        Assert.False(Shown("StorePanel0"));
        // A drag that is mostly sideways (40 across, 10 up) must not open the store the way a
        // straight 40-unit vertical drag does.
        Do("drag IslandsPanel 40 10");
        Assert.False(Shown("StorePanel0"));
        Do("drag IslandsPanel 0 -40");
        Assert.False(Shown("IslandsPanel"));
        Do("click StarsStore SetActive true", "drag StarsStore 0 -40");
        Assert.False(Shown("StarsStore"));
    }

    [Fact]
    public void StoresOfModesThreeToSevenOpenOnlyWhenUnlocked()
    {
        // Only the Level5 flag is set, so mode 3's store stays shut while mode 5's store opens.
        PlayerPrefs.SetInt("Level5", 1);
        Start();
        Do("drag StartPanel 0 40");
        foreach (int mode in new[] { 3, 5 })
            Do("click UI ChangeGameModeButton " + mode, "drag IslandsPanel 0 40");
        Assert.False(Shown("StorePanel3"));
        Assert.True(Shown("StorePanel5"));
    }

    [Fact]
    public void SwipeThatBeganSidewaysOpensNothing()
    {
        Start();
        Do("drag StartPanel 0 40");
        var swipe = Obj("IslandsPanel").GetComponent<SwipeController>();
        // The drag first moves mostly sideways, so the vertical delta passed at its end must not
        // count as an upward swipe.
        swipe.OnDrag(new PointerEventData { delta = new Vector2(30, 2) });
        swipe.OnEndDrag(new PointerEventData { delta = new Vector2(0, 40) });
        Assert.False(Shown("StorePanel0"));
    }

    [Fact]
    public void MutingSoundAndMusicSurvivesARestart()
    {
        Start();
        Do("click UI SoundButton SoundButton", "click UI MusicButton MusicButton", "click UI ChangeGameModeButton 1");
        Assert.Equal("soundOff", Obj("SoundButton").GetComponent<Image>().sprite.name);
        Assert.Equal("musicOff", Obj("MusicButton").GetComponent<Image>().sprite.name);
        // Only the log text after the last "Sound stopped" entry is searched, so click sounds
        // logged before muting don't count.
        Assert.DoesNotContain("Sound buttonClick", Log.ToString().Split("Sound stopped").Last());
        Start();
        Assert.True(SoundController.Instance.soundSource.mute);
        Assert.True(SoundController.Instance.musicSource.mute);
    }

    [Fact]
    public void LeaderboardShowsAfterSigningIn()
    {
        Start(signInFails: true);
        Do("click UI Bt_ShowLeaderbord Level_2");
        Assert.DoesNotContain("leaderboard", Log.ToString());
        // The static flag is cleared between the two clicks, so the second click signs in and then
        // shows the Level_2 leaderboard.
        GooglePlayGames.PlayGamesPlatform.signInFails = false;
        Do("click UI Bt_ShowLeaderbord Level_2");
        Assert.Contains("Play Games leaderboard Level_2", Log.ToString());
    }

    [Fact]
    public void LinksOpenTheirUrls()
    {
        Start();
        Do("click UI OpenURLButton https://example.org/a b", "click UI OpenMoreGamesButton");
        // The trailing newline shows that the whole argument, including the part after the space,
        // reached OpenURL.
        Assert.Contains("OpenURL https://example.org/a b\n", Log.ToString());
        Assert.Contains("OpenURL https://moregames.example/", Log.ToString());
    }

    [Fact]
    public void ExitStopsTheSessionThenQuits()
    {
        Start();
        Do("click UI ExitButton");
        Assert.Contains("Analytics session stopped", Log.ToString());
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RestartKeepsOneOfEachKeptSingleton()
    {
        Start();
        var sound = SoundController.Instance;
        // A round trip through Level_3 and back to MainMenu must keep the same SoundController
        // instance and leave exactly one object of each kept name.
        Do("click UI RestartTestButton Level_3", "click UI RestartTestButton MainMenu", "wait 0.1");
        Assert.Same(sound, SoundController.Instance);
        foreach (var kept in new[] { "SoundController", "GameModesController", "Admob", "IAP", "SavedGame", "iCloudSaved", "CheckValue", "Analytics" })
            Assert.Single(Engine.Objects, o => o.name == kept);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
