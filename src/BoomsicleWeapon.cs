/*
 * Boomsicle weapon that keeps at most one live projectile. The first discharge fires it, and the
 * next one detonates it, spawning an explosion at its position. Each explosion hit raises a static
 * event, which this weapon answers by sometimes spawning a further explosion at the enemy, up to a
 * chain limit set by the tier. After each detonation the ammo is refilled to totalAmmo. The
 * projectile, explosion and optional secondary prefabs are pooled in the "WeaponProjectiles" pool.
 */
using UnityEngine;

public class BoomsicleWeapon : Weapon
{
	/// <summary>
	/// Tier 0 uses TIER_1_MAX_CHAIN, tier 1 uses TIER_2 and tier 2 uses TIER_3. A hit whose
	/// chain_size has reached the cap spawns no further explosion.
	/// </summary>
	public const int TIER_1_MAX_CHAIN = 1;
	public const int TIER_2_MAX_CHAIN = 3;
	public const int TIER_3_MAX_CHAIN = 5;
	
	public Transform explosionProjectile;
	public Transform secondaryProjectile;
	
	/// <summary>
	/// A roll only spawns when Random.value ≤ this value, so with 0.6 about 60% of eligible hits
	/// chain.
	/// </summary>
	public float explosionProbability = .6f;
	
	private WelralinProjectile spawnedProjectile;
	private Transform spawnedProjectileTransform;

		
	/// <summary>
	/// Minimum seconds between accepted discharges. For example, after a fire at 5.0, the next
	/// input counts only once Time.time exceeds 5.3.
	/// </summary>
	private float actionTimeout = 0.3f;
	private float lastFireTime;
	
	protected override void Awake()
	{
		base.Awake();

		weaponName = "BOOM_SICLE";
	}
	
	/// <summary>
	/// Creates up to three pools and ignores any error thrown by CreatePrefabPool.
	/// projectilePoolCreated is set only if the main pool succeeds.
	/// </summary>
	protected override void CreateProjectilePool()
	{
		if(projectileType)
		{
			PrefabPool prefabPool = new PrefabPool(projectileType.transform);
			prefabPool.preloadAmount = GetPooledAmmoQuantity();
			prefabPool.limitInstances = true;
			try
			{
				PoolManager.Pools["WeaponProjectiles"].CreatePrefabPool(prefabPool);
				projectilePoolCreated = true;
			}
			catch
			{
			}

			currentAmmo = totalAmmo;
		}
		else
		{
			Debug.LogWarning("No projectileType specified");
		}
		
		{
			PrefabPool prefabPool = new PrefabPool(explosionProjectile.transform);
			// The explosion pool preloads totalAmmo + 2 and has no instance limit, because chained
			// explosions can exceed the projectile count.
			prefabPool.preloadAmount = totalAmmo + 2;
			prefabPool.limitInstances = false;
			try
			{
				PoolManager.Pools["WeaponProjectiles"].CreatePrefabPool(prefabPool);
			}
			catch
			{
			}
		}
		
		// Skips the secondary pool when it is missing or is the same prefab as the explosion,
		// which already has a pool.
		if(secondaryProjectile != explosionProjectile && secondaryProjectile != null)
		{
			PrefabPool prefabPool = new PrefabPool(secondaryProjectile.transform);
			prefabPool.preloadAmount = totalAmmo + 2;
			prefabPool.limitInstances = false;
			try
			{
				PoolManager.Pools["WeaponProjectiles"].CreatePrefabPool(prefabPool);
			}
			catch
			{
			}
		}
	}

	protected override int GetPooledAmmoQuantity()
	{
		return totalAmmo;
	}
	
	public override void RegisterEvents()
	{
		if(onTap)
		{
			PRINORIA_GameplayUIManager.OnTapDefault_Weapon += this.DischargeWeapon;
		}
		
		if(onFingerDown)
		{
			PRINORIA_GameplayUIManager.OnFingerDownDefault_Weapon += this.DischargeWeapon;
		}
		
		// This is a static event, so DeRegisterEvents must remove the same handler. Otherwise it
		// would keep firing for explosions from any source.
		BoomsicleExplosionProjectile.ExplosionHitEnemy += DoSecondaryExplosionChanceRoll;
	}
	
	public override void DeRegisterEvents()
	{
		if(onTap)
		{
			PRINORIA_GameplayUIManager.OnTapDefault_Weapon -= this.DischargeWeapon;
		}
		
		if(onFingerDown)
		{
			PRINORIA_GameplayUIManager.OnFingerDownDefault_Weapon -= this.DischargeWeapon;
		}
		
		BoomsicleExplosionProjectile.ExplosionHitEnemy -= DoSecondaryExplosionChanceRoll;
	}
	
	public override void DischargeWeapon()
	{
		// Inputs inside the timeout are dropped and do not refresh lastFireTime.
		if(((Time.time - actionTimeout) > lastFireTime))
		{
			lastFireTime = Time.time;
			
			Debug.Log("DischargeWeapon"); 
			if(spawnedProjectile == null)
			{
				Debug.Log("Creating a new boomsicle");
				
				// Fires only when DecrementAmmo(true) returns true.
				if(this.DecrementAmmo(true))
				{
					// The handler is subscribed before spawning, so a projectile destroyed by
					// other means still produces an explosion.
					WelralinProjectile.OnProjectileDestroyed += this.HandleOnProjectileDestroyed;
					PlayFire();
					spawnedProjectile = SpawnNewProjectile();
					spawnedProjectile.Launch();
					SetTransform(spawnedProjectile.transform);
					Debug.Log("firing");
					Debug.Log("FIRED A NEW PROJECTILE WITH ID = " + spawnedProjectile.id);
				}
				
			}
			else if (spawnedProjectile != null)
			{
				Debug.Log("Detonate");
				// Manual detonation: it unsubscribes, then calls the destroy handler directly with
				// the live projectile.
				WelralinProjectile.OnProjectileDestroyed -= HandleOnProjectileDestroyed;
				HandleOnProjectileDestroyed((spawnedProjectile));
			}
		}
	}
	
	protected override void PlayFireSound()
	{
		AudioManager.PlayAudio(AudioManager.AudioState.Boomsicle_Fire, string.Empty);
	}
	
	public override WelralinProjectile SpawnNewProjectile()
	{
		// Guards against a second live projectile. The return is null in that case.
		if (spawnedProjectile != null)
		{
			Debug.Log("DO NOTHING - WE ALREADY HAVE A BOOMSICLE");
			return null;
		}
		
		Debug.Log("we have a new spawnedProjectile: " + spawnedProjectile);
		return base.SpawnNewProjectile();
	}
	
	/// <summary>
	/// Empty override, so the base Update logic does not run for this weapon.
	/// </summary>
	protected override void Update()
	{
		
	}
	
	protected override void HandleOnProjectileDestroyed(WelralinProjectile inProjectile)
	{
		// OnProjectileDestroyed is static and fires for every projectile, so only the one this
		// weapon spawned is handled.
		if (spawnedProjectile != null && inProjectile == spawnedProjectile)
		{
			WelralinProjectile.OnProjectileDestroyed -= this.HandleOnProjectileDestroyed;

			Transform newExplosion = PoolManager.Pools["WeaponProjectiles"].Spawn(explosionProjectile, inProjectile.transform.position, inProjectile.transform.rotation);
			BoomsicleExplosionProjectile boomsicleExplosion = newExplosion.GetComponentInChildren<BoomsicleExplosionProjectile>();
			// The explosion inherits the projectile id, so chain hits can be traced to this shot.
			boomsicleExplosion.id = spawnedProjectile.id;
			boomsicleExplosion.Launch();

			spawnedProjectile.DestroyProjectileImmediateEnemy(null);
			// Clearing the reference lets the next discharge fire a new projectile instead of
			// detonating.
			RemoveProjectileReference();
			
			currentAmmo = totalAmmo;
		}
	}
	
	private void RemoveProjectileReference()
	{
		spawnedProjectile = null;
	}
	
	/// <summary>
	/// Reloading is disabled, because ammo is refilled after each detonation.
	/// </summary>
	public override void ChangeAmmo()
	{
		Debug.Log("do nothing on reload"); 
	}
	
	public override void ChangeAmmo(int amountToReload)
	{
	}

	/// <summary>
	/// Runs for every BoomsicleExplosionProjectile hit, including chained ones. Each spawned
	/// explosion carries chain_size + 1. For example, at tier 1 with hit chains 1 and 2 it may
	/// spawn chains 2 and 3, and a hit at chain 3 stops.
	/// </summary>
	private void DoSecondaryExplosionChanceRoll(BoomsicleExplosionProjectile projectile, EnemyBehavior enemy, int chain_size)
	{		
		Debug.Log("_-----------------------------------------------       DoSecondary");

		if (tier == 0 && chain_size >= TIER_1_MAX_CHAIN) 
		{
			Debug.Log("-------------------------> TIER 1 BOOMSICLE MAXED AT " + TIER_1_MAX_CHAIN + " EXPLOSIONS");
			return;
		}
		if (tier == 1 && chain_size >= TIER_2_MAX_CHAIN) 
		{
			Debug.Log("-------------------------> TIER 2 BOOMSICLE MAXED AT " + TIER_2_MAX_CHAIN + " EXPLOSIONS");
			return;
		}
		if (tier == 2 && chain_size >= TIER_3_MAX_CHAIN) 
		{
			Debug.Log("-------------------------> TIER 3 BOOMSICLE MAXED AT " + TIER_3_MAX_CHAIN + " EXPLOSIONS");
			return;
		}
		if (Random.value > explosionProbability) return;

		Vector3 enemyPos = enemy.transform.position;
		Transform newExplosion = PoolManager.Pools["WeaponProjectiles"].Spawn(explosionProjectile, enemyPos, Quaternion.identity);
		BoomsicleExplosionProjectile boomsicleExplosion = newExplosion.GetComponentInChildren<BoomsicleExplosionProjectile>();
		boomsicleExplosion.id = projectile.id;
		boomsicleExplosion.chain = chain_size + 1;
		boomsicleExplosion.Launch();
	}
}
