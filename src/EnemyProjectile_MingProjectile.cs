/*
 * The PewPew's twin shot: a side shot that spins as it falls.
 */
using UnityEngine;

public class EnemyProjectile_MingProjectile : EnemyProjectile_Side
{
	public float spinSpeed = 360.0f;

	protected override void Update()
	{
		base.Update();
		if (canUpdate) transform.Rotate(0, 0, spinSpeed * Time.deltaTime);
	}
}
