using System.Linq;
using UnityEngine;
using Xunit;

// The level scenes as the player plays them: the countdown, the waves, the hero's controls, captures, bosses, and the
// level's end.
public class LevelTests : GameTest
{
    static void StartLevel(string scene)
    {
        GameplayUiTests.StartGame();
        EngineHost.Step();
        EngineHost.LoadScene(scene);
    }

    static void Play(params string[] commands) { foreach (string c in commands) Do(c); }

    static EnemyBehavior[] Enemies() { return Object.FindObjectsOfType<EnemyBehavior>(); }

    // Job 26: the countdown's numbers play one a second, and at "go!" the first wave sends its enemies.
    [Fact]
    public void CountdownStartsTheFirstWave()
    {
        StartLevel("__GameLevel_FUT_01");
        EngineHost.Run(1.2f);
        Assert.True(GameObject.Find("Count1").animation.isPlaying);
        Assert.Empty(Enemies());

        EngineHost.Run(1f);
        Assert.True(GameObject.Find("CountGo").animation.isPlaying);
        Assert.NotEmpty(Enemies());
    }

    // Job 51: after the story, the tutorial's conditions pass one by one as the player does what each popup asks, and
    // its wave ends once the last is met.
    [Fact]
    public void TutorialStepsPassOneByOne()
    {
        StartLevel("__GameLevel_FUT_00");
        Play("wait 0.2", "tap Narrative", "wait 3");
        Assert.Equal("drive to the flag with the arrows", GameObject.Find("TutorialMove(Clone)").GetComponent<UILabel>().text);

        Play("hold RightButton 1");
        Assert.True(Logged("we hit a marker!"));
        Play("wait 0.5", "tap FireButton", "wait 0.4", "tap FireButton", "wait 0.4");
        Assert.Equal("1", GameObject.Find("tutorial_number_label").GetComponent<UILabel>().text);
        Play("tap FireButton", "wait 1.5");
        Assert.True(Logged("Beginning condition: EnemyDefeat"));

        Play("tap DismissButton", "tap FireButton", "wait 0.5", "tap FireButton", "wait 1");
        Assert.True(Logged("Beginning condition: Radar"));
        Play("hold RightButton 2", "wait 2");
        Assert.True(Logged("new enemy detected: LilChip"));

        Play("tap DismissButton", "hold RightButton 1.5", "wait 0.5", "tap FireButton", "wait 1");
        Assert.True(Logged("Beginning condition: SKPickup"));
        Play("tap FireButton", "wait 3");
        Assert.True(Logged("we collected 1 sprinkletonium"));

        Play("wait 3", "tap DismissButton", "wait 1.5", "tap DismissButton", "wait 1");
        Assert.True(Logged("All Waves are completed"));
    }
}
