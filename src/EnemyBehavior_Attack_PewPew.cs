/*
 * Twin-shot attack: the fire, fire1 and reload states are set to blend on layer 10, limited to the
 * root/basePivot bone, and DoFire spawns one projectile at each weapon point, angled apart by
 * WEAPON_ANGLE_OFFSET. This DoFire plays no animation or audio of its own.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Twin-shot projectile behavior.
/// </summary>
public class EnemyBehavior_Attack_PewPew : EnemyBehavior_Attack
{
	/// <summary>
	/// Degrees: the left shot gets the shooter's z angle minus this and the right shot plus it, so
	/// at z = 90 they are given 86 and 94.
	/// </summary>
	public static float WEAPON_ANGLE_OFFSET = 4f;
	public String firingAnimationName1;
	public Transform weaponPoint_L;
	public Transform weaponPoint_R;
	
	protected int fireCount = 0;
	private AnimationState fire1;
	private AnimationState reload;
	
	protected override void SetupFiringElements ()
	{
		
		// Each named clip, the "reload" clip and the root/basePivot path must exist on childMesh,
		// since every lookup result is used directly.
		fire = childMesh.animation[firingAnimationName];
		
		Transform basePivot = childMesh.transform.Find ("root/basePivot");
		fire.AddMixingTransform(basePivot);
		fire.blendMode = AnimationBlendMode.Blend;
		fire.layer = 10;
			
		fire1 = childMesh.animation[firingAnimationName1]; 
		
		fire1.AddMixingTransform(basePivot);
		fire1.blendMode = AnimationBlendMode.Blend;
		fire1.layer = 10;
		
		reload = childMesh.animation["reload"];
		
		reload.AddMixingTransform(basePivot);
		reload.blendMode = AnimationBlendMode.Blend;
		reload.layer = 10;
		
		fireCount = 0;
		
	}
	
	protected override IEnumerator DoFire ()
	{
		// Spawned with the weapon point's parent rotation rather than the point's own.
		Transform leftBomb = PoolManager.Pools["EnemyProjectiles"].Spawn(projectilePrefab, weaponPoint_L.position, weaponPoint_L.parent.rotation);
		EnemyProjectile_MingProjectile leftMingBomb = leftBomb.GetComponent<EnemyProjectile_MingProjectile>();
		EnemyProjectile_Side.MissileSide sideLeft = EnemyProjectile_Side.MissileSide.LEFT;
		leftMingBomb.Init(sideLeft, transform.rotation.eulerAngles.z - WEAPON_ANGLE_OFFSET);
		
		Transform rightBomb = PoolManager.Pools["EnemyProjectiles"].Spawn(projectilePrefab, weaponPoint_R.position, weaponPoint_R.parent.rotation);
		EnemyProjectile_MingProjectile rightMingBomb = rightBomb.GetComponent<EnemyProjectile_MingProjectile>();
		EnemyProjectile_Side.MissileSide sideRight = EnemyProjectile_Side.MissileSide.RIGHT;
		rightMingBomb.Init(sideRight, transform.rotation.eulerAngles.z + WEAPON_ANGLE_OFFSET);
		
		// The coroutine ends in the same frame it starts.
		yield break;
	}
}
