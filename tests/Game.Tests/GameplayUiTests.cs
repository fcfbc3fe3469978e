using System.Linq;
using UnityEngine;
using Xunit;

// The level's own UI (jobs 7, 22, 40, 43-47): the panels that PRINORIA_GameplayUIManager loads from src/Resources,
// pressed through the UI camera as the player presses them.
public class GameplayUiTests : GameTest
{
    const int UiLayer = 8;
    PRINORIA_GameplayUIManager manager;

    // The game as a new run starts it: set up from the config, its web requests sent to this machine.
    internal static void StartGame()
    {
        EngineHost.WwwLoopback = "http://127.0.0.1:9";
        Galaxy.sectors.Clear();
        Galaxy.CurrentPlanetData = null;
        new GameObject("GameSettings").AddComponent<GameSettings>();
    }

    // A level as its scene holds it: the UI camera, the world, the hero, the gameplay UI manager with its anchor, pause
    // button and objectives popup, and the game controller, whose Start begins the level.
    void BuildLevel()
    {
        StartGame();
        var cam = new GameObject("Gameplay_UI_Camera").AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 360f;
        cam.cullingMask = 1 << UiLayer;
        cam.transform.position = new Vector3(0f, 0f, -100f);
        cam.gameObject.AddComponent<UICamera>();
        var world = new GameObject("World").AddComponent<World>();
        world.sectorId = "FUT";
        world.planetId = "FUT1";
        // The hero as BeginGameplay sets him up, held still: his driving and physics are not part of these jobs.
        var hero = new GameObject("Hero");
        hero.SetActive(false);
        Hero h = hero.AddComponent<Hero>();
        h.enabled = false;
        h.truckRef = h.weaponMount = hero.transform;
        h.pSys_Slow = h.pSys_Medium = h.pSys_Fast_L = h.pSys_Fast_R = hero.AddComponent<ParticleSystem>();
        var truck = new GameObject("animatedTruck").AddComponent<Animation>();
        truck.transform.parent = hero.transform;
        foreach (string clip in new[] { "suspension", "rocking", "frontStop", "backStop", "hit" })
            truck.AddClip(new AnimationClip { name = clip }, clip);
        new GameObject("suspension").transform.parent = truck.transform;
        h.rootJoint = new GameObject("rockerJoint").transform;
        h.rootJoint.parent = truck.transform;
        hero.SetActive(true);
        var ui = new GameObject("PRINORIA_GameplayUIManager");
        ui.SetActive(false);
        ui.AddComponent<PRINORIA_LevelLoadStarter>();
        manager = ui.AddComponent<PRINORIA_GameplayUIManager>();
        manager.anchor = new GameObject("Anchor") { layer = UiLayer };
        manager.guiCamera = cam;
        var pause = new GameObject("PauseButton") { layer = UiLayer };
        pause.transform.position = new Vector3(560f, 300f, 0f);
        pause.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
        pause.AddComponent<PRINORIA_Gameplay_UIRequest>().menuContext = PRINORIA_Gameplay_UIRequest.MenuContext.Pause;
        manager.objectivePopup = NGUITools.AddChild(manager.anchor, Resources.Load<GameObject>("UI/UI_ObjectivePopup")).GetComponent<UI_Gameplay_ObjectivePopup>();
        ui.SetActive(true);
        new GameObject("WeaponProjectiles").AddComponent<SpawnPool>();
        new GameObject("GameController").AddComponent<PRINORIA_GameController>(); // it begins the level on its Start
        AudioManager.PlayMusic(AudioManager.MusicState.Gameplay);
        EngineHost.Run(0.5f);
    }

    static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    static AudioSource Music() { return GameObject.Find("MusicSource")?.GetComponent<AudioSource>(); }

    // Job 44: the pause button stops time and the looping music and shows the pause panel; resume starts them again.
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


    // Job 7: the pause panel's switches mute the music and the sounds, and the next run finds them off.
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

    // Job 22: a weapon the player cannot afford brings up the alert with the pack that covers it; the player says no.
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

    // Job 40: an enemy met for the first time pauses the game behind its codex card until the player dismisses it.
    [Fact]
    public void CodexCardShowsTheNewEnemyUntilDismissed()
    {
        BuildLevel();
        EnemyCatalog.Instance.ForceShowCodex(EnemyBehavior.EnemyType.Scrambles);
        EngineHost.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Scrambles", Label("Anchor/UI_CodexCard(Clone)/Name"));
        Assert.NotNull(GameObject.Find("Anchor/UI_CodexCard(Clone)/Card/Scrambles(Clone)"));

        Do("tap DismissButton");
        Assert.Null(GameObject.Find("UI_CodexCard(Clone)"));
        Assert.Equal(1f, Time.timeScale);
    }

    // Job 46/45: losing every citizen fails the level; the failed screen's restart reloads the level's scene.
    [Fact]
    public void LostLevelShowsTheFailedScreenAndRestarts()
    {
        BuildLevel();
        var citizen = new GameObject("Citizen");
        citizen.AddComponent<Citizen>();
        CitizenManager.Instance.citizenPrefabs = new System.Collections.Generic.List<GameObject> { citizen };
        new GameObject("Building").AddComponent<Building>();
        new GameObject("BuildingManager").AddComponent<BuildingManager>();
        BuildingManager.Instance.PopulateBuildings();
        BuildingManager.Instance.TakeCitizenFromBuilding(Object.FindObjectOfType<Building>()).MarkGone();
        EngineHost.Run(2f);
        Assert.NotNull(GameObject.Find("UI_LevelIncomplete(Clone)"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(ObjectiveManager.Instance.ActiveObjectives);

        Do("tap RestartButton");
        Assert.True(Logged("Loading scene: __GameLevel_FUT_01"));
        Assert.Equal(3, ObjectiveManager.Instance.ActiveObjectives.Count);
    }

    static string[] Objectives()
    {
        return Object.FindObjectsOfType<UI_Gameplay_ObjectiveElement>().OrderByDescending(e => e.transform.localPosition.y)
            .Select(e => e.titleLabel.text + " " + e.progressLabel.text + (e.IsCompleted ? " done" : "")).ToArray();
    }

    // Job 43: the level begins with a popup of its three objectives, which goes once the player has had time to read it.
    [Fact]
    public void ObjectivesPopupShowsTheLevelsObjectivesAtTheStart()
    {
        BuildLevel();
        Assert.Equal(new[] { "foil 3 captures 0/3", "save everyone 0/1", "avoid the gloop 0/1" }, Objectives());
        Assert.Equal(Vector3.one, GameObject.Find("Objective1").transform.localScale);

        EngineHost.Run(5f);
        Assert.Equal(Vector3.zero, GameObject.Find("Objective1").transform.localScale);
    }

    // Job 43/47: the last wave won, the level complete screen audits the objectives, then rolls the score rows up to
    // the total, earns the stars and keeps the new high score.
    [Fact]
    public void LevelCompleteShowsObjectivesThenScoreStarsAndHighScore()
    {
        BuildLevel();
        ScoreManager.Instance.OnFakeScore(700);
        manager.OnWaveCompleteCoolDownBegin(true);
        EngineHost.Run(3f);
        Assert.Equal(new[] { "foil 3 captures 0/3", "save everyone 1/1 done", "avoid the gloop 1/1 done" }, Objectives());

        Do("tap NextButton"); // the objectives met are paid and give way to the next one
        EngineHost.Run(3f);
        Assert.Equal(new[] { "foil 3 captures 0/3", "dodge the rockets 0/1" }, Objectives());
        Assert.Equal(100u, ScoreManager.PlayerCurrency);

        Do("tap NextButton");
        EngineHost.Run(8f);
        const string score = "Anchor/UI_LevelComplete(Clone)/ScoreSummary/";
        Assert.Equal("3 x 100 = 300", Label(score + "HealthBonus/Value"));
        Assert.Equal("1000", Label(score + "FinalScore"));
        for (int i = 1; i <= 3; i++) Assert.NotNull(GameObject.Find(score + "Star" + i + "/Earned"));
        Assert.NotNull(GameObject.Find(score + "NewHighScore"));
        Assert.Equal("1000|3", PlayerPrefs.GetString("v2_score_FUT_FUT1"));

        Do("tap NextButton");
        Assert.True(Logged("Player won the level"));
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
}
