/*
 * Announces itself through the static OnPlanetGravityBeacon event in Start, so listeners
 * subscribed before then receive this attractor.
 */
using UnityEngine;

public class PlanetGravityAttractor : FauxGravityAttractor 
{
    public delegate void PlanetGravityBeaconHandler(FauxGravityAttractor inAttractor);
    public static event PlanetGravityBeaconHandler OnPlanetGravityBeacon;
    
    void Start()
	{
        // Announce Planet Gravity
        if (OnPlanetGravityBeacon != null)
        {
            OnPlanetGravityBeacon(this);
        }
	}
}
