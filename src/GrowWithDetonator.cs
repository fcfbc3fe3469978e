/*
 * Each frame scales the object to 2.1 times the detonator range, flattened to a fifth in height,
 * and fades its tint alpha from 0.7 to zero as range.x nears maxRange.x.
 */
using UnityEngine;
[RequireComponent(typeof (Detonator))]



public class GrowWithDetonator : MonoBehaviour 
{
	public Detonator detonator;
	private Transform xform;

	private void Awake () 
	{
		xform = transform;
	}

	private void Update () 
	{

		Vector3 scale = (detonator.range * 2.1f);
		scale.y *= .2f;

		xform.localScale = scale;

		Color newColor = renderer.material.GetColor("_TintColor");
		// For example, range.x 5 of maxRange.x 10 gives alpha 0.35.
		newColor.a = Mathf.Lerp(0.7f, 0.0f, detonator.range.x / detonator.maxRange.x);
		renderer.material.SetColor("_TintColor", newColor);
	}
}
