using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Punk rock it behavior.
/// </summary>
public class EnemyBehavior_Attack_PunkRockIT : EnemyBehavior_Attack
{
	//Info: the AnimaState variable layer counts!
	// the higher, the higher the order, basically that means it will overwrite
	// other animations the lower ones on a id by id basis.
	
	const int FIRING_STEPS = 3; // how many steps until we drop a mine
	private int fireStep = 0; // the current step in firing/dropping mines( zero indexed )
	
	public static float WEAPON_ANGLE_OFFSET = 5f;
	public Transform weaponPoint_L;
	public Transform weaponPoint_R;
	
	protected int fireCount = 0;
	private AnimationState reload;
	
	// Animation related
	
	// PunkIT will override the base behavior for setup firing
	protected override void SetupFiringElements ()
	{
		// Look for our idle state
		
		idle = childMesh.animation["idle"];
		idle.blendMode = AnimationBlendMode.Blend;
		idle.layer = 1;
		
		childMesh.animation.Play("idle");
		
		//Look for our "fire" state
		fireAnimState = childMesh.animation["fire"];
		fireAnimState.blendMode = AnimationBlendMode.Blend;
		fireAnimState.layer = 3;
		
		// this will playback after fire as a way to bait the user to shoot and drop their
		// mine
		
		reloadState = childMesh.animation["reload"];
		Transform headCap = childMesh.transform.Find("root/headcap");
		reloadState.AddMixingTransform(headCap);
		reloadState.layer = 11;
		
		// Look for the firing states; they become the fire animation
		
		for (int i = 0; i < FIRING_STEPS; i++)
		{
			AnimationState firingState = childMesh.animation["fire_"+(i+1)];
			Transform mixer = childMesh.transform.Find("root/headcap");
			firingState.AddMixingTransform(mixer);
			firingState.layer = 11;
			firingStates.Add(firingState);
		}
		
		fireCount = 0;
	}
	
	// array to hold our animations for fire_1 fire_2 fire_3
	private List<AnimationState> firingStates = new List<AnimationState>();
	AnimationState fireAnimState;
	AnimationState idle;
	AnimationState reloadState;
	
	// This will override the fire behavior for playing animation
	// but play the transforms instantiation sequence after a delay to simulate
	// an orchestrated effect
	protected override IEnumerator DoFire ()
	{
		yield return new WaitForSeconds(0.8f);
		
		childMesh.animation.Blend(fireAnimState.name,0.9f);
		yield return new WaitForSeconds(1.24f);
		
		AudioManager.PlayAudio(AudioManager.AudioState.Enemy_Fire, enemyType, name);
		
		Transform leftMissile = PoolManager.Pools["EnemyProjectiles"].Spawn(projectilePrefab, weaponPoint_L.position, weaponPoint_L.parent.rotation);
		PunkMissile leftPunkMissile = leftMissile.GetComponent<PunkMissile>();
		leftPunkMissile.SetSide(PunkMissile.MissileSide.LEFT, transform.rotation.eulerAngles.z + WEAPON_ANGLE_OFFSET);
		
		Transform rightMissile = PoolManager.Pools["EnemyProjectiles"].Spawn(projectilePrefab, weaponPoint_R.position, weaponPoint_R.parent.rotation);
		rightMissile.Rotate(new Vector3(0,180,0),Space.Self);
		PunkMissile rightPunkMissile = rightMissile.GetComponent<PunkMissile>();
		rightPunkMissile.SetSide(PunkMissile.MissileSide.RIGHT, transform.rotation.eulerAngles.z - WEAPON_ANGLE_OFFSET);
		
		// start the firing animation...
		
		if (fireStep >= FIRING_STEPS)
		{
			childMesh.animation.Play(reloadState.name);
			fireStep = 0;
		}
		else
		{
			childMesh.animation.Play(firingStates[fireStep].name);
			fireStep++;
		}
	}
}
