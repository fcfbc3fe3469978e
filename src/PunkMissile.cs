/*
 * PunkRockIT's rocket: a side shot whose object is tagged "Damage", so the hero's own trigger takes
 * the hit and tells it apart as a rocket.
 */
using UnityEngine;

public class PunkMissile : EnemyProjectile_Side
{
	public void SetSide(MissileSide inSide, float inHeading)
	{
		Init(inSide, inHeading);
	}
}
