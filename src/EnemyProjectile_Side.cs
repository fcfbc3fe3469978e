/*
 * An enemy shot fired from one side of its enemy: it drifts out to that side as it falls.
 */
using UnityEngine;

public class EnemyProjectile_Side : EnemyProjectile
{
	public enum MissileSide { LEFT, RIGHT }

	public float sideDrift = 0.3f;
	protected MissileSide side;

	public virtual void Init(MissileSide inSide, float inHeading)
	{
		side = inSide;
		Init(inHeading);
	}

	protected override Vector3 Direction()
	{
		Vector3 outward = Quaternion.Euler(0, 0, heading) * (side == MissileSide.LEFT ? Vector3.left : Vector3.right);
		return (base.Direction() + outward * sideDrift).normalized;
	}
}
