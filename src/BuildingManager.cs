/*
 * Looks after the scene's buildings and their citizens. PopulateBuildings fills every Building with
 * named citizens made by the CitizenManager and reports the count through OnCitizensCounted.
 * Captures take citizens from buildings and give them back; once every citizen is gone for good
 * OnCitizensAllGone is raised.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingManager : MonoBehaviour
{
	public delegate void CitizensAllGoneHandler();
	public static event CitizensAllGoneHandler OnCitizensAllGone;

	public delegate void CitizensCountedHandler(int inCount);
	public static event CitizensCountedHandler OnCitizensCounted;

	/// <summary>
	/// Cached by Instance; the lookup repeats whenever this is null or its object has been
	/// destroyed, since a destroyed Unity object tests false.
	/// </summary>
	private static BuildingManager instance;
	private List<Building> buildings = new List<Building>();
	private List<Citizen> citizens = new List<Citizen>();

	public static BuildingManager Instance
	{
		get
		{
			if (!instance) instance = (BuildingManager)FindObjectOfType(typeof(BuildingManager));
			return instance;
		}
	}

	void OnEnable()
	{
		// The subscription lives only while enabled, so a disabled manager never raises
		// OnCitizensAllGone.
		Citizen.OnCitizenCaptureEnd += NoteCitizenCaptureEnd;
	}

	void OnDisable()
	{
		Citizen.OnCitizenCaptureEnd -= NoteCitizenCaptureEnd;
	}

	public void PopulateBuildings()
	{
		CitizenManager citizenManager = CitizenManager.Instance;
		// Prefabs come from the World only when the CitizenManager has none and a World exists.
		if ((citizenManager.citizenPrefabs == null || citizenManager.citizenPrefabs.Count == 0) && World.Instance != null)
		{
			citizenManager.citizenPrefabs = World.Instance.GetCitizenPrefabs();
		}

		// Each call rebuilds both of the manager's lists from the scene's current buildings.
		buildings = new List<Building>((Building[])FindObjectsOfType(typeof(Building)));
		citizens = new List<Citizen>();
		foreach (Building building in buildings)
		{
			for (int i = 0; i < building.citizenCount; i++)
			{
				Citizen citizen = citizenManager.CreateNewCitizen(building.transform);
				citizen.name = CitizenNameFactory.Instance.GetUniqueNeutralName();
				// Hidden until a capture calls StartCapture.
				citizen.gameObject.SetActive(false);
				building.citizens.Add(citizen);
				citizens.Add(citizen);
			}
		}

		// The count spans all buildings: three buildings with citizenCount 2 report 6.
		if (OnCitizensCounted != null) OnCitizensCounted(citizens.Count);
	}

	public Building GetBuildingById(int inBuildingId)
	{
		return buildings.Find(building => building.buildingId == inBuildingId);
	}

	public Citizen TakeCitizenFromBuilding(Building inBuilding)
	{
		// A null building, or one that can't give, returns null and captures nothing.
		Citizen citizen = inBuilding != null ? inBuilding.TakeCitizen() : null;
		if (citizen != null) CitizenManager.Instance.CaptureCitizen(citizen);
		return citizen;
	}

	public void ReturnCitizen(Building inBuilding)
	{
		inBuilding.ReturnCitizen();
	}

	// A citizen dropped by a fleeing enemy goes into the building nearest to where it fell.
	public void ReturnCitizen(Vector3 inPosition, Citizen inCitizen)
	{
		Building closest = null;
		foreach (Building building in buildings)
		{
			// Clearing citizenOut on whichever building lent the citizen lets that building give a
			// citizen again.
			if (building.citizenOut == inCitizen) building.citizenOut = null;
			// Squared distances order the same as distances and skip the square root.
			if (closest == null || (building.transform.position - inPosition).sqrMagnitude < (closest.transform.position - inPosition).sqrMagnitude)
			{
				closest = building;
			}
		}
		closest.TakeIn(inCitizen);
	}

	public Building FindClosestBuildingInEnemyPath(EnemyBehavior inEnemy)
	{
		// DeltaAngle wraps around 360, so an enemy heading 350 and a building at 10 are 20 degrees
		// apart, not 340.
		float enemyHeading = inEnemy.heading.eulerAngles.z;
		Building closest = null;
		foreach (Building building in buildings)
		{
			// Buildings that can't give are skipped; if none can, the result is null.
			if (building.CanGiveCitizen() && (closest == null ||
				Mathf.Abs(Mathf.DeltaAngle(enemyHeading, building.heading)) < Mathf.Abs(Mathf.DeltaAngle(enemyHeading, closest.heading))))
			{
				closest = building;
			}
		}
		return closest;
	}

	void NoteCitizenCaptureEnd(bool isCaptured)
	{
		// Only a capture ending with the citizen taken counts, and the non-empty check stops an
		// unpopulated town from reporting all gone.
		if (isCaptured && citizens.Count > 0 && citizens.TrueForAll(citizen => citizen.isGone) && OnCitizensAllGone != null)
		{
			OnCitizensAllGone();
		}
	}
}
