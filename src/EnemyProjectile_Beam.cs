/*
 * Ray's beam: a standing shot held under its enemy, which keeps it between firings. Init points it
 * and lets it hurt the hero; it is not used up by a hit, and EndProjectileImmediate puts it away.
 */
using UnityEngine;

public class EnemyProjectile_Beam : EnemyProjectile
{
	public virtual void Init(float inHeading, Quaternion inLocalRotation, string inOwnerName)
	{
		transform.localRotation = inLocalRotation;
		Init(inHeading);
	}

	protected override void Update()
	{
	}

	protected override bool ProjectileCanContinue()
	{
		return true;
	}

	public virtual void EndProjectileImmediate()
	{
		canUpdate = false;
		gameObject.SetActive(false);
	}
}
