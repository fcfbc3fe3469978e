using UnityEngine;
using Xunit;

// The device and the online services as the game's own code reaches them (jobs 5, 8, 21, 24, 52-55).
public class ServicesTests : GameTest
{
    [Fact]
    public void MainMenuStartsTheExpansionFileLoad()
    {
        EngineHost.LoadScene("__MainMenu");
        EngineHost.Step();
        Assert.True(Logged("[obb] expansion file already on the device"));
    }

    [Fact]
    public void LeaderboardTakesThePlatformsIdAndReportsTheScore()
    {
        EngineHost.LoadScene("__MainMenu"); // the menu sets the game up, signed in, with the board of the config
        LeaderboardManager.Instance.UpdateLeaderboard(700);
        Assert.True(Logged("[leaderboard] lb_total_score 700"));
    }
}
