/*
 * When a collider tagged as a projectile enters this trigger, the projectile is destroyed through
 * its environment destroy path, except for totem disc projectiles, which pass through.
 */
using UnityEngine;

/// <summary>
/// This script class handles the collisions of projectiles with environment
/// This includes level environment colliders (buildings, heading, etc), and projectile colliders
/// </summary>
public class ProjectileCollider : MonoBehaviour 
{
	protected virtual void OnTriggerEnter(Collider collider)
	{
        if (collider.tag == "Projectile")
        {
            // Any other tagged projectile must have a WelralinProjectile component, or the call on
            // the null result throws.
            if (collider.gameObject.GetComponent<EnemyProjectile_TotemDisc>() == null)
                collider.gameObject.GetComponent<WelralinProjectile>().DestroyProjectileNowEnvironment();
        }
        return;
	}
}
