/*
 * Relies on base.Awake to create the step VO, then tags it as a foreword step.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ForewordAnimationStep : AnimationStep
{	
	#region mono
	protected override void Awake()
	{
		base.Awake();
		animationStepVO.stepType = AnimationStepVO.AnimationStepType.ForewordStep;
	}
	#endregion

}
