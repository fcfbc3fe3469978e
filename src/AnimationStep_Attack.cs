/*
 * Runs a timed firing loop for one attack step of an entity's animation sequence. Begin starts a
 * coroutine that waits the step's firing delay and then ticks once per animation-curve length,
 * asking the GameObject to fire through SendMessage. A non-zero cooldown blocks firing through the
 * canFire flag until a second coroutine clears it. TidyStep stops both coroutines and resets the
 * flag so the next run starts clean.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[ExecuteInEditMode]
public class AnimationStep_Attack : AnimationStep
{
	[SerializeField]
	public AnimationStepAttackVO animationAttackStepVO;

	private bool canFire = true;

	#region mono
	protected override void Awake()
	{
		// The serialized VO is created when absent and shared with the base animationStepVO field,
		// so base-class code and this class edit the same object.
		if(animationAttackStepVO == null)
		{
			animationAttackStepVO = new AnimationStepAttackVO();
			animationStepVO = animationAttackStepVO;
		}
		else
		{
			animationStepVO = animationAttackStepVO;
		}
	}
	#endregion

	public static AnimationStep DuplicateAnimationStep(AnimationStep stepToDuplicate, GameObject targetGO)
	{
		AnimationStep_Attack newStep = targetGO.AddComponent<AnimationStep_Attack>();
		newStep = (AnimationStep_Attack)AnimationStep.DuplicateAnimationStep(stepToDuplicate, targetGO, newStep);

		// The base copies the shared members; the attack-only fields are copied only when the
		// source is also an attack step.
		if(stepToDuplicate is AnimationStep_Attack)
		{
			//additional members
			(newStep.animationStepVO as AnimationStepAttackVO).firingTimingString 
				= (stepToDuplicate.animationStepVO as AnimationStepAttackVO).firingTimingString;
			(newStep.animationStepVO as AnimationStepAttackVO).cooldownTime
				= (stepToDuplicate.animationStepVO as AnimationStepAttackVO).cooldownTime;
		}
		
		return newStep;
	}

	public override void Init(int inEntityId)
	{
		base.Init(inEntityId);
	}

	public override void Begin ()
	{		
		base.Begin();
		StartCoroutine("DoFire");
	}

	public override void EndStep()
	{
		base.EndStep();
	}

	public override void TidyStep(bool isDead = false)
	{
		base.TidyStep(isDead);

		if(isDead)
		{
			EndFire();
		}
		
		StopCoroutine("DoFire");
		StopCoroutine("CooldownFire");

		// Resetting here matters because CooldownFire was just stopped and would otherwise never
		// set the flag back.
		canFire = true;
	}

	public void Stop()
	{
		StopCoroutine("DoFire");
		gameObject.SendMessage("EndFiring", null, SendMessageOptions.DontRequireReceiver);
	}

	IEnumerator DoFire()
	{
		float cooldownTime = animationAttackStepVO.cooldownTime;
		// Firing waits for the step's FiringTime, then ticks every AnimLength seconds until
		// stopped. Example: AnimLength 0.5 and cooldown 2 means ticks every half second, but most
		// of them are skipped while canFire is false, so shots land about every 2 seconds.
		float nextFiringTime = (cooldownTime == 0) ? -1 : cooldownTime;

		yield return new WaitForSeconds(animationAttackStepVO.FiringTime);

		while (true)
		{
			if(canFire)
			{
				Fire();
			}

			yield return new WaitForSeconds(animationAttackStepVO.animationCurve.AnimLength);
		}
	}

	void Fire()
	{
		gameObject.SendMessage("DoFiring", null, SendMessageOptions.DontRequireReceiver);

		// A cooldown of 0 leaves canFire true, so every tick fires.
		if(animationAttackStepVO.cooldownTime != 0)
		{
			canFire = false;
			StartCoroutine("CooldownFire");
		}
	}

	IEnumerator CooldownFire()
	{
		yield return new WaitForSeconds(animationAttackStepVO.cooldownTime);
		canFire = true;
	}
	
	void EndFire()
	{
		gameObject.SendMessage("EndFiring", SendMessageOptions.DontRequireReceiver);
		AudioManager.StopAudio(name);
	}
}
