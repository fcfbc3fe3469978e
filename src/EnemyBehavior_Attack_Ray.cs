/*
 * Beam attack: Init spawns a single beam projectile, parents it to the spawn point and hides it.
 * DoFire shows and sets up the beam only if it is hidden, then plays continuous fire audio and the
 * firing clip; EndFiring runs the base shutdown and stops the beam with EndProjectileImmediate.
 * isFiring records whether to raise OnRayKilledWithBeam when the ray dies.
 */
using System.Collections;
using UnityEngine;

public class EnemyBehavior_Attack_Ray : EnemyBehavior_Attack
{
	private bool hasProjectile = false;
	private EnemyProjectile_Beam beamRay;
	public delegate void OnRayKilledWithBeamHandler();
	/// <summary>
	/// Static, so one subscriber hears about every ray that dies while its beam is firing.
	/// </summary>
	public static event OnRayKilledWithBeamHandler OnRayKilledWithBeam;
	
	private bool isFiring = false;
	
	// Create the beam projectile
	
	public override void Init (AnimationStepSequence inSequence, Vector2 startingPosition )
	{	
		base.Init (inSequence, startingPosition);
		CreateRayBeam();
	}
	
	private void CreateRayBeam()
	{
		Transform spawnPoint = (projectileSpawnPoint == null) 
			? gameObject.transform 
				: projectileSpawnPoint;
		
		Transform newProjectile = PoolManager.Pools["EnemyProjectiles"].Spawn (projectilePrefab, 
		                                                                         spawnPoint.position, 
		                                                                         spawnPoint.rotation);
		
		beamRay = newProjectile.gameObject.GetComponent<EnemyProjectile_Beam>();
		// Parented to the spawn point so the beam moves and turns with it; Init must run before
		// DoFire or EndFiring, which use beamRay directly.
		newProjectile.parent = spawnPoint.transform;
		beamRay.gameObject.SetActive(false);
		hasProjectile = true;
	}
	
	protected override IEnumerator DoFire ()
	{
		// Repeated DoFire calls while the beam is shown only replay audio and animation without
		// setting it up again.
		if (!beamRay.gameObject.activeSelf)
		{
			beamRay.gameObject.SetActive(true);
			
			Transform spawnPoint = (projectileSpawnPoint == null) 
			? gameObject.transform 
			: projectileSpawnPoint;
			
			beamRay.Init(transform.rotation.eulerAngles.z, spawnPoint.localRotation, gameObject.name);
		}
		AudioManager.PlayAudio(AudioManager.AudioState.EnemyProjectile_FireContinuous, EnemyType.Ray, name);
		PlayFireAnimation();
		yield return null;
	}
	
	void PlayFireAnimation()
	{
		isFiring = true;
		if (fire != null)
		{
			childMesh.animation.PlayQueued(firingAnimationName);
		}
	}
	
	public override void EndFiring()
	{
		isFiring = false;
		base.EndFiring ();
		beamRay.EndProjectileImmediate ();
	}
	
	protected override void BeginDeath ()
	{
		if (isFiring)
		{
			if (OnRayKilledWithBeam != null)
			{
				OnRayKilledWithBeam();
			}
		}
		
		base.BeginDeath ();
	}
}
