/*
 * Each test builds a level through Level.Load and puts one attacking enemy over the truck at a
 * heading in degrees. It then sends the enemy DoFiring and runs the engine a few seconds before
 * checking the outcome. Health is read through PlayerLoadout.OnPlayerHealthChanged, which the
 * constructor subscribes and Dispose removes. Hit counts come from the Hero's static events, each
 * subscribed only around the firing. Enemies come either from Gunner, which puts an attack
 * component on a generic enemy and loads its projectile from Resources, or from FromPrefab, which
 * instantiates a level prefab.
 */
using UnityEngine;
using Xunit;

// Enemies fire from the pool at the hero, who is slowed by gloop, and loses health to rockets and beams.
public class EnemyShotTests : GameTest
{
    /// <summary>
    /// This stays -1 until the first health report, so an assert on it fails if no hit landed.
    /// </summary>
    int health = -1;

    void OnHealth(int remaining) { health = remaining; }

    public EnemyShotTests()
    {
        PlayerLoadout.OnPlayerHealthChanged += OnHealth;
    }

    public override void Dispose()
    {
        // The handler is removed before base.Dispose so that the static event no longer holds this
        // finished test and cannot write its field during later tests.
        PlayerLoadout.OnPlayerHealthChanged -= OnHealth;
        base.Dispose();
    }

    /// <summary>
    /// The projectile prefab is loaded by name from the EnemyProjectiles folder of Resources, so
    /// prefab must name a resource there.
    /// </summary>
    static T Gunner<T>(string prefab, float heading = 0f) where T : EnemyBehavior_Attack
    {
        T enemy = Level.Enemy<T>("Gunner", heading, 40f, 5f);
        enemy.projectilePrefab = Resources.Load<Transform>("EnemyProjectiles/" + prefab);
        return enemy;
    }

    [Fact]
    public void GloopBombSlowsTheHeroWithoutHarm()
    {
        EnemyBehavior_Attack_Scrambles scrambles = null;
        Hero hero = Level.Load(() =>
        {
            // Its left bomb, fired four degrees to the left, falls on the truck.
            scrambles = Gunner<EnemyBehavior_Attack_Scrambles>("ScramblesBallBomb", -4f);
            Animation anim = scrambles.childMesh.animation;
            // Empty clips are registered under each of these names, and two of those names are
            // then given as the firing animation names.
            foreach (string clip in new[] { "fire", "fire1", "reload" }) anim.AddClip(new AnimationClip(), clip);
            scrambles.firingAnimationName = "fire";
            scrambles.firingAnimationName1 = "fire1";
            // Both right weapon points share one child half a unit right of the enemy and one
            // below it, and both left points share a mirrored child, so each bomb leaves from one
            // of two places.
            scrambles.weaponPoint_1 = scrambles.weaponPoint_2 = Level.Child(scrambles.gameObject, "right", new Vector3(0.5f, -1f, 0f)).transform;
            scrambles.weaponPoint_3 = scrambles.weaponPoint_4 = Level.Child(scrambles.gameObject, "left", new Vector3(-0.5f, -1f, 0f)).transform;
        });
        // This is the speed weight before any hit. Gloop is expected to halve it for a while and
        // then restore it exactly.
        float normalWeight = hero._speedWeight;
        int gloops = 0;
        Hero.OnHeroHitWithScramblesBombHandler onGloop = () => gloops++;
        Hero.OnHeroHitWithScramblesBomb += onGloop;

        scrambles.SendMessage("DoFiring");
        EngineHost.Run(3f);
        Hero.OnHeroHitWithScramblesBomb -= onGloop;

        Assert.Equal(1, gloops);
        Assert.Equal(0.5f * normalWeight, hero._speedWeight);
        Assert.Equal(PlayerLoadout.START_HEALTH, PlayerLoadout.Instance.GetPlayerHealth());
        // Three more seconds let the slowdown wear off, and the weight must then be back to the
        // value saved before the hit.
        EngineHost.Run(3f);
        Assert.Equal(normalWeight, hero._speedWeight);
    }

    [Fact]
    public void PunkRocketHitsTheHeroAsARocket()
    {
        EnemyBehavior_Attack_PunkRockIT punk = null;
        Level.Load(() =>
        {
            punk = Gunner<EnemyBehavior_Attack_PunkRockIT>("PunkMissile", -5f); // its left rocket falls on the truck
            Animation anim = punk.childMesh.animation;
            foreach (string clip in new[] { "idle", "fire", "reload", "fire_1", "fire_2", "fire_3" }) anim.AddClip(new AnimationClip(), clip);
            punk.weaponPoint_L = Level.Child(punk.gameObject, "left", new Vector3(-0.5f, -1f, 0f)).transform;
            punk.weaponPoint_R = Level.Child(punk.gameObject, "right", new Vector3(0.5f, -1f, 0f)).transform;
        });
        int rockets = 0;
        Hero.OnHeroHitWithPunkRocketHandler onRocket = () => rockets++;
        Hero.OnHeroHitWithPunkRocket += onRocket;

        punk.SendMessage("DoFiring");
        EngineHost.Run(4f);
        Hero.OnHeroHitWithPunkRocket -= onRocket;

        Assert.Equal(1, rockets);
        // One rocket hit brings health to 2, as reported through OnHealth. The beam, Peaboty and
        // totem tests expect the same value after their single hit.
        Assert.Equal(2, health);
    }

    [Fact]
    public void RayBeamHurtsTheHeroBelowUntilPutAway()
    {
        EnemyBehavior_Attack_Ray ray = null;
        Level.Load(() =>
        {
            // The hover curve goes in first, ahead of the enemy whose animation step names Hover
            // as its target.
            Level.HoverCurve();
            ray = Gunner<EnemyBehavior_Attack_Ray>("RayBeam");
            ray.childMesh.animation.AddClip(new AnimationClip(), "idle");
            ray.gameObject.AddComponent<AnimationStepSequence>();
            ray.gameObject.AddComponent<AnimationStep>().animationStepVO = new AnimationStepVO { name = "Step 0", animationTargetName = "Hover", repeatCount = -1 };
        });
        ray.SetProps(0, ray.GetComponent<AnimationStepSequence>(), 0f, 40f, 0, 0, "Ray", false);
        Assert.Null(Object.FindObjectOfType<EnemyProjectile_Beam>()); // made when it arrives, kept put away

        ray.SendMessage("DoFiring");
        EngineHost.Run(0.5f);
        Assert.Equal(2, health);

        // No engine step runs between EndFiring and the check, so putting the beam away must take
        // effect within that message.
        ray.SendMessage("EndFiring");
        Assert.Null(Object.FindObjectOfType<EnemyProjectile_Beam>());
    }

    // An enemy of the level's prefab over the truck, at the heading (degrees) and height.
    static T FromPrefab<T>(string prefab, float heading, float height) where T : EnemyBehavior
    {
        // The rotation about z sets the heading. Vector3.up turned by it and scaled by the height
        // gives the spawn point, so heading 30 and height 31 give about (-15.5, 26.8, 0).
        Quaternion rotation = Quaternion.Euler(0f, 0f, heading);
        return ((GameObject)Object.Instantiate(Resources.Load<GameObject>("Enemies/" + prefab), rotation * Vector3.up * height, rotation)).GetComponent<T>();
    }

    [Fact]
    public void PeabotyTwinShotHitsTheHero()
    {
        EnemyBehavior_Attack_PewPew peaboty = null;
        Level.Load(() => peaboty = FromPrefab<EnemyBehavior_Attack_PewPew>("Peaboty", 4f, 40f)); // its left shot falls on the truck

        peaboty.SendMessage("DoFiring");
        // Both shots must exist as soon as DoFiring returns, before any frame runs.
        Assert.Equal(2, Object.FindObjectsOfType<EnemyProjectile_MingProjectile>().Length);
        EngineHost.Run(2f);
        Assert.Equal(2, health);
    }

    [Fact]
    public void TotemDiscRollsRoundThePlanetIntoTheHero()
    {
        EnemyBehavior_Attack_Totem totem = null;
        Level.Load(() => totem = FromPrefab<EnemyBehavior_Attack_Totem>("Peaboty2", 30f, 31f)); // low, beside the truck

        totem.SendMessage("DoFiring");
        EngineHost.Run(2f);
        Assert.Equal(2, health);
    }
}
