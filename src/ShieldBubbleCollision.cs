/*
 * On a projectile collision, spawns a pooled impact effect at the first contact point, facing
 * opposite the contact normal. It then turns the projectile to face opposite that normal,
 * flattened onto the XY plane.
 */
using UnityEngine;

public class ShieldBubbleCollision : MonoBehaviour {

	public Transform impactPrefab;
	
	void OnCollisionEnter(Collision collision)
	{
		Debug.Log("OnCollisionEnter");
		WelralinProjectile projectile = collision.gameObject.GetComponent<WelralinProjectile>();
		if (projectile != null) {
			Debug.Log("projectile: " + projectile);
			ContactPoint contact = collision.contacts[0];
			Transform impactFX = PoolManager.Pools["ImpactFX"].Spawn(impactPrefab, contact.point, Quaternion.identity);
			
			PRINORIA_AutoDespawnParticleFX despawnFX = impactFX.gameObject.GetComponent<PRINORIA_AutoDespawnParticleFX>();
			// A pooled instance may already carry the despawner from an earlier spawn, so it is
			// added only once; poolName sends it back to ImpactFX.
			if (despawnFX == null) {
				despawnFX = impactFX.gameObject.AddComponent<PRINORIA_AutoDespawnParticleFX>();
			}
			
			despawnFX.poolName = "ImpactFX";

			impactFX.rotation = Quaternion.LookRotation(-contact.normal);

			impactFX.localScale = Vector3.one;
			
			Vector3 normal = new Vector3(contact.normal.x, contact.normal.y, 0);
			
			projectile.transform.rotation = Quaternion.LookRotation(-normal);
		}
	}

	void OnTriggerEnter(Collider other) {
		Debug.Log("OnTriggerEnter");
	}
}
