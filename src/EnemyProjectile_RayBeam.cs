/*
 * The prototype boss's ray beam: FinishBeam stops it hurting the hero before the boss returns it to
 * the pool.
 */
using UnityEngine;

public class EnemyProjectile_RayBeam : EnemyProjectile_Beam
{
	public void FinishBeam()
	{
		canUpdate = false;
	}
}
