/*
 * Single-shot attack. Each Step fires once the cooldown has passed, spawning the projectile prefab
 * from the "EnemyProjectiles" pool at the enemy's position, turned 180 degrees about its own Y
 * axis, and spending one round, until the ammo counter reaches zero.
 */
using UnityEngine;
using System.Collections;

public class AttackSimple : AttackComponent
{

    protected Transform heroTransform;

	// for base Attack state
	public GameObject projectileGO;

    public override void Init(EnemyBehavior inEB) {
        base.Init(inEB);
        heroTransform = Hero.GetHeroTransform();
    }
    public override void Step () {
        Debug.Log("AttackSimple :: Step()");
        if(CanFire()) {
            DoFire();
        }
    }

    protected override void DoFire() {
        // With no ammo left nothing spawns and lastFiringTime stays as it was, so CanFire keeps
        // passing on every later Step.
        if(currentAmmo == 0)
            return;

        Transform projectile = PoolManager.Pools["EnemyProjectiles"].Spawn(projectileGO.transform, _ebTransform.position, Quaternion.identity);
        projectile.Rotate(new Vector3(0, 180, 0), Space.Self);
        currentAmmo--;
        // Restarts the cooldown from this shot.
        lastFiringTime = Time.time;
        Debug.Log("firing a shot");
    }

	// injecting params
	public override void InjectParams(Hashtable hashtable) {
		base.InjectParams(hashtable);
		
		// The key matches the one written in PopulateParams, and the stored value must be a
		// GameObject.
		projectileGO = (GameObject)hashtable["projectileGO"];
	}

	protected override void PopulateParams() {
		base.PopulateParams();
		
		_compHash.Add("projectileGO", projectileGO);
	}

    public override void Finish(bool didDie) {
        base.Finish(didDie);
    }
}
