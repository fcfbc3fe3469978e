/*
 * Fires Scrambles bombs in pairs, switching between two firing animations and two pairs of weapon
 * points on successive shots. SetupFiringElements prepares the animation states and zeroes
 * fireCount. DoFire reads and advances that counter, plays the reload animation and then the
 * chosen firing animation, and spawns two pooled bombs angled apart by twice WEAPON_ANGLE_OFFSET.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBehavior_Attack_Scrambles : EnemyBehavior_Attack
{
	//--------------------------------------
	// STATIC VARIABLES
	//--------------------------------------
	public static float WEAPON_ANGLE_OFFSET = 4.0f;
	
	//--------------------------------------
	// PUBLIC VARIABLES
	//--------------------------------------
	public string firingAnimationName1;
	public Transform weaponPoint_1;
	public Transform weaponPoint_2;
	public Transform weaponPoint_3;
	public Transform weaponPoint_4;
	/// <summary>
	/// DoFire overwrites the left and right spawn points on every shot, copying them from
	/// weaponPoint_1 to weaponPoint_4, so any values set here are replaced.
	/// </summary>
	public Transform weaponPoint_L;
	public Transform weaponPoint_R;

	//--------------------------------------
	// PROTECTED VARIABLES
	//--------------------------------------
	protected int fireCount;

	private AnimationState fire1;
	private AnimationState reload;

	//--------------------------------------
	// PRIVATE FUNCTIONS
	//--------------------------------------
	protected override void SetupFiringElements()
	{
		fire = childMesh.animation[firingAnimationName];
		Transform basePivotTrans = childMesh.transform.Find("root/basePivot");
		// Limiting the clip to the basePivot subtree on blend layer 10 lets it play over other
		// body animations; the same setup is repeated for fire1 and reload.
		fire.AddMixingTransform(basePivotTrans);
		fire.blendMode = AnimationBlendMode.Blend;
		fire.layer = 10;

		fire1 = childMesh.animation[firingAnimationName1];
		fire1.AddMixingTransform(basePivotTrans);
		fire1.blendMode = AnimationBlendMode.Blend;
		fire1.layer = 10;

		reload = childMesh.animation["reload"];
		reload.AddMixingTransform(basePivotTrans);
		reload.blendMode = AnimationBlendMode.Blend;
		reload.layer = 10;
		
		
		fireCount = 0;
	}

	protected override IEnumerator DoFire()
	{
		string animName = string.Empty;
		// Even counts use fire1 with points 3 and 1, and odd counts use fire with points 2 and 4,
		// so counts 0, 1, 2 give fire1, fire, fire1.
		if(fireCount % 2 == 0)
		{
			animName = fire1.name;
			weaponPoint_L = weaponPoint_3;
			weaponPoint_R = weaponPoint_1;
		}
		else
		{
			animName = fire.name;
			weaponPoint_L = weaponPoint_2;
			weaponPoint_R = weaponPoint_4;
		}
		fireCount++;

		childMesh.animation.Play(reload.name);

		yield return new WaitForSeconds(1.0f);
		
		childMesh.animation.Play(animName);

		yield return new WaitForSeconds(0.45f);

		Transform leftBomb = PoolManager.Pools["EnemyProjectiles"].Spawn(projectilePrefab, weaponPoint_L.position, weaponPoint_L.parent.rotation);
		ScramblesBallBomb leftScramblesBomb = leftBomb.GetComponent<ScramblesBallBomb>();
		// The left bomb tilts by +4 degrees and the right by -4 from this enemy's z angle, so at z
		// = 90 they get 94 and 86.
		leftScramblesBomb.Init(ScramblesBallBomb.MissileSide.LEFT, transform.rotation.eulerAngles.z + WEAPON_ANGLE_OFFSET);

		Transform rightBomb = PoolManager.Pools["EnemyProjectiles"].Spawn(projectilePrefab, weaponPoint_R.position, weaponPoint_R.parent.rotation);
		ScramblesBallBomb rightScramblesBomb = rightBomb.GetComponent<ScramblesBallBomb>();
		rightScramblesBomb.Init(ScramblesBallBomb.MissileSide.RIGHT, transform.rotation.eulerAngles.z - WEAPON_ANGLE_OFFSET);

		AudioManager.PlayAudio(AudioManager.AudioState.Enemy_Fire, EnemyBehavior.EnemyType.Scrambles, gameObject.name);
	}
}
