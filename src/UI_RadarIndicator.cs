/*
 * Base radar marker that keeps its indicator type and range colours, resets its placement on Init,
 * and leaves intensity and active display as empty hooks for subclasses.
 */
using UnityEngine;

public class UI_RadarIndicator : MonoBehaviour {

	public Color nearColor;
	public Color farColor;

	public enum IndicatorType {
		Sprite,
		CaptureSprite
	};

	public IndicatorType indicatorType = IndicatorType.Sprite;
	
	protected bool _active = true;

	virtual public void Init (IndicatorType inType) {
		indicatorType = inType;
		transform.localPosition = Vector3.zero;
		// Position is reset relative to the parent, but rotation is set in world space, so the
		// marker ends up unrotated even under a rotated parent.
		transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// The property is write-only and the base setter discards the value.
	/// </summary>
	virtual public float ColorIntensity {
		set{}
	}

	virtual public void ShowActive(bool isActive) {
	}
}
