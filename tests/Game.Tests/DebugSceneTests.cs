using System.Linq;
using UnityEngine;
using Xunit;

// The debug screens and test harnesses, each in the scene of its own that the player loads by name.
public class DebugSceneTests : GameTest
{
    static void Load(string scene)
    {
        EngineHost.LoadScene(scene);
        EngineHost.Step();
    }

    // Free SK is kept; unlocking every planet is kept for the next run's set-up, and quits.
    [Fact]
    public void DebugButtonsGiveSKThenUnlockEveryPlanetAndQuit()
    {
        Load("DebugButtonHandler");

        Do("tap SKButton");
        Assert.Equal(1000u, ScoreManager.PlayerCurrency);

        Do("tap UnlockButton");
        Assert.True(PlayerPrefs.HasKey(DebugButtonHandler.UNLOCK_ALL_PLANETS));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void ResetButtonWipesTheSavedGameAndQuits()
    {
        Load("DebugButtonHandler");
        Do("tap SKButton");

        Do("tap ResetButton");

        Assert.False(PlayerPrefs.HasKey("PRINORIA_PLAYER_CURRENCY"));
        Assert.True(EngineHost.QuitRequested);
    }

    // The promotion panel signs in, shows the flag, and its buttons report a win and one step a press.
    [Fact]
    public void ZalvanoPanelShowsThePromotionAndReportsAchievements()
    {
        Load("OMG_Zalvano");
        Assert.Contains("[GUI label] Promo is: False", EngineHost.GuiLines);

        Do("tap 1030 470"); // Win Achievement!
        Assert.True(Logged("[achievement] ach_perfectrun 100%"));

        Do("tap 1030 320"); // Increment Achievement!, twice
        Do("tap 1030 320");
        Assert.True(Logged("[achievement] ach_chipsahoy +1 steps (2 in all)"));
    }

    // The gameplay UI's harness: the fire button shows the level complete screen with its made-up score.
    [Fact]
    public void WillTestSceneShowsALevelCompleteOnAFireTap()
    {
        Load("Will_Test_Scene");
        Do("tap FireButton");
        EngineHost.Run(2f); // the score rolls up
        Assert.True(Logged("FAKE LEVEL COMPLETE UI"));
        Assert.Equal("100", GameObject.Find("FinalScore").GetComponent<UILabel>().text);
    }

    // The attack test makes its enemy fire every two seconds.
    [Fact]
    public void AttackTestFiresEveryTwoSeconds()
    {
        Load("AttackTest");
        EngineHost.Run(4.1f);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyProjectile>().Length);
    }

    // E plays PunkRockIT's next firing step, which fires a missile out to either side.
    [Fact]
    public void PunkRockITFiresAMissileToEitherSide()
    {
        Load("PunkRockIT_AnimationFireTest");
        EngineHost.Run(3f); // E does nothing in the first three seconds
        Do("key E");
        EngineHost.Run(2.2f);

        float[] xs = Object.FindObjectsOfType<PunkMissile>().Select(m => m.transform.position.x).OrderBy(x => x).ToArray();
        Assert.Equal(2, xs.Length);
        Assert.True(xs[0] < -1f && xs[1] > 1f);
    }

    // The path sample's slider puts the object at that share of the path.
    [Fact]
    public void PathSliderPutsTheObjectOnThePath()
    {
        Load("PutOnPathExample");
        Do("tap 125 506"); // the middle of the slider
        Assert.True((GameObject.Find("PutOnPathExample").transform.position - new Vector3(0f, 1.5f, 0f)).magnitude < 0.01f);
    }
}
