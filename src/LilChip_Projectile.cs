/*
 * LilChip's shot: aimed when fired at where the hero's truck is, rather than straight down.
 */
using UnityEngine;

public class LilChip_Projectile : EnemyProjectile
{
	private Vector3 aim;

	public override void Init(float inHeading)
	{
		base.Init(inHeading);
		aim = base.Direction();
		if (Hero.heroRef != null && Hero.heroRef.truckRef != null)
		{
			aim = (Hero.heroRef.truckRef.position - transform.position).normalized;
		}
	}

	protected override Vector3 Direction()
	{
		return aim;
	}
}
