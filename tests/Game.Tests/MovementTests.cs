using UnityEngine;
using Xunit;

// Job 50: the background layers turn with the truck as it drives around the planet.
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
}
