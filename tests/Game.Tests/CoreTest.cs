using UnityEngine;

// What the tests of the game's core share: a run of the game set up from the config as at start-up (the state that
// Unity keeps for a run cleared first, so that only PlayerPrefs carry over from the last run), and enemies defeated
// by a shot as in a level.
public abstract class CoreTest : GameTest
{
    protected CoreTest()
    {
        EngineHost.WwwLoopback = "http://127.0.0.1:9"; // the promotion check finds no server
    }

    protected static void StartGame()
    {
        Galaxy.sectors.Clear();
        Galaxy.CurrentPlanetData = null;
        ScoreManager.ResetLevelCurrency();
        ScoreManager.Instance.SetInitialCurrencyMultiplier(1);
        GameSettings.Instance.Setup();
    }

    // Ends this run and starts the next one with the PlayerPrefs kept.
    protected void RestartGame()
    {
        EngineHost.Reset();
        PlayerPrefs.FilePath = PrefsPath;
        StartGame();
    }

    // An enemy spawned as a minor wave spawns it.
    protected static EnemyBehavior SpawnEnemy(int skAwarded = 1)
    {
        GameObject go = new GameObject("LilChip");
        go.SetActive(false);
        EnemyBehavior enemy = go.AddComponent<EnemyBehavior>();
        enemy.childMesh = new GameObject("Mesh").transform;
        enemy.childMesh.parent = go.transform;
        enemy.skAwarded = skAwarded;
        go.SetActive(true);
        enemy.SetProps(0, null, 0f, 5f, 0, 0, "Wave", false);
        return enemy;
    }

    // A player's shot reaching the enemy.
    protected static void Shoot(EnemyBehavior enemy)
    {
        GameObject shot = new GameObject("Shot");
        shot.tag = "Projectile";
        shot.AddComponent<WelralinProjectile>().id = WelralinProjectile.GetUniqueIdForProjectile();
        enemy.SendMessage("OnTriggerEnter", shot.AddComponent<SphereCollider>());
    }
}
