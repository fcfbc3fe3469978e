/*
 * Totem attack that fires one pooled disc per DoFire call, cycling through a list of projectile
 * prefabs, and ignores trigger contacts from its own discs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBehavior_Attack_Totem : EnemyBehavior_Attack 
{
	//--------------------------------------
	// PUBLIC VARIABLES
	//--------------------------------------
	public List<Transform> totemProjectiles;

	//--------------------------------------
	// PROTECTED VARIABLES
	//--------------------------------------
	private int numFired;

	//--------------------------------------
	// PRIVATE FUNCTIONS
	//--------------------------------------
	protected override IEnumerator DoFire ()
	{
		if(fire != null)
		{
			// PlayQueued starts the firing clip once the current animation ends instead of cutting
			// it off.
			childMesh.animation.PlayQueued(firingAnimationName);
		}
		Transform spawnPoint = projectileSpawnPoint == null? gameObject.transform : projectileSpawnPoint;
		// numFired picks the prefab by remainder: with three prefabs, shots 0, 1, 2, 3 use entries
		// 0, 1, 2, 0; an empty list makes the modulo throw.
		Transform newProjectile = PoolManager.Pools["EnemyProjectiles"].Spawn(totemProjectiles[numFired%totemProjectiles.Count],
		                                                                      spawnPoint.position,
		                                                                      spawnPoint.rotation);
		EnemyProjectile_TotemDisc eProjectile = newProjectile.gameObject.GetComponent<EnemyProjectile_TotemDisc>();
		if(eProjectile != null)
		{
			eProjectile.Init(transform.rotation.eulerAngles.z);
		}
		numFired++;
		yield return null;
	}

	protected override void OnTriggerEnter(Collider other) 
	{

		// Objects whose name contains totemProjectile are skipped, so the totem's own discs never
		// reach the base trigger handling.
		if(other.name.Contains("totemProjectile"))
		{
			return;
		}

		base.OnTriggerEnter(other);
	}

}
