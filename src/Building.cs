/*
 * A town building on the planet's surface and the citizens who live in it. Its heading is the
 * angle of its position about the planet's centre, in the degrees of an enemy's heading. It gives
 * up one citizen at a time to a capture: ReturnCitizen takes that citizen back in, CheckOutCitizen
 * lets it go for good.
 */
using UnityEngine;
using System.Collections.Generic;

public class Building : MonoBehaviour
{
	public int buildingId;
	public int citizenCount = 1;
	[HideInInspector] public float heading;
	[HideInInspector] public List<Citizen> citizens = new List<Citizen>();
	[HideInInspector] public Citizen citizenOut;

	void Awake()
	{
		Vector3 position = transform.position;
		heading = Mathf.Repeat(Mathf.Atan2(-position.x, position.y) * Mathf.Rad2Deg, 360.0f);
	}

	public bool CanGiveCitizen()
	{
		return citizens.Count > 0 && (citizenOut == null || citizenOut.isGone);
	}

	public Citizen TakeCitizen()
	{
		if (!CanGiveCitizen()) return null;
		citizenOut = citizens[citizens.Count - 1];
		citizens.Remove(citizenOut);
		return citizenOut;
	}

	public void TakeIn(Citizen citizen)
	{
		citizen.transform.position = transform.position;
		citizens.Add(citizen);
		CitizenManager.Instance.ReturnCitizen(citizen);
	}

	public void ReturnCitizen()
	{
		if (citizenOut == null) return;
		TakeIn(citizenOut);
		citizenOut = null;
	}

	public void CheckOutCitizen(Citizen citizen)
	{
		if (citizen == citizenOut) citizenOut = null;
		citizen.MarkGone();
	}
}
