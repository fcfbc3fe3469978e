/*
 * Plays a three-step firing sequence when E is pressed, with presses closer than waitDelay seconds
 * apart ignored. Each press plays the next fire_N clip on layer 11, limited to the root/headcap
 * subtree, and starts DoFire. After 0.8 s DoFire blends the main fire clip in, and 1.24 s later it
 * spawns one missile at each weapon point from the EnemyProjectiles pool. The third press wraps
 * fireStep back to 0 and makes DoFire also play the reload clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PunkRockIT_AnimationFireTest : MonoBehaviour {
	/// <summary>
	/// Number of fire_N clips. fireStep cycles 0, 1, 2 and indexes firingStates, which Start fills
	/// with exactly this many entries.
	/// </summary>
	const int FIRING_STEPS = 3;
	public const float WEAPON_ANGLE_OFFSET = 5;
	int fireStep = 0;
	
	public Transform weaponPoint_L;
	public Transform weaponPoint_R;
	
	AnimationState fireAnimState;
	AnimationState idle;
	AnimationState reloadState;
	
	public Transform missileTransform;
	
	Transform childMesh;
	
	/// <summary>
	/// Decremented once per completed three-shot cycle.
	/// </summary>
	public int iterationCount = FIRING_STEPS;
	
	float lastFire;
	/// <summary>
	/// Minimum seconds between accepted presses. lastFire starts at 0, so any press before
	/// Time.time reaches 3 is ignored.
	/// </summary>
	float waitDelay = 3;
	
	bool stillTesting = true;
	
	List<AnimationState> firingStates = new List<AnimationState>();

	void Start() {

		childMesh = transform.Find ("PunkRockIT_A");
		
		idle = childMesh.animation["idle"];
		idle.blendMode = AnimationBlendMode.Blend;
		idle.layer = 1;
		childMesh.animation.Play("idle");
		
		fireAnimState = childMesh.animation["fire"];
		fireAnimState.blendMode = AnimationBlendMode.Blend;
		fireAnimState.layer = 3;
		
		reloadState = childMesh.animation["reload"];
		Transform reloadNode = childMesh.transform.Find("root/headcap");
		reloadState.AddMixingTransform (reloadNode);
		// Reload and the fire_N clips share layer 11, above fire (3) and idle (1), so they
		// override lower layers on the headcap subtree they are mixed onto.
		reloadState.layer = 11;
		
		// Set up the animation mixing
		for(int i = 0; i < FIRING_STEPS; i++) {
			AnimationState animState = childMesh.animation["fire_"+(i+1)];
			Transform fireNode = childMesh.transform.Find("root/headcap");
			animState.AddMixingTransform( fireNode );
			animState.layer = 11;
			firingStates.Add(animState);
		}
	}
	
	IEnumerator DoFire(bool doReload) {
		// The two waits time the blend and the missile spawn after the press; 0.8 + 1.24 puts the
		// spawn 2.04 s after it.
		yield return new WaitForSeconds (0.8f);
		
		childMesh.animation.Blend (fireAnimState.name, 0.9f);
		yield return new WaitForSeconds (1.24f);

		// Move it out to the correct fire point
		Transform leftMissile = PoolManager.Pools["EnemyProjectiles"].Spawn (missileTransform, weaponPoint_L.position, weaponPoint_L.parent.rotation);
		PunkMissile leftPunkMissile = leftMissile.GetComponent<PunkMissile>();
		// The two missiles get mirrored angles, for example body z = 90 gives 95 on the left and
		// 85 on the right.
		leftPunkMissile.SetSide(PunkMissile.MissileSide.LEFT, transform.rotation.eulerAngles.z + WEAPON_ANGLE_OFFSET);

		Transform rightMissile = PoolManager.Pools["EnemyProjectiles"].Spawn (missileTransform, weaponPoint_R.position, weaponPoint_R.parent.rotation);
		// Turns the right missile to face the opposite way along its local y axis.
		rightMissile.Rotate(new Vector3(0,180,0), Space.Self);// Flip about local y-axis
		PunkMissile rightPunkMissile = rightMissile.GetComponent<PunkMissile>();
		rightPunkMissile.SetSide(PunkMissile.MissileSide.RIGHT, transform.rotation.eulerAngles.z - WEAPON_ANGLE_OFFSET);
		
		
		if (doReload) {
			childMesh.animation.Play(reloadState.name);
		}

	}
	
	void Update() {
		if(Input.GetKeyDown(KeyCode.E)) {
			if(Time.time - lastFire < waitDelay) return;
			lastFire = Time.time;
			
			string fireName = firingStates[fireStep].name;
			childMesh.animation.Play(fireName);
			
			fireStep++;

			// Presses one and two play fire_1 and fire_2 without reload; press three plays fire_3,
			// resets the step and requests the reload.
			if(fireStep >= FIRING_STEPS) {
				fireStep = 0;
				iterationCount--;
				
				
				
				StartCoroutine ("DoFire", true);
			} else {
				StartCoroutine ("DoFire", false);
			}
		}
	}
}
