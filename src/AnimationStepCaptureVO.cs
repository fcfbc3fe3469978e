/*
 * Holds a capture animation step's target building and timing modifier. Init runs the base setup,
 * then marks the step as a capture step.
 */
using UnityEngine;

[System.Serializable()]
[ExecuteInEditMode()]
public class AnimationStepCaptureVO : AnimationStepVO
{
	public int buildingId;

	private float captureTime;
	public float CaptureTime
	{
		get { return captureTime; }
	}

	public float captureTimingModifier = 1.0f;

	public delegate void OnFiringTimeoutHandler();
	public static event OnFiringTimeoutHandler OnFiringTimeout;

	public override void Init(int inEntityId)
	{
		base.Init(inEntityId);

		// Replaces the PreviousStepType chosen by base.Init.
		stepType = PreviousStepType = AnimationStepType.CaptureStep;
	}
}
