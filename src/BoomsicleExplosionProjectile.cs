/*
 * The Boomsicle's blast: a shot of no speed that stays where it is spawned for its lifeTime and
 * hurts every enemy that its trigger touches, raising ExplosionHitEnemy for each so that the weapon
 * can chain a further blast. It carries the id of the shot that set it off, so an enemy is hurt
 * once by a whole chain; chain counts the blasts before it.
 */
using UnityEngine;

public class BoomsicleExplosionProjectile : WelralinProjectile
{
	public delegate void ExplosionHitEnemyHandler(BoomsicleExplosionProjectile projectile, EnemyBehavior enemy, int chain);
	public static event ExplosionHitEnemyHandler ExplosionHitEnemy;

	[HideInInspector] public int chain;

	public override float Damage(EnemyBehavior enemy)
	{
		if (ExplosionHitEnemy != null) ExplosionHitEnemy(this, enemy, chain);
		return damage;
	}

	// A blast is not used up by the enemies it hits.
	public override void DestroyProjectileImmediateEnemy(EnemyBehavior enemy)
	{
	}

	void OnDisable()
	{
		chain = 0;
	}
}
