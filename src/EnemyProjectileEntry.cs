/*
 * An enemy's note of a player's shot that hit it: the shot cannot hurt it again until the note is
 * old, that is once the shot has ended or MAX_AGE seconds have passed.
 */
public class EnemyProjectileEntry
{
	public const float MAX_AGE = 1.0f;

	private float hitTime;
	private WelralinProjectile projectile;

	public EnemyProjectileEntry(float inHitTime, WelralinProjectile inProjectile)
	{
		hitTime = inHitTime;
		projectile = inProjectile;
	}

	public bool IsOld(float inTime)
	{
		return inTime - hitTime > MAX_AGE || projectile == null || !projectile.IsFlying;
	}
}
