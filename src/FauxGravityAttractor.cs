/*
 * The centre that faux gravity bodies fall toward. Attract pulls a body's rigidbody toward this
 * transform's position and turns the body so that its up points away from the centre.
 */
using UnityEngine;

public class FauxGravityAttractor : MonoBehaviour
{
	public float gravity = -10.0f;

	public void Attract(FauxGravityBody body)
	{
		Transform bodyTransform = body.transform;
		Vector3 gravityUp = (bodyTransform.position - transform.position).normalized;

		body.rigidbody.AddForce(gravityUp * gravity * body.rigidbody.mass);
		bodyTransform.rotation = Quaternion.FromToRotation(bodyTransform.up, gravityUp) * bodyTransform.rotation;
	}
}
