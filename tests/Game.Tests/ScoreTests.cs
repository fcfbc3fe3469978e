using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Points and sprinkletonium (SK): the combo, pickups, the coin doubler, the debug give
// and the save after a level.
public class ScoreTests : CoreTest
{
    GameObject hero;
    EnemyManager enemies;

    // A level as the game controller begins it: the score of its planet, the level's SK, the enemies' manager with
    // its pools, and the hero that takes the pickups.
    void BeginLevel()
    {
        StartGame();
        ScoreManager.Instance.InitGameplayLevel("FUT", "FUT0");
        PlayerLoadout.Instance.Begin();
        SpawnPool sk = new GameObject("SK").AddComponent<SpawnPool>();
        sk.CreatePrefabPool(new PrefabPool(Resources.Load<GameObject>("Pickups/Sprinkletonium_Small_PFB").transform));
        new GameObject("EnemyPool").AddComponent<SpawnPool>();
        enemies = new GameObject("EnemyManager").AddComponent<EnemyManager>();
        hero = new GameObject("Truck");
        hero.tag = "Player";
        hero.transform.position = new Vector3(0f, -5f, 0f);
        EngineHost.Step();
    }

    [Fact]
    public void DefeatedEnemiesScorePointsRaisedByTheCombo()
    {
        BeginLevel();
        uint score = 0;
        List<int> combo = new List<int>();
        ScoreManager.OnPlayerCurrentScoreChanged += s => score = s;
        ScoreManager.OnPlayerComboChanged += (shown, actual) => combo.Add(shown);

        Shoot(SpawnEnemy());
        EngineHost.Run(1f);
        Shoot(SpawnEnemy());
        Assert.Equal(100u + 110u, score); // the second within the 3 s time-out is worth 10 more
        Assert.Equal(new[] { 1, 2 }, combo);

        EngineHost.Run(3.5f); // the combo runs out
        Shoot(SpawnEnemy());
        Assert.Equal(310u, score);
        Assert.Equal(1, combo[2]);
    }

    [Fact]
    public void PickedUpSKIsCommittedAtTheLevelEndAndKept()
    {
        BeginLevel();
        Shoot(SpawnEnemy(skAwarded: 3));
        EngineHost.Run(2f); // the pickups fly to the truck
        Assert.Equal(0u, ScoreManager.PlayerCurrency);

        ScoreManager.CommitLevelCurrency(); // the last wave is over
        Assert.Equal(3u, ScoreManager.PlayerCurrency);

        RestartGame();
        Assert.Equal(3u, ScoreManager.PlayerCurrency);
    }

    [Fact]
    public void CoinDoublerDoublesTheSKOfEveryLevel()
    {
        BeginLevel();
        MarketCatalog.Instance.DoPurchase("IAPdoubler"); // the store credits the purchase
        Assert.True(GameDataManager.GetHasCoinDoubler());

        // The hero equips it at the start of a level, as he has it.
        new GameObject("CoinDoubler").AddComponent<CoinMultiplier>().Equip();
        Shoot(SpawnEnemy(skAwarded: 3));
        EngineHost.Run(2f);
        ScoreManager.CommitLevelCurrency();
        Assert.Equal(6u, ScoreManager.PlayerCurrency);
    }

    [Fact]
    public void DebugButtonGivesSKAtOnce()
    {
        StartGame();
        new GameObject("Debug").AddComponent<DebugButtonHandler>().SKButtonClicked();
        Assert.Equal(1000u, ScoreManager.PlayerCurrency);
        RestartGame();
        Assert.Equal(1000u, ScoreManager.PlayerCurrency);
    }

    [Fact]
    public void WonLevelSavesScoreTierUnlocksAndCurrency()
    {
        BeginLevel();
        for (int i = 0; i < 5; i++) Shoot(SpawnEnemy()); // 100 + 110 + 120 + 130 + 140
        EngineHost.Run(2f);
        ScoreManager.CommitLevelCurrency();
        LevelStatsVO stats = ScoreManager.Instance.CalculateWaveStats();
        Assert.Equal(600u + 3 * 100u, stats.newTotalPlanetScore); // and the bonus of full health
        Assert.Equal(3, stats.TotalStars);

        GameSettings.Instance.OnLevelComplete(true);
        Assert.Equal(900u, GameDataManager.GetLevelScore("FUT", "FUT0"));
        Assert.Equal(1, GameDataManager.GetLevelScoreTier("FUT", "FUT0")); // 500 reached, 1000 not

        RestartGame();
        Assert.True(Galaxy.GetPlanetInformation("FUT", "FUT1").CanPlay);
        Assert.Equal(5u, ScoreManager.PlayerCurrency);
    }

    [Fact]
    public void LevelStatsAddTheTimeHealthAndCitizenBonusesInTurn()
    {
        BeginLevel();
        MajorWaveBase wave = new GameObject("Wave").AddComponent<MajorWaveBase>();
        wave.targetTime = 30f;
        enemies.waves.Add(wave);
        int waveShown = -1;
        ScoreManager.OnWaveStartUI += id => waveShown = id;
        enemies.BeginAttack();
        Assert.Equal(0, waveShown);

        CitizenManager town = CitizenManager.Instance;
        GameObject citizen = new GameObject("Citizen");
        citizen.AddComponent<Citizen>();
        town.citizenPrefabs = new List<GameObject> { citizen };
        town.CreateNewCitizen(hero.transform);
        Citizen taken = town.CreateNewCitizen(hero.transform);
        town.StartLevel();
        town.CaptureCitizen(taken);

        Shoot(SpawnEnemy());
        PlayerLoadout.Instance.TakeHealth();
        wave.playerTime = 20.4f;

        LevelStatsVO stats = ScoreManager.Instance.CalculateWaveStats();
        Assert.Equal(100, stats.timeBonus); // 10 s under the target, 10 points a second
        Assert.Equal(200u, stats.healthBonusTotal);
        Assert.Equal(50u, stats.citizenBonusTotal);
        Assert.Equal(new uint[] { 100, 200, 400, 450 }, stats.scores);
        Assert.False(stats.isHealthFull);
        Assert.False(stats.allCitizensRemaining);
        Assert.Equal(1, stats.TotalStars);
    }

    [Fact]
    public void SectorMapCountsTheStarsKeptForEveryPlanet()
    {
        StartGame();
        PlayerPrefs.SetString("v2_score_FUT_FUT0", "900|3"); // as the level complete screen keeps them
        PlayerPrefs.SetString("v2_score_FUT_FUT1", "450|1");
        int total = 0, earned = 0;
        SectorMap.StarCountUpdated += (t, e) => { total = t; earned = e; };

        new GameObject("SectorMap").AddComponent<SectorMap>();
        EngineHost.Step();
        Assert.Equal(6, total); // three a planet, none on the zalvano planet
        Assert.Equal(4, earned);
        Assert.Equal(4, GameDataManager.GetEarnedStars());
        Assert.Equal(1350, ScoreManager.GetTotalPointsForAllPlanets());
    }
}
