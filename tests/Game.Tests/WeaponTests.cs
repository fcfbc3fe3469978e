using UnityEngine;
using Xunit;

// The hero's weapons shoot from the pool and their shots destroy the enemies they hit.
public class WeaponTests : GameTest
{
    // A returning player who owns the weapon at the tier (0..2) and has it equipped.
    internal static void Equip(string weapon, int tier)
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

    // A weapon given a list of marked targets sends a shot at each of them at once.
    [Fact]
    public void EachMarkedTargetGetsAShot()
    {
        Equip("SingleScoop", 0);
        EnemyBehavior left = null, right = null;
        Hero hero = Level.Load(() =>
        {
            left = Level.Enemy<EnemyBehavior>("Left", 10f, 40f);
            right = Level.Enemy<EnemyBehavior>("Right", -10f, 40f);
        });
        EngineHost.Run(0.5f);
        var marked = new TargetPro.TargetList { new TargetPro.Target(left.transform), new TargetPro.Target(right.transform) };
        Assert.True(hero.currentWeapon.DischargeWeapon(marked));
        Assert.Equal(2, System.Linq.Enumerable.Count(Object.FindObjectsOfType<WelralinProjectile>(), p => p.IsFlying));
    }

    // A weapon mount takes off its weapon when it is given none, and puts it on again when it is given it back.
    [Fact]
    public void MountTakesItsWeaponOffAndOnAgain()
    {
        Hero hero = Level.Load();
        EngineHost.Run(0.5f);
        Weapon weapon = hero.currentWeapon;
        var mount = new GameObject("Mount").AddComponent<WeaponMountProxy>();
        mount.weaponToActivate = weapon;
        EngineHost.Run(0.1f);
        mount.weaponToActivate = null;
        EngineHost.Run(0.1f);
        Assert.False(weapon.gameObject.activeSelf);
        mount.weaponToActivate = weapon;
        EngineHost.Run(0.1f);
        Assert.True(weapon.gameObject.activeSelf);
        Assert.False(Logged("Exception"));
    }
}

public class BoomsicleTests : GameTest
{
    // The chance is the weapon's chance of a further blast where a blast hits an enemy.
    Hero LoadWithBoomsicle(int tier, out EnemyBehavior[] row, float chance = 1f)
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
        ((BoomsicleWeapon)hero.currentWeapon).explosionProbability = chance;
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

    [Fact]
    public void BlastChainsOnlyByItsChance()
    {
        LoadWithBoomsicle(2, out EnemyBehavior[] row, 0f);
        Do("tap FireButton");
        EngineHost.Run(2f);
        Assert.True(row[0].health <= 0f);
        Assert.Equal(1f, row[2].health);
        Assert.Equal(1f, row[3].health);
    }
}
