/*
 * Awake applies optional random starting turns once; Update then spins each enabled axis at its
 * Amount in degrees per second, whatever the frame rate.
 */
using UnityEngine;

public class RotateMesh : MonoBehaviour
{
	public bool rotateAroundX;
	public bool rotateAroundY;
	public bool rotateAroundZ;
	public bool randomizeStartX;
	public bool randomizeStartY;
	public bool randomizeStartZ;
	public float xAmount = 1f;
	public float yAmount = 1f;
	public float zAmount = 1f;
	private void Awake()
	{
		if (randomizeStartX)
		{
			// Random turns use world axes through the object's own position and are applied in X,
			// Y, Z order.
			base.transform.RotateAround(base.transform.position, Vector3.left, Random.Range(-180f, 180f));
		}
		if (randomizeStartY)
		{
			base.transform.RotateAround(base.transform.position, Vector3.up, Random.Range(-180f, 180f));
		}
		if (randomizeStartZ)
		{
			base.transform.RotateAround(base.transform.position, Vector3.forward, Random.Range(-180f, 180f));
		}
	}
	private void Update()
	{
		// For example, yAmount 90 at 60 fps gives 1.5 degrees per frame, and disabled axes get
		// zero.
		Vector3 eulerStep = new Vector3((!rotateAroundX) ? 0f : (xAmount * Time.deltaTime), (!rotateAroundY) ? 0f : (yAmount * Time.deltaTime), (!rotateAroundZ) ? 0f : (zAmount * Time.deltaTime));
		base.transform.Rotate(eulerStep);
	}
}
