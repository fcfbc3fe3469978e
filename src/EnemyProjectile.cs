/*
 * An enemy's shot, taken from the "EnemyProjectiles" pool. Init gives the heading of the enemy that
 * fired it; the shot then falls toward the planet's centre from there. Touching the hero's truck
 * hits the player; the shot ends there or when lifeTime runs out and goes back to its pool.
 */
using UnityEngine;

public class EnemyProjectile : Hazard
{
	public const string POOL_NAME = "EnemyProjectiles";

	public float speed = 12.0f;
	public float lifeTime = 4.0f;

	protected float heading;
	protected float launchTime;

	public virtual void Init(float inHeading)
	{
		heading = inHeading;
		launchTime = Time.time;
		canUpdate = true;
	}

	protected virtual void Update()
	{
		if (!canUpdate) return;
		transform.position += Direction() * speed * Time.deltaTime;
		if (Time.time - launchTime > lifeTime) EndProjectile();
	}

	protected virtual Vector3 Direction()
	{
		return Quaternion.Euler(0, 0, heading) * Vector3.down;
	}

	protected override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);
		if (!canUpdate || other.GetComponent<HeroPhysics>() == null) return;

		NotifyPlayerHit();
		if (!ProjectileCanContinue()) EndProjectile();
	}

	public override void EndProjectile()
	{
		base.EndProjectile();
		PoolManager.Pools[POOL_NAME].Despawn(transform);
	}
}
