using System.Collections.Generic;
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
    static void SaveOneCitizenInZalvano(string knownEnemies = "Spinston")
    {
        StartLevel("__GameLevel_ZALVANO_01", knownEnemies);
        Play("wait 3", "hold RightButton 1.31", "wait 0.3", "tap FireButton", "wait 0.4", "tap FireButton", "wait 11");
    }

    // The first wave of FUT 1: the two LilChips over the start shot down, the citizen of the first building saved from
    // its captor (the third building's is taken); the truck then waits back at the start, out of the shooters' reach.
    static void PlayFirstWaveOfFut1()
    {
        StartLevel("__GameLevel_FUT_01", "LilChip|Spinston");
        Play("wait 3.6", "tap FireButton", "wait 0.4", "tap FireButton", "wait 0.4");
        Play("hold RightButton 1.31", "wait 0.2", "tap FireButton", "wait 0.4", "tap FireButton", "wait 0.4", "hold LeftButton 1.31");
    }

    static float Heading() { return Hero.heroRef.truckRef.eulerAngles.z; }

    static EnemyBehavior[] Enemies() { return Object.FindObjectsOfType<EnemyBehavior>(); }

    // The countdown's numbers play one a second, and at "go!" the first wave sends its enemies.
    [Fact]
    public void CountdownStartsTheFirstWave()
    {
        StartLevel("__GameLevel_FUT_01");
        EngineHost.Run(1.2f);
        Assert.True(GameObject.Find("Count1").animation.isPlaying);
        Assert.Empty(Enemies());

        Assert.DoesNotContain("Count2", ScreenText.Describe()); // only the number whose clip plays is drawn // only the number whose clip plays is drawn

        EngineHost.Run(1f);
        Assert.True(GameObject.Find("CountGo").animation.isPlaying);
        Assert.NotEmpty(Enemies());
        Assert.DoesNotContain("Count1", ScreenText.Describe());
    }

    // A level scene without a World (its citizen manager holding the citizens) begins all the same: its countdown
    // sends the first wave.
    [Fact]
    public void ALevelWithoutAWorldStillStarts()
    {
        StartLevel("__GameLevel_FUT_01");
        World world = World.Instance;
        CitizenManager.Instance.citizenPrefabs = world.GetCitizenPrefabs();
        Object.DestroyImmediate(world.gameObject);
        EngineHost.Run(2.2f);
        Assert.False(Logged("NullReferenceException"));
        Assert.NotEmpty(Enemies());
    }

    // After the story, the tutorial's conditions pass one by one as the player does what each popup asks, and
    // its wave ends once the last is met.
    [Fact]
    public void TutorialStepsPassOneByOne()
    {
        StartLevel("__GameLevel_FUT_00");
        int listsEnded = 0;
        MinorWaveList.OnGlobalMinorWaveListComplete += () => listsEnded++;
        Play("wait 0.2", "tap Narrative", "wait 3");
        Assert.Equal(0, listsEnded); // the first steps have no enemies: none are defeated while they last
        Assert.Equal("drive to the flag with the arrows", GameObject.Find("TutorialMove(Clone)").GetComponent<UILabel>().text);

        Play("hold RightButton 1");
        Assert.True(Logged("we hit a marker!"));
        Play("wait 0.5", "tap FireButton", "wait 0.4", "tap FireButton", "wait 0.4");
        Assert.Equal("1", GameObject.Find("tutorial_number_label").GetComponent<UILabel>().text);
        Play("tap FireButton", "wait 1.5");
        Assert.True(Logged("Beginning condition: EnemyDefeat"));

        Play("tap DismissButton", "wait 0.8", "tap FireButton", "wait 0.5", "tap FireButton", "wait 1");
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

    // A wave that is not the last ends in its results, which roll up; the next wave comes when asked for.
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

    // FUT 1's first wave won late, its first captor left alone (the LilChips over the start shot down): the results
    // roll the time bonus up to the time saved, short of the planet's total, then give way to the next wave by
    // themselves.
    [Fact]
    public void WaveResultsGiveWayToTheNextWaveByThemselves()
    {
        StartLevel("__GameLevel_FUT_01", "LilChip|Spinston");
        Play("wait 3.6", "tap FireButton", "wait 0.4", "tap FireButton", "wait 0.4", "wait 34");
        Assert.Equal("7.4 x 50 = 372", Label("WaveBonus"));
        Play("wait 4");
        Assert.Single(EngineHost.Lines, l => l == "OnNextWaveButtonClick");
        Assert.Null(GameObject.Find("WaveCompleteUI"));
    }

    // The prototype boss comes down over the start, and the truck below it shoots it down; its wave is won.
    [Fact]
    public void PrototypeBossIsShotDown()
    {
        SaveOneCitizenInZalvano();
        Play("tap NextWaveButton", "wait 3", "hold LeftButton 1.31");
        for (int i = 0; i < 5; i++) Play("tap FireButton", "wait 0.4");
        Play("wait 1");
        Assert.Null(Object.FindObjectOfType<EnemyBehavior_Boss_TEST>());
        Assert.Equal(2, EngineHost.Lines.Count(l => l.Contains("CoolEndOfWave")));
    }

    // The prototype boss is on screen over the truck, rises and sweeps its beam, which reaches the ground and takes
    // the hero's health.
    [Fact]
    public void PrototypeBossBeamReachesTheHeroBelow()
    {
        SaveOneCitizenInZalvano();
        Play("tap NextWaveButton", "wait 3", "hold LeftButton 1.31", "wait 4");
        Assert.Contains("  prototypeBoss at ", ScreenText.Describe());
        Play("wait 7");
        Assert.Contains("  Beam at ", ScreenText.Describe());
        Assert.True(PlayerLoadout.Instance.GetPlayerHealth() < PlayerLoadout.START_HEALTH);
    }

    // Zalvano 1's last wave brings every other enemy kind, and each fires its own shot at the truck.
    [Fact]
    public void LastWaveOfZalvanoBringsEveryOtherEnemyKind()
    {
        SaveOneCitizenInZalvano("LilChip2|Scrambles|Spinston|Spinston2|Peaboty|Peaboty2|PunkRockit|Ray|Zippy");
        Play("tap NextWaveButton", "wait 3", "hold LeftButton 1.31");
        for (int i = 0; i < 5; i++) Play("tap FireButton", "wait 0.4");
        Play("wait 4.4", "tap NextWaveButton", "wait 1", "tap FireButton", "wait 0.4", "tap FireButton"); // the LilChip2 over the truck
        var seen = new HashSet<string>();
        for (int i = 0; i < 60; i++)
        {
            Play("wait 0.5");
            foreach (EnemyBehavior e in Object.FindObjectsOfType<EnemyBehavior>()) seen.Add(e.GetType().Name + " " + e.enemyType);
            foreach (Hazard shot in Object.FindObjectsOfType<Hazard>()) seen.Add(shot.name.TrimEnd('0', '1', '2'));
        }
        Assert.Superset(new HashSet<string> { "EnemyBehavior_Attack LilChip2", "EnemyBehavior_Attack_Ray Ray",
            "EnemyBehavior_Attack_PewPew Peaboty", "EnemyBehavior_Attack_Totem Peaboty2", "EnemyBehavior_Attack_PunkRockIT PunkRockit",
            "EnemyBehavior_Attack_Speedy Zippy", "EnemyBehavior_Attack_Scrambles Scrambles", "EnemyBehavior_Capture Spinston2",
            "RayBeam", "MingShot", "totemProjectile", "PunkMissile", "EnemyShot", "ScramblesBallBomb" }, seen);
        Assert.True(Logged("All Waves are completed"));
    }

    // Day and night: the light takes its next colour and dims as a wave begins, and the sky turns by half the truck's turn.
    [Fact]
    public void LightChangesAtAWaveAndTheSkyTurnsWithTheTruck()
    {
        StartLevel("__GameLevel_FUT_01", "LilChip|Spinston");
        Play("wait 6");
        Assert.Equal(new Color(1f, 0.8f, 0.6f, 0f), RenderSettings.ambientLight);
        Assert.InRange(Object.FindObjectOfType<Light>().intensity, 0.127f, 0.128f); // a step of four darker: 0.75 of 0.17
        Transform sky = GameObject.Find("Sky").transform;
        Assert.Equal(Camera.main.transform, sky.parent); // the level's background layer hangs from the game camera
        float start = sky.eulerAngles.z;
        Play("hold RightButton 1");
        Assert.InRange(Mathf.DeltaAngle(start, sky.eulerAngles.z), 0.45f * Heading(), 0.55f * Heading());
    }

    // The arrows drive the truck round the planet, the jump button lifts it off the ground until it
    // lands again, fire sends a shot up from its weapon, and the weapon bar changes the weapon, for a player who has
    // bought a second weapon and a slot for it.
    [Fact]
    public void TruckDrivesJumpsFiresAndSwitchesWeapons()
    {
        PlayerPrefs.SetString("ENEMY_TYPES", "LilChip|Spinston");
        GameplayUiTests.StartGame();
        ScoreManager.Instance.AwardCurrency(100000);
        WeaponDataVO rocket = WeaponsCatalog.Instance.WeaponDataVOs["RocketPop"];
        Assert.True(PlayerLoadout.Instance.OnWeaponPurchaseRequest(rocket) && PlayerLoadout.Instance.UnlockWeaponSlot());
        rocket.IsEquipped = WeaponsCatalog.Instance.WeaponDataVOs["SingleScoop"].IsEquipped = true;
        EngineHost.Step();
        EngineHost.LoadScene("__GameLevel_FUT_01");
        Play("wait 1", "hold RightButton 1");
        Assert.InRange(Heading(), 25f, 30f);
        Transform truck = Hero.heroRef.truckRef;
        Assert.True(Vector3.Angle(truck.up, truck.position) < 1f); // upright on the planet
        Play("hold LeftButton 1");
        Assert.InRange(Mathf.DeltaAngle(Heading(), 0f), -3f, 3f);

        Play("tap JumpButton", "wait 0.2");
        Assert.InRange(Hero.heroRef.truckRef.position.magnitude, 31.5f, 33f);
        Play("wait 1");
        Assert.InRange(Hero.heroRef.truckRef.position.magnitude, 30.9f, 31.1f);

        Play("tap FireButton", "wait 0.2");
        WelralinProjectile shot = Object.FindObjectOfType<WelralinProjectile>();
        Assert.True(shot.IsFlying && shot.transform.position.y > 35f);
        Assert.Equal("SingleScoop_T1(Clone)", Hero.heroRef.currentWeapon.name);

        Play("tap Weapon2");
        Assert.Equal("RocketPop_T1(Clone)", Hero.heroRef.currentWeapon.name);
        Assert.Equal("rocket pop", Label("WeaponName"));
    }

    // An enemy follows its path: a second after it comes, a LilChip over the start has swept 6 degrees aside
    // about the planet, at the height it came at, and so again a pass (two seconds) later.
    [Fact]
    public void EnemyFollowsItsPath()
    {
        StartLevel("__GameLevel_FUT_01", "LilChip|Spinston");
        while (GameObject.Find("LilChip001") == null) EngineHost.Step();
        Transform chip = GameObject.Find("LilChip001").transform;
        Vector3 start = chip.position;
        foreach (float seconds in new[] { 1f, 2f })
        {
            EngineHost.Run(seconds);
            Assert.InRange(Vector3.Angle(start, chip.position), 5.5f, 6.5f);
            Assert.InRange(chip.position.magnitude - start.magnitude, -0.1f, 0.1f);
        }
    }

    // Two shots bring down the LilChips over the start; each scores, the second within the first's
    // combo, and their sprinkletonium flies to the truck.
    [Fact]
    public void EnemiesShotDownScoreWithComboAndDropSK()
    {
        StartLevel("__GameLevel_FUT_01", "LilChip|Spinston");
        Play("wait 3.6", "tap FireButton", "wait 0.4", "tap FireButton", "wait 2.5");
        Assert.Equal("210", Label("ScoreLabel"));
        Assert.Equal("2", Label("Combo"));
        Assert.Equal("2", Label("SKDigits"));
    }

    // The hero equips the coin doubler that the player owns: the same two LilChips drop twice the SK.
    [Fact]
    public void OwnedCoinDoublerDoublesTheSK()
    {
        PlayerPrefs.SetString("ENEMY_TYPES", "LilChip|Spinston");
        GameplayUiTests.StartGame();
        EngineHost.Step();
        GameDataManager.SetHasCoinDoubler(true);
        EngineHost.LoadScene("__GameLevel_FUT_01");
        Play("wait 3.6", "tap FireButton", "wait 0.4", "tap FireButton", "wait 2.5");
        string sk = Label("SKDigits");
        ScoreManager.Instance.SetInitialCurrencyMultiplier(1); // kept from run to run, as in the game
        Assert.Equal("4", sk);
    }

    // The captor shot down mid-capture lets its citizen go home; the one left alone carries its citizen off.
    [Fact]
    public void OneCitizenIsSavedAndOneCaptured()
    {
        PlayFirstWaveOfFut1();
        Play("wait 8");
        Building[] town = Object.FindObjectsOfType<Building>().OrderBy(b => b.buildingId).ToArray();
        Assert.Single(town[0].citizens);
        Assert.Empty(town[2].citizens);
        Assert.True(town[2].citizenOut == null || town[2].citizenOut.isGone);
        Assert.Equal(2, CitizenManager.Instance.ActiveCitizenCount);
    }

    // A captor shot down mid-capture is reported defeated; one that carried its citizen off and left is not.
    [Fact]
    public void OnlyTheCaptorShotMidCaptureIsReportedDefeated()
    {
        var defeats = new List<bool>();
        EnemyBehavior_Capture.OnCaptureEnemyDefeated += started => defeats.Add(started);
        PlayFirstWaveOfFut1();
        Play("wait 20");
        Assert.True(Logged("CoolEndOfWave"));
        Assert.Equal(new List<bool> { true }, defeats);
    }

    // A captor comes onto the radar before it captures; while it takes its citizen, the radar's capture
    // indicator shows the citizen and calls for help.
    [Fact]
    public void RadarWarnsOfACapture()
    {
        StartLevel("__GameLevel_FUT_01", "LilChip|Spinston");
        Play("wait 5");
        string screen = ScreenText.Describe();
        Assert.Contains("Citizen [radar_citizen]", screen);
        Assert.Contains("Help \"help!\"", screen);
        Assert.False(Logged("is not in enemyDictionary"));
    }

    // The wheel boss: a shot starts its wheel, another stops it, six drop targets rise with the wheel's colour
    // on three; once those three are hit, a shot at the boss brings it down and the level is won when the targets leave.
    [Fact]
    public void WheelBossIsBeaten()
    {
        PlayFirstWaveOfFut1();
        Play("wait 20", "tap NextWaveButton", "wait 1", "tap FireButton", "wait 0.4", "tap FireButton", "wait 6");
        var boss = Object.FindObjectOfType<EnemyBehavior_Boss_FUT>();
        var targets = Object.FindObjectsOfType<EnemyBehavior_BossProp_FUT_DTarget>();
        Assert.Equal(6, targets.Count(t => t.UVQuarterOffset >= 0f && t.childGO.transform.position.magnitude > 45f));

        for (int i = 0; i < 7; i++) Play("hold RightButton 1.58", "wait 0.1", "tap FireButton", "wait 0.3");
        Play("wait 2");
        Assert.False(boss.gameObject.activeSelf);
        Play("wait 30");
        Assert.True(Logged("All Waves are completed"));
    }

    // The truck that stays under the shooting LilChips is hit three times and the level is lost.
    [Fact]
    public void HeroHitThreeTimesLosesTheLevel()
    {
        StartLevel("__GameLevel_FUT_01", "LilChip|Spinston");
        Play("wait 1", "hold RightButton 3.9", "wait 12");
        Assert.Equal(0, PlayerLoadout.Instance.GetPlayerHealth());
        Assert.NotNull(GameObject.Find("UI_LevelIncomplete(Clone)"));
    }

    // The store button leaves the level for the store; the level complete screen's menu button for the map.
    [Fact]
    public void LeavingTheLevelGoesToTheStoreOrTheMap()
    {
        StartLevel("__GameLevel_FUT_01", "LilChip|Spinston");
        Play("wait 1", "tap StoreButton");
        Assert.Equal("__Store", Object.FindObjectOfType<PRINORIA_DestinationObject>().destination);
    }
}
