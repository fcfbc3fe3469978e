/*
 * Base enemy attack: Awake sets up an optional firing animation state, and each DoFiring call,
 * when a projectile prefab is assigned, starts the DoFire coroutine. DoFire queues the firing
 * clip, spawns a projectile from the EnemyProjectiles pool at the spawn point and plays fire
 * audio. Subclasses change the shot by overriding SetupFiringElements, DoFire and CanFire.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyBehavior_Attack : EnemyBehavior
{
	private static String PROJECTILE_SPAWNPOOL = "EnemyProjectiles";
	public Transform projectilePrefab; // the projectile we want to fire
	public Transform projectileSpawnPoint; // shoot from original object if none
	
	// Animation related
	public String firingAnimationName;
	public String mixingTransformName;
	protected AnimationState fire;
	
	public virtual void DoFiring()
	{
		if (CanFire())
		{
			StartCoroutine ("DoFire");
		}
	}
	
	public virtual void EndFiring()
	{
		// Stopping by name only affects coroutines started with the same string, which matches how
		// DoFiring starts DoFire.
		StopCoroutine ("DoFire");
		if (childMesh.animation.GetClip("idle") != null) {
			childMesh.animation.Play ("idle");
        }
        AudioManager.StopAudio(name);
	}
	
	public virtual bool CanFire ()
	{
		if (projectilePrefab != null)
		{
			return true;
		}
		return false;
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		
		SetupFiringElements();
	}
	
	protected virtual void SetupFiringElements()
	{
		// The state is set up only for a non-empty name with a matching clip; otherwise fire stays
		// null and DoFire skips the animation.
		if (firingAnimationName != null 
			&& firingAnimationName != string.Empty 
			&& childMesh.animation[firingAnimationName] != null)
		{
			
			{
				fire = childMesh.animation[firingAnimationName];
		
				if (mixingTransformName != string.Empty)
				{
					Transform mixer = transform.Find(mixingTransformName);
					if (mixer != null)
					{	
						fire.AddMixingTransform(mixer);
					}
				}
				
				// Layer 10 with Blend mode lets the firing clip play over lower-layer clips,
				// limited to the mixing transform's hierarchy when one is found.
				fire.layer = 10;
				fire.blendMode = AnimationBlendMode.Blend;
			}
		}
	}
	
	protected virtual IEnumerator DoFire ()
	{
		if (fire != null)
		{
			childMesh.animation.PlayQueued(firingAnimationName);
		}
		
		Transform spawnPoint = (projectileSpawnPoint == null) 
			? gameObject.transform 
				: projectileSpawnPoint;
		
		Transform newProjectile = PoolManager.Pools[PROJECTILE_SPAWNPOOL].Spawn(projectilePrefab, spawnPoint.position, spawnPoint.rotation);
		EnemyProjectile eProjectile = newProjectile.gameObject.GetComponent<EnemyProjectile>();
		if (eProjectile != null) 
		{
			// The projectile is given the shooter's z rotation in degrees.
			eProjectile.Init(transform.rotation.eulerAngles.z);
		}
		
		AudioManager.PlayAudio(AudioManager.AudioState.Enemy_Fire, enemyType, name);
		
		yield return null;
	}
}
