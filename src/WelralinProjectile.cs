/*
 * A player's shot, taken from the "WeaponProjectiles" pool. Init (or Launch) sends it off along its
 * up axis at speed. It ends when it hits an enemy, when it hits the environment or when lifeTime
 * runs out; then OnProjectileDestroyed is raised and it goes back to its pool. Each shot gets a
 * unique id, so an enemy takes damage from it only once.
 */
using UnityEngine;

public class WelralinProjectile : MonoBehaviour
{
	public const string POOL_NAME = "WeaponProjectiles";

	public delegate void OnProjectileEventHandler(WelralinProjectile projectile);
	public static event OnProjectileEventHandler OnProjectileDestroyed;

	private static int lastId;

	[HideInInspector] public int id;
	public float damage = 1.0f;
	public float speed = 40.0f;
	public float lifeTime = 2.0f;

	protected bool isFlying;
	protected float launchTime;

	public static int GetUniqueIdForProjectile()
	{
		return ++lastId;
	}

	public virtual void Init()
	{
		Launch();
	}

	public virtual void Launch()
	{
		isFlying = true;
		launchTime = Time.time;
		rigidbody.velocity = transform.up * speed;
	}

	protected virtual void Update()
	{
		if (isFlying && Time.time - launchTime > lifeTime)
		{
			DestroyProjectileNowEnvironment();
		}
	}

	public virtual float Damage(EnemyBehavior enemy)
	{
		return damage;
	}

	public virtual void DestroyProjectileImmediateEnemy(EnemyBehavior enemy)
	{
		EndFlight();
	}

	public virtual void DestroyProjectileNowEnvironment()
	{
		EndFlight();
	}

	// Raises the event first, so a listener still finds the projectile where it ended; a listener
	// that ends it again finds it no longer flying.
	protected void EndFlight()
	{
		if (!isFlying) return;
		isFlying = false;
		rigidbody.velocity = Vector3.zero;
		if (OnProjectileDestroyed != null) OnProjectileDestroyed(this);
		PoolManager.Pools[POOL_NAME].Despawn(transform);
	}

	public bool IsFlying
	{
		get { return isFlying; }
	}
}
