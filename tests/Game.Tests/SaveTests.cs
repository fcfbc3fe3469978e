using System.IO;
using UnityEngine;
using Xunit;

// The save layer: DataStore over PlayerPrefs, kept in a file that the next run reads.
public class SaveTests : GameTest
{
    [Fact]
    public void ValuesWrittenAreReadBackByANewRun()
    {
        DataStore.setInt("PRINORIA_PLAYER_CURRENCY", 250);
        DataStore.setFloat("volume", 0.5f);
        DataStore.setString("name", "tab\there");
        DataStore.setBool("_Music", false);

        PlayerPrefs.FilePath = PrefsPath; // a new run reads the file again

        Assert.Equal(250, DataStore.getInt("PRINORIA_PLAYER_CURRENCY"));
        Assert.Equal(0.5f, DataStore.getFloat("volume"));
        Assert.Equal("tab\there", DataStore.getString("name"));
        Assert.True(DataStore.hasKey("_Music"));
        Assert.False(DataStore.getBool("_Music"));
    }

    // The player's run ends as Unity quits: what the game set since it last saved is written, here the high score that
    // the level complete screen sets.
    [Fact]
    public void ARunThatEndsKeepsWhatWasSet()
    {
        string script = PrefsPath + ".script";
        File.WriteAllText(script, "wait 0.5\ntap FireButton\nwait 2\n");
        Program.Main(new[] { "--prefs", PrefsPath, "--scene", "Will_Test_Scene", script });
        File.Delete(script);
        Assert.Contains("v2_score_", File.ReadAllText(PrefsPath));
    }

    [Fact]
    public void BoolsAreKeptAsOneAndMinusOne()
    {
        DataStore.setBool("on", true);
        DataStore.setBool("off", false);
        Assert.Equal(1, PlayerPrefs.GetInt("on"));
        Assert.Equal(-1, PlayerPrefs.GetInt("off"));
        PlayerPrefs.SetInt("zero", 0);
        Assert.False(DataStore.getBool("zero"));
    }

    [Fact]
    public void MissingKeysGiveDefaultsAndRemovedKeysStayRemoved()
    {
        Assert.False(DataStore.hasKey("nothing"));
        Assert.False(DataStore.getBool("nothing"));
        Assert.Equal(0, DataStore.getInt("nothing"));
        Assert.Equal("", DataStore.getString("nothing"));

        DataStore.setInt("gone", 3);
        DataStore.removeObjectForKey("gone");
        PlayerPrefs.FilePath = PrefsPath;
        Assert.False(DataStore.hasKey("gone"));
    }
}
