/*
 * Shows one colour band of a strip texture by offsetting the texture vertically: SetColor picks
 * the band's offset and lights the renderer, TurnOff hides it.
 */
using UnityEngine;

public class UVRangeSelector : MonoBehaviour
{
	public string textureName = "_MainTex";
	private float colorOffset;

	public void SetColor(float inOffset)
	{
		colorOffset = inOffset;
		renderer.enabled = true;
		renderer.material.SetTextureOffset(textureName, new Vector2(0, inOffset));
	}

	public float GetColorOffset()
	{
		return colorOffset;
	}

	public void TurnOff()
	{
		renderer.enabled = false;
	}
}
