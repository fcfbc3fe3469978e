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
}
