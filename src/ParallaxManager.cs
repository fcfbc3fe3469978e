/*
 * Moves the registered parallax layers each physics step by how far the hero's truck has turned
 * about the planet since the last step, with the world's wind speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxManager : MonoBehaviour
{
	private List<Parallax> layers = new List<Parallax>();
	private float lastHeading;
	private bool hasHeading;

	public void AddLayer(Parallax layer)
	{
		layers.Add(layer);
	}

	public void UpdatePosition(float windSpeed)
	{
		if (Hero.heroRef == null || Hero.heroRef.truckRef == null) return;

		float heading = Hero.heroRef.truckRef.eulerAngles.z;
		float turn = hasHeading ? Mathf.DeltaAngle(lastHeading, heading) : 0.0f;
		lastHeading = heading;
		hasHeading = true;

		for (int i = 0; i < layers.Count; i++)
		{
			if (layers[i]) layers[i].UpdateHorizontalPosition(turn, windSpeed);
		}
	}
}
