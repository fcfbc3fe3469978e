using UnityEngine;
using Xunit;

// The effects that move what they are put on: a shake when an enemy is shot down, a bob about one axis.
public class EffectsTests : GameTest
{
    // Scenery over the planet shakes about where it stands when an enemy over the truck is shot down.
    [Fact]
    public void SceneryShakesAboutItsPlace()
    {
        Transform scenery = null;
        Level.Load(() =>
        {
            Level.Enemy<EnemyBehavior>("Chip", 0f, 40f).gameObject.AddComponent<Level.Stepper>();
            scenery = new GameObject("Scenery").transform;
            scenery.position = new Vector3(5f, 45f, 10f);
            var shaker = new GameObject("Shaker").AddComponent<ShakePosition>();
            shaker.transformToShake = scenery;
        });
        Vector3 place = scenery.position;
        EngineHost.Run(0.5f);
        Do("tap FireButton");
        float farthest = 0f;
        for (int i = 0; i < 60; i++)
        {
            EngineHost.Step();
            farthest = Mathf.Max(farthest, Vector3.Distance(scenery.position, place));
        }
        Assert.InRange(farthest, 0.001f, 0.1f);
    }

    // A bob about the y axis leaves the object's turn about z (its heading on the planet) as it was.
    [Fact]
    public void BobKeepsTheOtherAxes()
    {
        EnemyBehavior enemy = null;
        Level.Load(() => enemy = Level.Enemy<EnemyBehavior>("Chip", 30f, 40f));
        var bob = enemy.gameObject.AddComponent<RotationBob>();
        bob.axis = RotationBob.BobAxis.YAxis;
        bob.angle = 20f;
        bob.bobWeight = 1f;
        EngineHost.Run(1f);
        Assert.InRange(Mathf.DeltaAngle(enemy.transform.eulerAngles.y, 20f * Mathf.Sin(Time.time)), -0.5f, 0.5f);
        Assert.InRange(Mathf.DeltaAngle(enemy.transform.eulerAngles.z, 30f), -0.1f, 0.1f);
    }
}
