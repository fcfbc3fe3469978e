/*
 * LilChip's shot: aimed when fired at where the hero's truck is, rather than at the ground below.
 */
using UnityEngine;

public class LilChip_Projectile : EnemyProjectile
{
	public override void Init(float inHeading)
	{
		base.Init(inHeading);
		if (Hero.heroRef != null && Hero.heroRef.truckRef != null)
		{
			direction = (Hero.heroRef.truckRef.position - transform.position).normalized;
		}
	}
}
