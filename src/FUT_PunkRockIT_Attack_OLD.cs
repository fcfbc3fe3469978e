/*
 * Older attack for the same launcher enemy. Start waits three seconds and then plays the fire clip
 * on the object's own Animation. DoFire schedules LaunchMissile to repeat, instantiating one
 * missile per call and alternating between the left and right arm points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FUT_PunkRockIT_Attack_OLD : AttackComponent
{
	public const float WEAPON_ANGLE_OFFSET = 5f;

	private AnimationState firing;

	public Transform weaponPoint_L;
	public Transform weaponPoint_R;

	public GameObject missilePrefab;

	private bool isWeaponLeft = true;

	private void Start() {
		StartCoroutine("FiringTest");
		  firing = animation ["fire"];
		  firing.blendMode = AnimationBlendMode.Blend;
		  firing.wrapMode = WrapMode.Once;
		  firing.layer = 3;
		  
	}

	IEnumerator FiringTest()
	{
		yield return new WaitForSeconds(3.0f);
		Debug.Log("done waiting for a few, going to fire now");
		
			animation.Play(firing.name);
		
	}
	
	// Update is called once per frame
	private void Update () {
	}

	override protected void DoFire() { 

		Debug.Log ("BOOOOM!");

		// First launch after 0.25 s, then every 2.5 s: at 0.25, 2.75, 5.25 and so on.
		InvokeRepeating("LaunchMissile", 0.25f, 2.5f);
	}

	void LaunchMissile() {

		Transform weaponPoint;
		if (isWeaponLeft) {
			weaponPoint = weaponPoint_L;
		} else {
			weaponPoint =weaponPoint_R;
		}

		GameObject missileGO = (GameObject)Instantiate (missilePrefab, weaponPoint.position, weaponPoint.parent.rotation);
		PunkMissile pm = missileGO.GetComponent<PunkMissile> ();
		missileGO.transform.Rotate(new Vector3(0,180,0), Space.Self);


		if (isWeaponLeft) {
			// The angle comes from the parent's Z rotation, offset by 5 degrees either way.
			pm.SetSide ( PunkMissile.MissileSide.LEFT, this.transform.parent.rotation.eulerAngles.z + WEAPON_ANGLE_OFFSET);
		} else {
			pm.SetSide ( PunkMissile.MissileSide.RIGHT, this.transform.parent.rotation.eulerAngles.z - WEAPON_ANGLE_OFFSET);
		}

		// Flips sides so that launches go left, right, left and so on.
		isWeaponLeft = !isWeaponLeft;



	}


}
