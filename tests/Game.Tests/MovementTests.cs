using UnityEngine;
using Xunit;

// The background layers turn with the truck as it drives around the planet; the truck on roofs and the ground.
public class MovementTests : GameTest
{
    static float Heading(Transform t) { return Mathf.Atan2(-t.position.x, t.position.y) * Mathf.Rad2Deg; }

    [Fact]
    public void BackgroundTurnsAtHalfTheHerosTurn()
    {
        Transform layer = null;
        Hero hero = Level.Load(() =>
        {
            layer = new GameObject("Hills").transform;
            layer.position = new Vector3(0f, 60f, 20f);
            layer.gameObject.AddComponent<Parallax>();
        });
        EngineHost.Run(0.5f);
        float start = Heading(hero.truckRef);

        Do("hold RightButton 2");
        float turn = Heading(hero.truckRef) - start;
        Assert.True(turn > 5f);
        Assert.InRange(Heading(layer), turn * 0.5f - 0.5f, turn * 0.5f + 0.5f);
    }

    // A roof (a flat obstacle that the truck rolls on top of) lying on the planet at the heading (degrees).
    static void Roof(string name, float heading)
    {
        var roof = new GameObject(name) { tag = "TopObstacle" };
        roof.transform.rotation = Quaternion.Euler(0f, 0f, heading);
        roof.transform.position = roof.transform.rotation * Vector3.up * 29.8f;
        roof.AddComponent<BoxCollider>().size = new Vector3(2f, 0.5f, 2f);
        roof.AddComponent<PRINORIAObstacle>().collisionFace = PRINORIAObstacle.CollisionFace.Top;
    }

    // The highest the truck goes in the seconds, with the jump button tapped at each of the times.
    static float HighestAfterJumps(Transform truck, float seconds, params float[] taps)
    {
        float highest = 0f;
        for (float t = 0f; t < seconds; t += 0.05f)
        {
            if (System.Array.Exists(taps, tap => Mathf.Abs(tap - t) < 0.025f)) Do("tap JumpButton");
            EngineHost.Run(0.05f);
            highest = Mathf.Max(highest, truck.position.magnitude);
        }
        return highest;
    }

    // Driving over two roofs side by side, the truck touches the second before it leaves the first; off them, it is on
    // the ground only, so a jump lifts it once and a second tap in the air does not lift it again.
    [Fact]
    public void TruckOffTwoRoofsJumpsOnlyFromTheGround()
    {
        Hero hero = Level.Load(() => { Roof("Roof1", 0f); Roof("Roof2", 4f); });
        EngineHost.Run(0.5f);
        Do("hold RightButton 1");
        Assert.True(Heading(hero.truckRef) > 12f); // past both roofs
        EngineHost.Run(0.5f);
        float once = HighestAfterJumps(hero.truckRef, 1.5f, 0f);
        float twice = HighestAfterJumps(hero.truckRef, 1.5f, 0f, 0.3f);
        Assert.InRange(twice, once - 0.05f, once + 0.05f);
    }
}
