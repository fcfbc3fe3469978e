using UnityEngine;
using Xunit;

// Jobs 27, 28 and 50: the throttle drives the truck around the planet and the jump button lifts it, gravity holding
// it to the ground throughout; the background layers turn with it.
public class MovementTests : GameTest
{
    static float Heading(Transform t) { return Mathf.Atan2(-t.position.x, t.position.y) * Mathf.Rad2Deg; }

    [Fact]
    public void TruckDrivesAndJumpsHeldToThePlanet()
    {
        Hero hero = Level.Load();
        Transform truck = hero.truckRef;
        EngineHost.Run(0.5f);

        Do("hold RightButton 2");
        Assert.True(Heading(truck) > 5f);
        Assert.InRange(truck.position.magnitude, Level.Radius + 0.4f, Level.Radius + 0.6f);
        Assert.True(Vector3.Angle(truck.up, truck.position) < 1f);

        Do("tap JumpButton");
        EngineHost.Run(0.3f);
        Assert.True(truck.position.magnitude > Level.Radius + 1f);
        EngineHost.Run(2f);
        Assert.InRange(truck.position.magnitude, Level.Radius + 0.4f, Level.Radius + 0.6f);
        Assert.False(hero.IsJumping());
    }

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
}
