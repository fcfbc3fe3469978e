/*
 * Builds a planet and a rock by hand, with no scene loaded, then lets the attractor pull the rock
 * for three seconds.
 */
using UnityEngine;
using Xunit;

// Bodies on the round planet fall to its surface and rest there, turned upright.
public class GravityTests : GameTest
{
    [Fact]
    public void BodyFallsToThePlanetAndRestsUprightOnIt()
    {
        var planet = new GameObject("Planet") { tag = "WorldObject" };
        planet.AddComponent<SphereCollider>().radius = 30f;
        var attractor = planet.AddComponent<PlanetGravityAttractor>();

        var rock = new GameObject("Rock");
        rock.transform.position = new Vector3(30f, 5f, 0f);
        rock.AddComponent<SphereCollider>();
        rock.AddComponent<FauxGravityBody>().m_Attractor = attractor;

        EngineHost.Run(3f);

        // The range lies just under 30.5: the planet's radius of 30 plus the default 0.5 radius of
        // the rock's collider.
        Assert.InRange(rock.transform.position.magnitude, 30.3f, 30.5f);
        Assert.Equal(1, rock.GetComponent<FauxGravityBody>().Grounded);
        // The planet sits at the origin, so upright means the rock's up axis points along its own
        // position.
        Assert.True(Vector3.Angle(rock.transform.up, rock.transform.position) < 1f);
    }
}
