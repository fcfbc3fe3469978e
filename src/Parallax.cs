/*
 * A background layer that turns about the planet's centre by a share of the hero's turn, plus a
 * drift from the wind. It registers with the world's ParallaxManager when it starts.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
	public float headingRate = 0.5f;
	public float windRate = 0.02f;

	public virtual void Start()
	{
		if (World.Instance != null)
		{
			World.Instance.GetComponent<ParallaxManager>().AddLayer(this);
		}
	}

	public virtual void UpdateHorizontalPosition(float horizontalUpdate, float inWindSpeed)
	{
		transform.RotateAround(Vector3.zero, Vector3.forward, horizontalUpdate * headingRate + inWindSpeed * windRate);
	}
}
