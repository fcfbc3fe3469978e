/*
 * The Totem's disc: it rolls around the planet at the height it was fired from, toward the side the
 * hero is on, and passes through the environment.
 */
using UnityEngine;

public class EnemyProjectile_TotemDisc : EnemyProjectile
{
	private float rollDirection = 1.0f;

	public override void Init(float inHeading)
	{
		base.Init(inHeading);
		if (Hero.heroRef != null && Hero.heroRef.truckRef != null)
		{
			rollDirection = Mathf.Sign(Mathf.DeltaAngle(inHeading, Hero.heroRef.truckRef.eulerAngles.z));
		}
	}

	protected override void Update()
	{
		if (!canUpdate) return;
		float circumference = 2.0f * Mathf.PI * Mathf.Max(transform.position.magnitude, 1.0f);
		transform.RotateAround(Vector3.zero, Vector3.forward, rollDirection * speed * Time.deltaTime / circumference * 360.0f);
		if (Time.time - launchTime > lifeTime) EndProjectile();
	}
}
