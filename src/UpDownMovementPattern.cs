/*
 * Moves this object along its local negative x axis by three units per second, multiplied by speed
 * and frame time.
 */
using UnityEngine;

public class UpDownMovementPattern : MovementPattern
{
	#region

	private float _speed;
	Vector3 toTranslate;

	#endregion
	
	#region class methods

	public void ToTranslate(float speed)
	{
		// Apply custom negative x translation
		toTranslate = new Vector3(-3f * Time.deltaTime * speed, 0.0f, 0.0f);
		gameObject.transform.Translate(toTranslate);
	}
	#endregion
}
