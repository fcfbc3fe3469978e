using UnityEngine;
using System.Collections.Generic;

// The sector map screen: when it opens it counts the stars of every planet and reports them, and shows each planet as a
// button under it, with the stars kept for it. A planet that can be played loads its level through the loading screen.
public class SectorMap : MonoBehaviour
{
	public delegate void StarCountHandler(int total, int earned);
	public static event StarCountHandler StarCountUpdated;

	public float planetSpacing = 400f;

	private Dictionary<GameObject, PlanetDataVO> planetButtons = new Dictionary<GameObject, PlanetDataVO>();

	void Start()
	{
		GameSettings.Instance.Setup();

		int total = 0;
		int earned = 0;
		foreach (SectorDataVO sector in Galaxy.sectors.Values)
		{
			foreach (PlanetDataVO planet in sector.planets.Values)
			{
				GameObject button = AddPlanetButton(planet);
				// Zalvano planets give no stars.
				if (planet.id.Contains("ARB"))
					continue;
				int stars = ScoreManager.GetStoredPlanetStars(sector.id, planet.id);
				button.GetComponent<UILabel>().text += " " + stars + "/3 stars";
				total += 3;
				earned += stars;
			}
		}

		GameDataManager.SetEarnedStars(earned);
		if (StarCountUpdated != null)
			StarCountUpdated(total, earned);
	}

	// A label named after the planet, in a row on this object's layer, that sends OnPlanetClick here when tapped.
	GameObject AddPlanetButton(PlanetDataVO planet)
	{
		GameObject button = new GameObject(planet.name);
		button.layer = gameObject.layer;
		button.transform.parent = transform;
		button.transform.localPosition = new Vector3((planetButtons.Count - 1) * planetSpacing, 0f, 0f);
		button.AddComponent<UILabel>().text = planet.name;
		button.AddComponent<BoxCollider>().size = new Vector3(planetSpacing * 0.75f, 100f, 1f);
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "OnPlanetClick";
		planetButtons[button] = planet;
		return button;
	}

	// Only a planet that can be played responds, or every planet where the settings show them all.
	void OnPlanetClick(GameObject button)
	{
		PlanetDataVO planet = planetButtons[button];
		if (!planet.CanPlay && !GameSettings.Instance.ShowAllPlanets)
			return;

		Galaxy.CurrentPlanetData = planet;
		GameDataManager.SetLastPlanet(planet.id);
		PRINORIA_LevelLoadStarter levelLoadStarter = GetComponent<PRINORIA_LevelLoadStarter>();
		levelLoadStarter.destination = planet.scene;
		levelLoadStarter.StartLoad();
	}
}
