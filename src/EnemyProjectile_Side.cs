/*
 * An enemy shot fired from one side of its enemy: it is thrown out to that side at launch, the
 * throw dying away over sideTime, while it flies on to the ground.
 */
using UnityEngine;

public class EnemyProjectile_Side : EnemyProjectile
{
	public enum MissileSide { LEFT, RIGHT }

	public float sideSpeed = 3.0f;
	public float sideTime = 0.5f;
	protected MissileSide side;

	public virtual void Init(MissileSide inSide, float inHeading)
	{
		side = inSide;
		Init(inHeading);
	}

	protected override void Update()
	{
		if (canUpdate)
		{
			Vector3 outward = Quaternion.Euler(0, 0, heading) * (side == MissileSide.LEFT ? Vector3.left : Vector3.right);
			transform.position += outward * sideSpeed * Mathf.Max(0.0f, 1.0f - (Time.time - launchTime) / sideTime) * Time.deltaTime;
		}
		base.Update();
	}
}
