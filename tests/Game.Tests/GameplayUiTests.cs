using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The level's own UI: the panels that PRINORIA_GameplayUIManager loads from src/Resources,
// pressed through the UI camera as the player presses them.
public class GameplayUiTests : GameTest
{
    PRINORIA_GameplayUIManager manager;

    // The game as a new run starts it: set up from the config, its web requests sent to this machine.
    internal static void StartGame()
    {
        EngineHost.WwwLoopback = "http://127.0.0.1:9";
        Galaxy.sectors.Clear();
        Galaxy.CurrentPlanetData = null;
        new GameObject("GameSettings").AddComponent<GameSettings>();
    }

    // The level as the player reaches it: a new run's game (of a player who has met the level's enemies, so that no
    // codex card comes up), the level's scene, and the music the loading screen starts.
    void BuildLevel(string scene = "__GameLevel_FUT_01", string knownEnemies = "LilChip|Spinston")
    {
        PlayerPrefs.SetString("ENEMY_TYPES", knownEnemies);
        StartGame();
        EngineHost.Step(); // the objects kept from scene to scene take their place
        EngineHost.LoadScene(scene);
        manager = Object.FindObjectOfType<PRINORIA_GameplayUIManager>();
        AudioManager.PlayMusic(AudioManager.MusicState.Gameplay);
        EngineHost.Run(0.5f);
    }

    static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    static AudioSource Music() { return GameObject.Find("MusicSource")?.GetComponent<AudioSource>(); }

    // The pause button stops time and the looping music and shows the pause panel; resume starts them again.
    [Fact]
    public void PauseStopsTheGameAndResumeStartsIt()
    {
        BuildLevel();
        Assert.True(Music().isPlaying);

        Do("tap PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Music().isPlaying);
        Assert.NotNull(GameObject.Find("UI_PausePanel(Clone)"));

        Do("tap ResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Music().isPlaying);
        Assert.Null(GameObject.Find("UI_PausePanel(Clone)"));
    }


    // The pause panel's switches mute the music and the sounds, and the next run finds them off.
    [Fact]
    public void MusicAndSoundSwitchedOffAreKept()
    {
        BuildLevel();
        Do("tap PauseButton");
        Assert.Equal("music on", Label("MusicButton"));

        Do("tap MusicButton");
        Do("tap SoundButton");
        Assert.Equal("music off", Label("MusicButton"));
        Assert.Equal("sound off", Label("SoundButton"));
        Assert.True(Music().mute);

        Application.Quit();
        PlayerPrefs.FilePath = PrefsPath; // the next run
        Assert.False(GameDataManager.GetMusicState());
        Assert.False(GameDataManager.GetAudioState());
    }

    // A weapon the player cannot afford brings up the alert with the pack that covers it; the player says no.
    [Fact]
    public void NotEnoughSKAlertOffersThePackThatCoversTheCost()
    {
        BuildLevel();
        Assert.False(PlayerLoadout.Instance.OnWeaponPurchaseRequest(WeaponsCatalog.Instance.WeaponDataVOs["RocketPop"]));
        PlayerLoadout.Instance.NotifyNotEnoughSK();
        EngineHost.Step();
        Assert.Equal("Would you like to purchase 1000 sprinkletonium for $0.99?", Label("Anchor/Alert_NeedMoreSK(Clone)/Message"));

        Do("tap CancelButton");
        Assert.Null(GameObject.Find("Alert_NeedMoreSK(Clone)"));
    }

    // An enemy seen for the first time pauses the game behind its codex card until the player dismisses it, and
    // is known from then on.
    [Fact]
    public void CodexCardShowsTheNewEnemyUntilDismissed()
    {
        BuildLevel(knownEnemies: "LilChip");
        EngineHost.Run(3f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Spinston", Label("Anchor/UI_CodexCard(Clone)/Name"));
        Assert.NotNull(GameObject.Find("Anchor/UI_CodexCard(Clone)/Card/Spinston(Clone)"));
        Assert.Equal("LilChip|Spinston", PlayerPrefs.GetString("ENEMY_TYPES"));

        Do("tap DismissButton");
        Assert.Null(GameObject.Find("UI_CodexCard(Clone)"));
        Assert.Equal(1f, Time.timeScale);
    }

    // Losing every citizen (Zalvano's captors left alone) fails the level; the failed screen's restart reloads
    // the level's scene.
    [Fact]
    public void LostLevelShowsTheFailedScreenAndRestarts()
    {
        BuildLevel("__GameLevel_ZALVANO_01");
        EngineHost.Run(12f);
        Assert.NotNull(GameObject.Find("UI_LevelIncomplete(Clone)"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(ObjectiveManager.Instance.ActiveObjectives);

        Do("tap RestartButton");
        Assert.True(Logged("Loading scene: __GameLevel_ZALVANO_01"));
        Assert.Equal(3, ObjectiveManager.Instance.ActiveObjectives.Count);
    }

    static string[] Objectives()
    {
        return Object.FindObjectsOfType<UI_Gameplay_ObjectiveElement>().OrderByDescending(e => e.transform.localPosition.y)
            .Select(e => e.titleLabel.text + " " + e.progressLabel.text + (e.IsCompleted ? " done" : "")).ToArray();
    }

    // The level begins with a popup of its three objectives, which goes once the player has had time to read it.
    [Fact]
    public void ObjectivesPopupShowsTheLevelsObjectivesAtTheStart()
    {
        BuildLevel();
        Assert.Equal(new[] { "foil 3 captures 0/3", "save everyone 0/1", "avoid the gloop 0/1" }, Objectives());
        Assert.Equal(Vector3.one, GameObject.Find("Objective1").transform.localScale);

        EngineHost.Run(5f);
        Assert.Equal(Vector3.zero, GameObject.Find("Objective1").transform.localScale);
    }

    // The last wave won, the level complete screen audits the objectives, then rolls the score rows up to
    // the total, earns the stars and keeps the new high score.
    [Fact]
    public void LevelCompleteShowsObjectivesThenScoreStarsAndHighScore()
    {
        BuildLevel();
        ScoreManager.Instance.OnFakeScore(700);
        manager.OnWaveCompleteCoolDownBegin(true);
        EngineHost.Run(3f);
        Assert.Equal(new[] { "foil 3 captures 0/3", "save everyone 1/1 done", "avoid the gloop 1/1 done" }, Objectives());
        string screen = ScreenText.Describe(); // the rows and the weapon bar's icon are on the UI camera's layer
        Assert.Contains("UI_ObjectiveElement(Clone) \"save everyone\"", screen);
        Assert.Contains("Icon [icon_SingleScoop]", screen);

        Do("tap NextButton"); // the objectives met are paid and give way to the next one
        EngineHost.Run(3f);
        Assert.Equal(new[] { "foil 3 captures 0/3", "dodge the rockets 0/1" }, Objectives());
        Assert.Equal(100u, ScoreManager.PlayerCurrency);

        Do("tap NextButton");
        EngineHost.Run(8f);
        const string score = "Anchor/UI_LevelComplete(Clone)/ScoreSummary/";
        Assert.Equal("3 x 100 = 300", Label(score + "HealthBonus/Value"));
        Assert.Equal("1150", Label(score + "FinalScore"));
        for (int i = 1; i <= 3; i++) Assert.NotNull(GameObject.Find(score + "Star" + i + "/Earned"));
        Assert.NotNull(GameObject.Find(score + "NewHighScore"));
        Assert.Equal("1150|3", PlayerPrefs.GetString("v2_score_FUT_FUT1"));

        Do("tap NextButton");
        Assert.True(Logged("Player won the level"));
        Assert.Equal("__SectorMap", Object.FindObjectOfType<PRINORIA_DestinationObject>().destination);
    }

    // The pause menu's restart asks first: "no" leaves the game paused, "yes" restarts the level.
    [Fact]
    public void RestartFromThePauseMenuAsksFirst()
    {
        BuildLevel();
        Do("tap PauseButton");
        Do("tap RestartButton");
        Assert.Equal("restart this level?", Label("Anchor/UI_AreYouSure(Clone)/Question"));

        Do("tap NoButton");
        Assert.Null(GameObject.Find("UI_AreYouSure(Clone)"));
        Assert.False(Logged("Loading scene"));
        Assert.Equal(0f, Time.timeScale);

        Do("tap RestartButton");
        Do("tap YesButton");
        Assert.True(Logged("Loading scene: __GameLevel_FUT_01"));
    }

    // The score rolls up to a new total over about a second of real time, at a steady pace, not faster each frame.
    [Fact]
    public void ScoreRollsUpAtASteadyPace()
    {
        BuildLevel();
        ScoreManager.Instance.OnFakeScore(700);
        EngineHost.Run(0.5f);
        int shown = int.Parse(Label("ScoreLabel"));
        Assert.InRange(shown, 250, 450);

        EngineHost.Run(1f);
        Assert.Equal("700", Label("ScoreLabel"));
    }

    // The weapon's name pulses when the level starts and settles back to its own size.
    [Fact]
    public void WeaponNameSettlesBackToItsSize()
    {
        BuildLevel();
        EngineHost.Run(11f);
        Assert.Equal(Vector3.one, GameObject.Find("WeaponName").transform.localScale);
    }

    // The game paused and resumed with the back key behind a codex card, then the card dismissed: the level's touch
    // handlers are each held once, so that leaving the level lets go of them all.
    [Fact]
    public void TouchesAreLetGoOfAfterPausingBehindTheCodexCard()
    {
        BuildLevel(knownEnemies: "LilChip");
        EngineHost.Run(3f);
        Do("key Escape");
        Do("key Escape");
        Do("tap DismissButton");
        EngineHost.Run(0.5f);

        EngineHost.LoadScene("__MainMenu");
        var tap = (System.Delegate)typeof(FingerGestures).GetField("OnFingerTap", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.Null(tap);
    }
}
