/*
 * A player's shot that flies at the point the player touched instead of straight up, and bursts
 * the particle manager's impact particles where it ends.
 */
using UnityEngine;

public class TargetedProjectile : WelralinProjectile
{
	private WelralinParticleManager particleManager;

	public void Init(Vector3 targetPosition, WelralinParticleManager inParticleManager)
	{
		particleManager = inParticleManager;
		Vector3 direction = targetPosition - transform.position;
		direction.z = 0;
		if (direction == Vector3.zero) return;
		transform.rotation = Quaternion.LookRotation(Vector3.forward, direction);
		rigidbody.velocity = direction.normalized * speed;
	}

	public override void DestroyProjectileImmediateEnemy(EnemyBehavior enemy)
	{
		Burst();
		base.DestroyProjectileImmediateEnemy(enemy);
	}

	public override void DestroyProjectileNowEnvironment()
	{
		Burst();
		base.DestroyProjectileNowEnvironment();
	}

	private void Burst()
	{
		if (isFlying && particleManager != null) particleManager.Burst(transform.position);
	}
}
