/*
 * An enemy's shot, taken from the "EnemyProjectiles" pool. Init gives a heading on the planet; the
 * shot flies from where it was spawned to the ground at that heading. Touching the hero's truck
 * hits the player; the shot ends there, on reaching the ground or when lifeTime runs out, and goes
 * back to its pool.
 */
using UnityEngine;

public class EnemyProjectile : Hazard
{
	public const string POOL_NAME = "EnemyProjectiles";

	public float speed = 12.0f;
	public float lifeTime = 4.0f;

	protected float heading;
	protected float launchTime;
	protected float groundRadius;
	protected Vector3 direction;

	public virtual void Init(float inHeading)
	{
		heading = inHeading;
		launchTime = Time.time;
		canUpdate = true;
		groundRadius = World.Instance != null ? World.Instance.radius : 0.0f;
		direction = (Quaternion.Euler(0, 0, heading) * Vector3.up * groundRadius - transform.position).normalized;
	}

	protected virtual void Update()
	{
		if (!canUpdate) return;
		transform.position += direction * speed * Time.deltaTime;
		if (Time.time - launchTime > lifeTime || transform.position.magnitude < groundRadius) EndProjectile();
	}

	protected override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);
		if (!canUpdate || other.GetComponent<HeroPhysics>() == null) return;

		// A shot tagged for the hero's own trigger (Stun, Slow, Damage) leaves the hit to it.
		if (CompareTag("Untagged")) NotifyPlayerHit();
		if (!ProjectileCanContinue()) EndProjectile();
	}

	public override void EndProjectile()
	{
		base.EndProjectile();
		PoolManager.Pools[POOL_NAME].Despawn(transform);
	}
}
