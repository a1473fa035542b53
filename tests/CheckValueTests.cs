/*
 * Tests the download of two button flags from the CHECKVALUE_URL address: the first start saves
 * them to CheckValue.json, a later start on the same day keeps the saved values, a failed fetch is
 * retried after ten seconds, and Processjson applies the list's entries in order, so the last one
 * decides.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CheckValueTests : Game
{
    string Source { get { return Path.Combine(Root, "flags.json"); } }

    void Serve(bool button1)
    {
        File.WriteAllText(Source, "{\"fields\":[{\"SendLogPressButton1\":" + button1.ToString().ToLower() + ",\"SendLogPressButton2\":false}]}");
    }

    [Fact]
    public void FlagsAreDownloadedAtMostOnceADay()
    {
        Directory.CreateDirectory(Root);
        Environment.SetEnvironmentVariable("CHECKVALUE_URL", new Uri(Source).AbsoluteUri);
        Serve(false);
        Start();
        Do("wait 0.1");
        Assert.False(CheckValue._is_pressButton1);
        Assert.True(File.Exists(Path.Combine(Root, "data", "CheckValue.json")));
        Serve(true);
        Start();
        Do("wait 0.1");
        Assert.False(CheckValue._is_pressButton1);
        // Only the first start wrote a download to disk, which is why the second start still saw
        // false.
        Assert.Single(Log.ToString().Split('\n'), line => line.StartsWith("Saved Data to:"));
        // Setting DateCheckValue to a minute ago, in DateTime.ToBinary form, lets the third start
        // fetch again and pick up the served true.
        PlayerPrefs.SetString("DateCheckValue", DateTime.Now.AddMinutes(-1).ToBinary().ToString());
        Start();
        Do("wait 0.1");
        Assert.True(CheckValue._is_pressButton1);
    }

    [Fact]
    public void FailedDownloadIsRetriedTenSecondsLater()
    {
        // Neither Root nor the flags file is created here, so the fetch fails at start and logs
        // one ERROR line, and 10.1 seconds later the retry logs the second.
        Environment.SetEnvironmentVariable("CHECKVALUE_URL", new Uri(Source).AbsoluteUri);
        Start();
        Assert.Single(Log.ToString().Split('\n'), line => line.StartsWith("ERROR: "));
        Do("wait 10.1");
        Assert.Equal(2, Log.ToString().Split('\n').Count(line => line.StartsWith("ERROR: ")));
    }

    [Fact]
    public void LastEntryDecidesAndAnEmptyListLeavesTheFlags()
    {
        Start();
        CheckValue.instance.Processjson("{\"fields\":[{\"SendLogPressButton1\":true},{\"SendLogPressButton2\":true}]}");
        CheckValue.instance.Processjson("{\"fields\":[]}");
        Assert.False(CheckValue._is_pressButton1);
        Assert.True(CheckValue._is_pressButton2);
    }
}
