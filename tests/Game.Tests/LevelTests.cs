using System.Linq;
using UnityEngine;
using Xunit;

// The level scenes as the player plays them: the countdown, the waves, the hero's controls, captures, bosses, and the
// level's end.
public class LevelTests : GameTest
{
    // A new run's game started on the level, by a player who has met the enemies listed (no codex card for them).
    static void StartLevel(string scene, string knownEnemies = null)
    {
        if (knownEnemies != null) PlayerPrefs.SetString("ENEMY_TYPES", knownEnemies);
        GameplayUiTests.StartGame();
        EngineHost.Step();
        EngineHost.LoadScene(scene);
    }

    static void Play(params string[] commands) { foreach (string c in commands) Do(c); }

    static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    // Zalvano's first wave: the player saves the citizen of the first building from its captor, the other two are taken.
    static void SaveOneCitizenInZalvano()
    {
        StartLevel("__GameLevel_ZALVANO_01", "Spinston");
        Play("wait 3", "hold RightButton 1.31", "wait 0.3", "tap FireButton", "wait 0.4", "tap FireButton", "wait 11");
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

    // Jobs 32/47: a wave that is not the last ends in its results, which roll up; the next wave comes when asked for.
    [Fact]
    public void WaveCompleteShowsItsResultsAndTheNextWaveFollows()
    {
        SaveOneCitizenInZalvano();
        Assert.Equal("1 x 50 = 50", Label("Citizens"));
        Assert.Null(Object.FindObjectOfType<EnemyBehavior_Boss_TEST>());

        Play("tap NextWaveButton", "wait 1");
        Assert.Null(GameObject.Find("WaveCompleteUI"));
        Assert.NotNull(Object.FindObjectOfType<EnemyBehavior_Boss_TEST>());
    }

    // Job 36: the prototype boss comes down over the start, and the truck below it shoots it down; the level is won.
    [Fact]
    public void PrototypeBossIsShotDown()
    {
        SaveOneCitizenInZalvano();
        Play("tap NextWaveButton", "wait 3", "hold LeftButton 1.31");
        for (int i = 0; i < 5; i++) Play("tap FireButton", "wait 0.4");
        Play("wait 1");
        Assert.Null(Object.FindObjectOfType<EnemyBehavior_Boss_TEST>());
        Assert.True(Logged("All Waves are completed"));
    }
}
