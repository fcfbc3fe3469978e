/*
 * Stores one serialized animation step: its type, curve, target name, planet modifiers, repeat
 * count and axis flags. Init records the starting invert flags, and Reset later restores them.
 * CopyTo copies the settings onto another step, and Init sets which previous type the step starts
 * with.
 */
using UnityEngine;

[System.Serializable()]
public class AnimationStepVO 
{
	protected int enemyId;

	public enum AnimationStepType
	{
		BasicStep = 0,
		AttackStep,
		CaptureStep,
		ForewordStep,
		AfterwordStep,
	}

	[SerializeField]
	public AnimationStepType stepType;
	private AnimationStepType previousStepType;
	public AnimationStepType PreviousStepType
	{
		get { return previousStepType;}
		set{ previousStepType = value;}
	}

	[SerializeField]
	public string name = string.Empty;

	public WelralinAnimationCurve animationCurve;

	[SerializeField]
	public string animationTargetName = string.Empty;

	[SerializeField]
	public float planetHorizontalModifier = 1.0f;
	[SerializeField]
	public float planetVerticalModifier = 1.0f;

	[SerializeField]
	public int repeatCount;

	[SerializeField]
	public bool invertX;
	/// <summary>
	/// Snapshot taken by Init or CopyTo. Reset restores invertX from it, so Reset before either of
	/// those sets invertX to false.
	/// </summary>
	private bool initialInvertX;

	[SerializeField]
	public bool invertY;
	private bool initialInvertY;

	[SerializeField]
	public bool toggleXDirection;

	[SerializeField]
	public bool toggleYDirection;

	/// <summary>
	/// Copies the settings but not enemyId. The target returns the same instance, so calls can be
	/// chained. The target's initial invert values match the copied flags, so its Reset works
	/// without Init.
	/// </summary>
	public virtual AnimationStepVO CopyTo(AnimationStepVO targetAnimationStepVO)
	{
		targetAnimationStepVO.name =  name;
		targetAnimationStepVO.animationTargetName =  animationTargetName;
		targetAnimationStepVO.animationCurve =  animationCurve;
		targetAnimationStepVO.repeatCount = repeatCount;

		targetAnimationStepVO.invertX = targetAnimationStepVO.initialInvertX = invertX;
		targetAnimationStepVO.invertY = targetAnimationStepVO.initialInvertY = invertY;

		targetAnimationStepVO.toggleXDirection =  toggleXDirection;
		targetAnimationStepVO.toggleYDirection =  toggleYDirection;

		targetAnimationStepVO.planetHorizontalModifier =  planetHorizontalModifier;
		targetAnimationStepVO.planetVerticalModifier =  planetVerticalModifier;

		targetAnimationStepVO.stepType = this.stepType;
		// Unlike Init, a copy starts with its previous type equal to its own step type.
		targetAnimationStepVO.previousStepType = targetAnimationStepVO.stepType;

		return targetAnimationStepVO;
	}

	/// <summary>
	/// Only Foreword and Afterword steps keep their own type as the previous type. Every other type
	/// starts from BasicStep, and subclasses may overwrite this afterwards.
	/// </summary>
	public virtual void Init(int inEntityId)
	{
		enemyId = inEntityId;
		initialInvertX = invertX;
		initialInvertY = invertY;
		if(stepType == AnimationStepType.ForewordStep)
		{
			PreviousStepType = AnimationStepType.ForewordStep;
		}
		else if(stepType == AnimationStepType.AfterwordStep)
		{
			PreviousStepType = AnimationStepType.AfterwordStep;
		}
		else
		{
			PreviousStepType = AnimationStepType.BasicStep;
		}
	}

	/// <summary>
	/// Undoes any runtime changes to invertX/invertY that were made since the last Init or CopyTo.
	/// </summary>
	public void Reset()
	{
		invertX = initialInvertX;
		invertY = initialInvertY;
	}
}
