/*
 * Tests the coin balance held in three places: the Autosaved cloud slot, PlayerPrefs and, on
 * iPhone, the keychain. A valid slot record is credited at start, and a purchase made while
 * sign-in fails is buffered and written after a later read. Keychain and local values are merged
 * both ways, with the larger balance kept.
 */
using System;
using System.IO;
using System.Linq;
using FSG.iOSKeychain;
using UnityEngine;
using Xunit;

public class CloudSaveTests : Game
{
    string Slot { get { return Path.Combine(Root, "cloud", "savedgames", "Autosaved"); } }

    [Theory]
    [InlineData(0, 'A', 40)]
    [InlineData(1, 'A', 0)]
    [InlineData(0, 'B', 0)]
    public void StartCreditsTheCloudTotalOfAValidRecord(int extraBytes, char marker, int stars)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Slot));
        // The record is byte 1, then the marker byte, then the total as a 4-byte float. The valid
        // case credits 40, while one trailing byte or marker 'B' credits nothing.
        File.WriteAllBytes(Slot, new byte[] { 1, (byte)marker }.Concat(BitConverter.GetBytes(40f)).Concat(new byte[extraBytes]).ToArray());
        Start();
        Assert.Equal(stars.ToString(), Text("StarText"));
        Assert.Equal(stars, PlayerPrefs.GetFloat("local_savedCoins"));
    }

    [Fact]
    public void UnwrittenPurchaseIsWrittenAfterTheNextRead()
    {
        Start(signInFails: true);
        Unity_SavedGame.Instance.Buy_CoinsPlayerPref(30);
        Assert.False(File.Exists(Slot));
        // With sign-in failing, the 30 coins wait under bufLocal_savedCoins and the slot stays
        // unwritten.
        Assert.Equal(30f, PlayerPrefs.GetFloat("bufLocal_savedCoins"));
        Start();
        // The total sits at byte offset 2, after the two leading bytes.
        Assert.Equal(30f, BitConverter.ToSingle(File.ReadAllBytes(Slot), 2));
        Assert.Equal(0f, PlayerPrefs.GetFloat("bufLocal_savedCoins"));
        // Each write adds the time played since the last one to the slot's played time.
        Do("wait 2");
        Unity_SavedGame.Instance.Buy_CoinsPlayerPref(10);
        Start();
        Do("wait 1");
        Unity_SavedGame.Instance.Buy_CoinsPlayerPref(10);
        var played = TimeSpan.Zero;
        GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution("Autosaved", GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
            GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => played = game.TotalTimePlayed);
        // Two seconds and then one second between writes give a played time of about 3 seconds.
        Assert.InRange(played.TotalSeconds, 3, 3.5);
    }

    [Fact]
    public void KeychainMergeSetsFlagsOnBothSidesAndTakesTheLargerBalance()
    {
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "IPhonePlayer");
        Keychain.SetValue("Level3", "1");
        Keychain.SetValue("countCoins", "40");
        PlayerPrefs.SetInt("protective_skill_Level_2_4", 1);
        PlayerPrefs.SetFloat("local_savedCoins", 25);
        Start();
        Assert.Equal(1, PlayerPrefs.GetInt("Level3"));
        Assert.Equal("1", Keychain.GetValue("protective_skill_Level_2_4"));
        Assert.Equal("", Keychain.GetValue("Level4"));
        Assert.Equal(40f, PlayerPrefs.GetFloat("local_savedCoins"));
        // Keychain 40 beats local 25, so the local balance becomes 40 and StarText shows the
        // difference of 15.
        Assert.Equal("15", Text("StarText"));
    }

    [Theory]
    [InlineData("", 25)]
    [InlineData("0", 25)]
    [InlineData("40", 50)]
    public void LocalBalanceAboveTheKeychainIsWrittenBack(string keychainCoins, int localCoins)
    {
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "IPhonePlayer");
        Keychain.SetValue("countCoins", keychainCoins);
        PlayerPrefs.SetFloat("local_savedCoins", localCoins);
        Start();
        // A keychain value of "" or "0" loses to 25, and 40 loses to 50, so the local figure is
        // written back and nothing is credited.
        Assert.Equal(localCoins.ToString(), Keychain.GetValue("countCoins"));
        Assert.Equal("0", Text("StarText"));
    }
}
