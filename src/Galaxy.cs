/*
 * Holds the loaded galaxy as a static map from sector id to sector, each with its own map of
 * planets, and answers lookups and unlock changes against it. Initialize must run once on the
 * deserialized GalaxyDataVO before any lookup. Its first pass fills both maps, copies the sector
 * name and id onto each planet, loads saved unlock and score state, and registers objectives and
 * scores. Its second pass turns each planet's connection strings into planet references, which
 * works only once every sector is already in the map. UnlockConnectedPlanets and
 * SetPromoPlanetUnlocks then change CanPlay on these shared planet objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Galaxy
{
	/// <summary>
	/// Static, so every Galaxy instance shares it. Initialize uses Add, so a second call with the
	/// same sector ids throws ArgumentException.
	/// </summary>
	public static Dictionary<string, SectorDataVO> sectors = new Dictionary<string, SectorDataVO>();
	/// <summary>
	/// Separator for connection ids written as sector_planet.
	/// </summary>
	private static char[] planetSplit = new char[]{'_'};
	
	/// <summary>
	/// Initialize sets this to the first planet read when none is set yet, and makes that planet
	/// playable.
	/// </summary>
	private static PlanetDataVO currentPlanetData;
    /// <summary>
    /// Per instance: after promo planets have been unlocked while a promotion was live,
    /// SetPromoPlanetUnlocks does nothing more.
    /// </summary>
    private bool alreadyUnlockedPromoPlanets;

    public static PlanetDataVO CurrentPlanetData
    {
        set { currentPlanetData = value; }
        get { return currentPlanetData; }
    }

    public void Initialize(GalaxyDataVO galaxyData)
    {        
        foreach (SectorDataVO sectorData in galaxyData.tempSectorList)
        {
            sectors.Add(sectorData.id, sectorData);
            foreach (PlanetDataVO planetData in sectorData.tempPlanetList)
            {
                // These must be set before Init and before any CanPlay write, since both pass
                // sectorId to GameDataManager.
                planetData.sectorName = sectorData.name;
                planetData.sectorId = sectorData.id;
                // Init runs only when scoreTargets is non-null; otherwise the saved unlock and
                // high score are not loaded here.
                if(planetData.scoreTargets != null) {
                    planetData.planetScore.SetScoreTargets(planetData.scoreTargets);
                    planetData.Init();
                }
                
                // The first planet in document order becomes current. Setting CanPlay also stores
                // the unlock through GameDataManager.
                if (currentPlanetData == null)
                {
                	currentPlanetData = planetData;
                	currentPlanetData.CanPlay = true;
                }
                
                // A duplicate planet id within one sector makes Add throw.
                sectorData.planets.Add(planetData.id, planetData);
                ObjectiveManager.Instance.AddLevelObjectives(planetData);
                ScoreManager.Instance.SetPlanetDataVO(sectorData.id, planetData.id, planetData.planetScore);
            }
        }

        // Connections are resolved in a separate pass because a connection may name a planet in a
        // sector that is read later.
        foreach (KeyValuePair<string, SectorDataVO> pair in sectors)
        {
            foreach(KeyValuePair<string, PlanetDataVO> pair2 in pair.Value.planets)
            {                
                foreach(string connectionString in pair2.Value.connection_strings)
                {
                    // A connection string that matches no planet gives null, and that null is
                    // still added to connections.
                    PlanetDataVO planetData = GetPlanetInformation(connectionString);
                    pair2.Value.connections.Add(planetData);
                }
            }
        }

        string lastPlanet = GameDataManager.GetLastPlanet();
        if (lastPlanet == string.Empty)
        {
            lastPlanet = galaxyData.defaultPlanet;
        }
	}
	
	/// <summary>
	/// Splits the id on '_' and matches the sector id first, then the planet id within that sector.
	/// For example, "s01_p03" becomes "s01" and "p03". Returns null when nothing matches. An id
	/// without an underscore gives a one-element array, so planetArray[1] throws
	/// IndexOutOfRangeException as soon as a sector id matches.
	/// </summary>
	public static PlanetDataVO GetPlanetInformation(string inConnectionId)
	{		
		string[] planetArray = inConnectionId.Split(planetSplit);

		foreach (KeyValuePair<string, SectorDataVO> pair in sectors)
		{
            if (planetArray[0] == pair.Value.id)
			{
				foreach (KeyValuePair<string, PlanetDataVO> pair2 in pair.Value.planets)
				{
					if (planetArray[1] == pair2.Value.id)
					{
						return pair2.Value;
					}
				}
			}
		}
		
		return null;
	}

    /// <summary>
    /// Gets the planet information.
    /// </summary>
    /// <returns>The planet information.</returns>
    /// <param name="inSectorId">In sector identifier.</param>
    /// <param name="inPlanetId">In planet identifier.</param>
    public static PlanetDataVO GetPlanetInformation(string inSectorId, string inPlanetId)
    {
        // Any failure, such as an unknown sector or planet key (KeyNotFoundException) or a null
        // id, is turned into a null result.
        try
        {
            return sectors[inSectorId].planets[inPlanetId];
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Finds the planet and return it
    /// </summary>
    /// <returns>The planet.</returns>
    /// <param name="inPlanetId">In planet identifier.</param>
	public PlanetDataVO FindPlanet(string inPlanetId)
	{ 
		//search all sectors
		foreach (KeyValuePair<string, SectorDataVO> sector in sectors)
		{
			// search all planets in a sector         
			foreach (KeyValuePair<string, PlanetDataVO> planet in sector.Value.planets)
			{
				// Matches on the planet key alone. If two sectors share a planet id, whichever
				// sector is enumerated first wins, and Dictionary enumeration order is not
				// specified.
				if (planet.Key == inPlanetId)
				{
					return planet.Value;
				}				
			}
		}
		
		return null;
	}

    public PlanetDataVO GetCurrentPlanet()
    {
        return currentPlanetData;
    }

    /// <summary>
    /// Based on the planetId and sectorId, unlock its connected planets
    /// </summary>
    /// <param name="sectorId"></param>
    /// <param name="planetId"></param>
    public void UnlockConnectedPlanets(string sectorId, string planetId)
    {
        // Throws KeyNotFoundException for an unknown sector or planet id.
        SectorDataVO sector = sectors[sectorId];
        PlanetDataVO planet = sector.planets[planetId];
        for (int i = 0; i < planet.connections.Count; i++)
        {
            bool isPromoActive = GameSettings.Instance.GetIsPromotionLive();
            PlanetDataVO theOtherPlanet = planet.connections[i];
            // Only planets that are not yet playable change their unlock state. A promo planet
            // stays locked while no promotion is live, and any other newly unlocked planet gets
            // hasDrawn false. A planet that is already playable just gets hasDrawn true.
            if (theOtherPlanet.CanPlay == false) //first time unlocking
            {
                if (theOtherPlanet.promo == true && isPromoActive == false)
                {
                    Debug.Log("setting " + theOtherPlanet.id + " to NOT CanPlay");
                    // Assigning false still goes through the CanPlay setter, so the locked state
                    // is written to GameDataManager again.
                    theOtherPlanet.CanPlay = false;
                }
                else
                {
                    theOtherPlanet.CanPlay = true;
                    theOtherPlanet.hasDrawn = false;
                }
            }
            else
            {
                theOtherPlanet.hasDrawn = true;
            }
        }
    }
	
    /// <summary>
    /// Sets every promo planet's CanPlay to isPromoActive. After one call with true, later calls
    /// return at once, so promo planets are not relocked. Calls with false leave the flag clear and
    /// can repeat.
    /// </summary>
    public void SetPromoPlanetUnlocks(bool isPromoActive)
    {
        if(alreadyUnlockedPromoPlanets)
            return;

        // search all sectors for promos
        foreach (KeyValuePair<string, SectorDataVO> sector in sectors)
        {
            SectorDataVO sectorData = sector.Value;

            // search all planets in a sector for promo planets   
            foreach (KeyValuePair<string, PlanetDataVO> planet in sectorData.planets)
            {
                PlanetDataVO planetData = planet.Value;
                if (planetData.promo == true)
                {
                    if (isPromoActive)
                    {
                        planetData.CanPlay = true;
                    }
                    else
                    {
                        planetData.CanPlay = false;
                    }
                }
            }
        }

        if(isPromoActive)
        {
            alreadyUnlockedPromoPlanets = true;
        }
    }
}
