/*
 * Scrambles' gloop bomb: a side shot that drops ever faster. It does no harm: its object is tagged
 * "Slow", so the hero's own trigger slows the truck.
 */
using UnityEngine;

public class ScramblesBallBomb : EnemyProjectile_Side
{
	public float fallAcceleration = 10.0f;

	protected override void Update()
	{
		if (canUpdate) transform.position += direction * fallAcceleration * (Time.time - launchTime) * Time.deltaTime;
		base.Update();
	}
}
