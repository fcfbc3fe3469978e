/*
 * Simple attack variant that passes the spawned projectile its own Z rotation and ends the Attack
 * state after every shot.
 */
using UnityEngine;

public class Attack_LilChip : AttackSimple{
	
	override public void Step () 
	{
        Debug.Log("Attack_LilChip :: Step");
		base.Step();
	}

    protected override void DoFire() {
        if (currentAmmo == 0)
            return;
        Transform projectile = PoolManager.Pools["EnemyProjectiles"].Spawn(projectileGO.transform, _ebTransform.position, Quaternion.identity);
        projectile.Rotate(new Vector3(0, 180, 0), Space.Self);

        // The prefab must carry LilChip_Projectile, or the Init call that follows fails.
        LilChip_Projectile ProjectileComponent = projectile.GetComponent<LilChip_Projectile>();
        ProjectileComponent.Init(base.transform.rotation.eulerAngles.z);


        currentAmmo--;
        lastFiringTime = Time.time;
        Debug.Log ("firing a shot");

        // Every shot ends the state, so at most one shot is fired per stay in Attack.
        AttackCompleted();
    }

}
