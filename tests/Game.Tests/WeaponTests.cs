using UnityEngine;
using Xunit;

// Job 30: the hero's weapons shoot from the pool and their shots destroy the enemies they hit.
public class WeaponTests : GameTest
{
    // A returning player who owns the weapon at the tier (0..2) and has it equipped.
    public static void Equip(string weapon, int tier)
    {
        PlayerPrefs.SetInt("PRINORIA_PLAYER", 1);
        PlayerPrefs.SetInt(weapon + "_TIER", tier);
        PlayerPrefs.SetInt(weapon + "_EQUIP", 1);
    }

    [Fact]
    public void RocketsFlyAtThePointUnderAStillFinger()
    {
        Equip("RocketPop", 0);
        EnemyBehavior enemy = null;
        Level.Load(() => enemy = Level.Enemy<EnemyBehavior>("Zippy", 0f, 40f));
        enemy.transform.position = PRINORIA_GameplayUIManager.Instance.GetWorldPosFromGameCamera(Program.PointOf("FireButton"));
        EngineHost.Run(0.5f);

        Do("hold FireButton 1.5");
        EngineHost.Run(1f);
        Assert.True(enemy.health <= 0f);
    }
}

public class BoomsicleTests : GameTest
{
    Hero LoadWithBoomsicle(int tier, out EnemyBehavior[] row)
    {
        WeaponTests.Equip("Boomsicle", tier);
        var enemies = new EnemyBehavior[4];
        Hero hero = Level.Load(() =>
        {
            for (int i = 0; i < enemies.Length; i++) enemies[i] = Level.Enemy<EnemyBehavior>("Chip" + i, i * 6f, 40f);
        });
        row = enemies;
        EngineHost.Run(0.5f);
        Assert.IsType<BoomsicleWeapon>(hero.currentWeapon);
        return hero;
    }

    [Fact]
    public void BlastChainsFromEnemyToEnemy()
    {
        LoadWithBoomsicle(2, out EnemyBehavior[] row);
        Do("tap FireButton");
        EngineHost.Run(2f);
        Assert.All(row, e => Assert.True(e.health <= 0f));
    }

    [Fact]
    public void SecondTapBurstsTheBoomsicleInTheAir()
    {
        LoadWithBoomsicle(2, out EnemyBehavior[] row);
        row[0].transform.position = new Vector3(0f, 45f, 0f);
        Do("tap FireButton");
        EngineHost.Run(0.35f);
        Do("tap FireButton");
        var blast = Object.FindObjectOfType<BoomsicleExplosionProjectile>();
        Assert.InRange(blast.transform.position.y, 36f, 40f);
        EngineHost.Run(1f);
        Assert.Equal(1f, row[0].health);
    }

    [Fact]
    public void LowestTierChainStopsAfterOneLink()
    {
        LoadWithBoomsicle(0, out EnemyBehavior[] row);
        Do("tap FireButton");
        EngineHost.Run(2f);
        Assert.True(row[2].health <= 0f);
        Assert.Equal(1f, row[3].health);
    }
}
