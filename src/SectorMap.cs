using UnityEngine;

// The sector map screen: when it opens it counts the stars of every planet and reports them.
public class SectorMap : MonoBehaviour
{
	public delegate void StarCountHandler(int total, int earned);
	public static event StarCountHandler StarCountUpdated;

	void Start()
	{
		GameSettings.Instance.Setup();

		int total = 0;
		int earned = 0;
		foreach (SectorDataVO sector in Galaxy.sectors.Values)
		{
			foreach (PlanetDataVO planet in sector.planets.Values)
			{
				// Zalvano planets give no stars.
				if (planet.id.Contains("ARB"))
					continue;
				total += 3;
				earned += ScoreManager.GetStoredPlanetStars(sector.id, planet.id);
			}
		}

		GameDataManager.SetEarnedStars(earned);
		if (StarCountUpdated != null)
			StarCountUpdated(total, earned);
	}
}
