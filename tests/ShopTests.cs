/*
 * Tests the star, reward-video and purchase flows. Each test starts the menu or plays a level,
 * drives the UI with Do and checks star texts, PlayerPrefs, shown buttons and the log.
 * GameOverWith sets up the shared end-of-run state. The purchase tests also read the cloud save
 * file and the keychain value that the game writes.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : Game
{
    /// <summary>
    /// Plays the level, waits 1.1 s, adds the run's stars, and then touches GameOverZone with Rock
    /// three times to reach the game-over screen.
    /// </summary>
    void GameOverWith(int level, int runStars)
    {
        Play(level);
        Do("wait 1.1");
        StarController.Instance.AddStar(runStars);
        Do("touch GameOverZone Rock", "touch GameOverZone Rock", "touch GameOverZone Rock");
    }

    [Fact]
    public void VideoAfterGameOverDoublesTheRunStarsOnce()
    {
        GameOverWith(1, 10);
        Assert.True(Shown("DoubleStarsButton"));
        // The run's 10 stars are already saved before the doubling, so the video adds another 10
        // to reach 20.
        Assert.Equal(10, PlayerPrefs.GetInt("Star"));
        Do("click UI GetX2starsButton");
        Assert.True(Shown("DoubleCoinsPanel"));
        Assert.False(Shown("DoubleStarsButton"));
        Do("wait 2.1", "click UI Close_Panel_double_coins");
        Assert.False(Shown("DoubleCoinsPanel"));
        Assert.Equal(20, PlayerPrefs.GetInt("Star"));
        Do("wait 2");
        Assert.Equal("20", Text("RunStarsText"));
        Assert.Equal("20", Text("AllStarsText"));

        // This second game over in the same test is expected to show no doubling button.
        GameOverWith(1, 9);
        Assert.False(Shown("DoubleStarsButton"));
    }

    [Fact]
    public void MenuVideoGivesTwentyStars()
    {
        Start();
        Assert.False(Shown("RewardButton1"));
        Do("wait 2.1");
        // The reward buttons appear only after the 2.1 s wait.
        Assert.True(Shown("RewardButton1") && Shown("RewardButton2UP"));
        Do("click Shop Buttton_ShowRewardVideo");
        Assert.Contains("Analytics event Ads/Click_Show_Reward_Video", Log.ToString());
        Assert.Equal("20", Text("StarText"));
        // A reward video is expected to be loaded again after one has been shown.
        Assert.True(Start_Admob.Instance.RewardVideoIsLoaded());
    }

    [Fact]
    public void CoinsNeedSignInAndTheStoreAnswersUnpaid()
    {
        Start(signInFails: true);
        Do("click Shop Buttton_Buy500coins");
        // Splitting the log into three pieces means "NO auterised" was logged exactly twice.
        Assert.Equal(2, Log.ToString().Split("NO auterised").Length - 1);
        Assert.DoesNotContain("Purchase of", Log.ToString());
        Start();
        Do("click Shop Buttton_Buy500coins", "click Shop Button_Buy_no_ADS");
        Assert.Contains("Purchase of coins_500 failed: PaymentDeclined", Log.ToString());
        Assert.Contains("Purchase of no_ads failed: PaymentDeclined", Log.ToString());
        Assert.Equal("0", Text("StarText"));
        Assert.True(Shown("NoAdsButton"));
        // With status_noads set to 1, the next Start hides the NoAdsButton.
        PlayerPrefs.SetInt("status_noads", 1);
        Start();
        Assert.False(Shown("NoAdsButton"));
    }

    [Fact]
    public void MoreGamesHidesItsButtonsAndGivesSeventyFiveStars()
    {
        Start();
        Do("click Shop Button_MoreGames");
        Assert.False(Shown("MoreGamesButton1") || Shown("MoreGamesButton2") || Shown("MoreGamesButton1UP") || Shown("MoreGamesButton2UP"));
        Assert.Equal("75", Text("StarText"));
        Assert.Contains("OpenURL market://", Log.ToString());
    }

    [Fact]
    public void ApprovedPurchasesCreditCoinsToTheCloudAndRemoveAds()
    {
        Start();
        StandInStore.approvePurchases = true;
        Do("click Shop Buttton_Buy500coins", "click Shop Button_Buy_no_ADS");
        Assert.Equal("500", Text("StarText"));
        byte[] record = File.ReadAllBytes(Path.Combine(Root, "cloud", "savedgames", "Autosaved"));
        // The test expects the 500 coins as a single-precision float starting at byte 2 of the
        // Autosaved record, with nothing left in the local buffer key.
        Assert.Equal(500f, BitConverter.ToSingle(record, 2));
        Assert.Equal(0f, PlayerPrefs.GetFloat("bufLocal_savedCoins"));
        Assert.False(Shown("NoAdsButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("status_noads"));

        // With GAME_PLATFORM set to IPhonePlayer, coins go to the keychain: the earlier 500 plus
        // 1500 gives 2000.
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "IPhonePlayer");
        Start();
        StandInStore.approvePurchases = true;
        Do("click Shop Buttton_Buy1500coins");
        Assert.Equal("2000", FSG.iOSKeychain.Keychain.GetValue("countCoins"));
        Assert.Equal("2000", Text("StarText"));
    }
}
