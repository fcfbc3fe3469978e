/*
 * Manages a pair of shield targets. OnEnable subscribes to every child CollisionLiason, and each
 * liaison collision costs one health and updates the texture offset. Reaching zero hides the
 * targets, turns their colliders off and raises OnTargetsDefeated. ShowTargets resets health and
 * SpinTargets re-enables collision; both, like SetTargetsCollision, need OnEnable to have filled
 * liasons.
 */
using UnityEngine;

public class ShieldTargets : MonoBehaviour {
	public delegate void OnTargetsDefeatedHandler();
	/// <summary>
	/// The event is static, so handlers hear defeats from every ShieldTargets instance and must
	/// unsubscribe themselves.
	/// </summary>
	public static event OnTargetsDefeatedHandler OnTargetsDefeated;	

	public Transform target1;
	public Transform target2;

	public Transform damageFXPrefab;
	
	public string damageFXPoolName = "EnemyProjectiles";
	
	public int targetInitialHealth = 3;
	private int targetHealth;
	
	public Material targetMaterial;
	
	private CollisionLiason[] liasons;
	
	void OnEnable() {
		liasons = GetComponentsInChildren<CollisionLiason>();
		
		for (int i = 0; i < liasons.Length; ++i) {
			liasons[i].OnLiasonCollisionEnter += HandleOnLiasonCollisionEnter;	
		}
	}
	
	void OnDisable() {
		if (liasons != null) {
			for (int i = 0; i < liasons.Length; ++i) {
				liasons[i].OnLiasonCollisionEnter -= HandleOnLiasonCollisionEnter;	
			}
		}
	}
	
	void HandleOnLiasonCollisionEnter (GameObject hitLiason, Collision collision) {
		// Damage is applied for any liaison collision while targetInitialHealth is positive. Only
		// projectiles are also destroyed and get a damage effect parented to the hit liaison.
		if (targetInitialHealth > 0) {
			Debug.Log("Projectile, collision.gameObject.tag: " + collision.gameObject.tag);
			if (collision.gameObject.tag == "Projectile") {
				WelralinProjectile curProjectile = collision.gameObject.GetComponent<WelralinProjectile>();
				if (curProjectile != null) {
					Debug.Log("should be destroying the projectile");
					curProjectile.DestroyProjectileNowEnvironment();
					Transform fxTransform = PoolManager.Pools[damageFXPoolName].Spawn(damageFXPrefab, hitLiason.transform.position, Quaternion.identity);
					fxTransform.transform.parent = hitLiason.transform;
					
					curProjectile.rigidbody.angularVelocity = Vector3.zero;
				}
			}
			
			TargetTakeDamage();
		}
	}
	
	
	void TargetTakeDamage() {
		targetHealth--;
		
		UpdateTargetHealthVisuals();
		
		if (targetHealth <= 0) {
			DefeatTargets();			
		}
	}
	
	void UpdateTargetHealthVisuals() {
		float targetUVOffset = 0f;
		
		// Health 3, 2, 1 and 0 map to V offsets 1, 0.75, 0.5 and 0.25; any other value leaves the
		// offset at 0.
		switch (targetHealth) {
		case 3:		
			targetUVOffset = 1f;
			break;
		case 2: 
			targetUVOffset = 0.75f;
			break;
		case 1:
			targetUVOffset = 0.5f;
			break;
		case 0:
			targetUVOffset = 0.25f;
			break;
		}
		targetMaterial.SetTextureOffset("_MainTex", new Vector2(0, targetUVOffset));
	}
	
	public void ShowTargets() {
		InitializeTargetsHealth();
		
		animation.Play("shieldTarget_show");
	}
	
	private void DefeatTargets() {
		Debug.Log("defeat targets");
		
		HideTargets();
		SetTargetsCollision(false);
		
		if (OnTargetsDefeated != null) {
			OnTargetsDefeated();
		}
	}
	
	public void HideTargets() {
		animation.Play("shieldTarget_hide");
	}
	
	public void SpinTargets() {
		SetTargetsCollision(true);
		
		animation.Play("shieldTarget_spin");
	}

	void InitializeTargetsHealth() {
		targetHealth = targetInitialHealth;
		UpdateTargetHealthVisuals();
	}
	
	void SetTargetsCollision(bool isActive) {
		for (int i = 0; i < liasons.Length; ++i) {
			liasons[i].collider.enabled = isActive;
		}
	}
}
