/*
 * Moves an entity by playing an ordered list of AnimationStep components found on the same
 * GameObject, with an optional foreword step before the list and an optional afterword step after
 * it. Setup sets the entity id, links curves, gathers and sorts the steps and starts the first
 * one. From then on each Step call samples the current step's curve at the elapsed time and
 * returns the change since the previous sample, scaled by that step's horizontal and vertical
 * modifiers. When a step can no longer repeat, GetAnimationNextStep picks the next step, wrapping
 * the list for whole-sequence repeats, and OnSequenceEnded fires once no step is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class AnimationStepSequence : MonoBehaviour
{
	/// <summary>
	/// Passed to each step's Init in InitAnimationSteps, so it must be set before that call, as
	/// Setup does.
	/// </summary>
	public int entityId;
	
	/// <summary>
	/// Filled from a ForewordAnimationStep component; GetAnimationStep picks it ahead of the main
	/// list for as long as its CanContinue returns true.
	/// </summary>
	public AnimationStep foreword;
	public AnimationStep afterword;
	
	/// <summary>
	/// Main steps, sorted by the number in their StepName; after InitAnimationSteps, index i here
	/// matches index i in stepVOs.
	/// </summary>
	public List<AnimationStep> stepsInSequence = new List<AnimationStep>();
	/// <summary>
	/// Parallel to stepsInSequence; AddStepByVOIndex, AuditRemoved and ReplaceStepWithNewType
	/// depend on both lists sharing indexes.
	/// </summary>
	public List<AnimationStepVO> stepVOs = new List<AnimationStepVO>();
	public int stepCount;

	public Dictionary<object,bool> editorListItemStates = new Dictionary<object,bool>();
	
	private AnimationStep currentStep;
	private WelralinAnimationCurve currentCurve;

	public int sequenceCurrentRepeatCount; // this gets incremented after the last step is done
	/// <summary>
	/// -1 repeats forever; otherwise the list plays this value plus one times, since the check is
	/// &lt;=: a value of 1 gives two passes.
	/// </summary>
	public int sequenceTotalRepeatCount;
	public int currentStepIndex;
	
	private float timeCurrentStepInitialized = 0.0f;
	/// <summary>
	/// Elapsed time, measured from timeCurrentStepInitialized, at which the current repeat ends; it
	/// grows by one curve length per repeat, so a 2 s curve ends repeats at 2, 4, 6 s.
	/// </summary>
	private float nextUpdateTime = 0.0f;
	private float currentAnimationStepLength = 0.0f;
	
	private Vector3 startPosition = new Vector3();
	/// <summary>
	/// Last sampled curve position, which turns each sample into a delta rather than an absolute
	/// position.
	/// </summary>
	private Vector3 previousPosition = new Vector3();
	
	private float currentPlanetHorizontalModifier;
	private float currentPlanetVerticalModifier;
	private bool hasInitialized = false;
	private float totalXOffsetForThisStep = 0;
	
	public void Setup(int inEntityId)
	{
		entityId = inEntityId;
		ConnectCurveReferences();
		InitAnimationSteps();
		BeginSequence();
	}
	
	public void InitAnimationSteps()
	{
		int i = 0;
		// GetComponents also returns subclasses, so attack, capture, foreword and afterword steps
		// all come back in this one array.
		AnimationStep[] animationSteps = gameObject.GetComponents<AnimationStep>();
		
		stepVOs = new List<AnimationStepVO> ();
		stepsInSequence = new List<AnimationStep> ();
		
		
		for (i = 0; i < animationSteps.Length; i++) 
		{
			AnimationStep animStep = animationSteps[i];
			animStep.Init(entityId);
			
			// Foreword and afterword steps are kept out of the main list and only stored in their
			// own fields.
			if (animStep is ForewordAnimationStep)
			{
				foreword = animStep;
				if (stepsInSequence.Contains(foreword))
				{
					stepsInSequence.Remove(foreword);
				}
			}
			else if (animStep is AfterwordAnimationStep)
			{
				afterword = animStep;
				if (stepsInSequence.Contains (afterword))
				{
					stepsInSequence.Remove(afterword);
				}
			}
			else
			{
				stepsInSequence.Add(animStep);
			}
		}
		
		// Sorting happens before stepVOs is built, so both lists end up in the same order.
		SortStepsByStepName();
		
		for (i = 0; i < stepsInSequence.Count; i++ )
		{
			AnimationStep step = stepsInSequence[i];
			
			// Attack and capture steps hand over their own VO fields instead of animationStepVO.
			if (step is AnimationStep_Attack)
			{
				stepVOs.Add ((step as AnimationStep_Attack).animationAttackStepVO);
			}
			else if (step is AnimationStep_Capture)
			{
				stepVOs.Add ((step as AnimationStep_Capture).animationStepCaptureVO);
			}
			else
			{
				stepVOs.Add (step.animationStepVO);
			}
		}
		hasInitialized = true;
	}
	
	public void SortStepsByStepName()
	{
		stepsInSequence.Sort(SortSequenceByName);
	}
	
	/// <summary>
	/// Expects names like "Step 12": the "Step " prefix is removed and the rest parsed, so "Step 2"
	/// sorts before "Step 10" numerically; a name that is not a number after the prefix makes
	/// int.Parse throw a FormatException.
	/// </summary>
	public int SortSequenceByName(AnimationStep stepA, AnimationStep stepB)
	{
		string stringA = stepA.StepName;
		stringA = stringA.Replace ("Step ", string.Empty);
		int intA = int.Parse (stringA);
		
		string stringB = stepB.StepName;
		stringB = stringB.Replace ("Step ", string.Empty);
		int intB = int.Parse (stringB);
		
		if (intA > intB)
		{
			return 1;
		}
		else if (intA < intB)
		{
			return -1;
		}
		return 0;
	}
	
	/// <summary>
	/// Adds a plain AnimationStep holding the VO at this index and inserts it at the same position;
	/// the index must be valid in stepVOs and no greater than stepsInSequence.Count.
	/// </summary>
	public void AddStepByVOIndex(int stepVOIndex)
	{
		AnimationStep step = gameObject.AddComponent<AnimationStep>();
		step.animationStepVO = stepVOs[stepVOIndex];
		stepsInSequence.Insert(stepVOIndex, step);
	}
	
	/// <summary>
	/// Lists the steps whose animationStepVO no longer appears in stepVOs; it neither removes nor
	/// destroys them.
	/// </summary>
	public List<AnimationStep> AuditRemoved()
	{
		List<AnimationStep> stepsRemoved = new List<AnimationStep>();
		for (int i = 0; i < stepsInSequence.Count; i++)
		{
			AnimationStepVO targetVO = stepsInSequence[i].animationStepVO;
			if (!stepVOs.Contains(targetVO))
			{
				stepsRemoved.Add (stepsInSequence[i]);
			}
		}
		return stepsRemoved;
	}
	
	/// <summary>
	/// For each step whose VO is this exact instance, a copy of the requested stepType is made on
	/// this GameObject and written into both lists at that index; the old step (the last one
	/// matched) is returned, or null if none matched, and its component is left for the caller.
	/// </summary>
	public AnimationStep ReplaceStepWithNewType(AnimationStepVO stepVOToChange)
	{
		AnimationStep ret = null;
		for (int i = 0; i < stepsInSequence.Count; i++)
		{
			if (stepVOToChange == stepsInSequence[i].animationStepVO)
			{
				ret = stepsInSequence[i];
				AnimationStep targetStep = AnimationStep.DuplicateAnimationStepWithTypeOnGameObject(ret, stepVOToChange.stepType, this.gameObject);
				stepsInSequence[i] = targetStep;
				stepVOs[i] = targetStep.animationStepVO;
			 }
		}
		return ret;
	}

	/// <summary>
	/// If no foreword, main step or afterword can run, currentStep stays null and Step keeps
	/// returning zero.
	/// </summary>
	public void BeginSequence()
	{
		sequenceCurrentRepeatCount = 0;
		currentStepIndex = 0;
		
		currentStep = GetAnimationStep();
		if (currentStep != null)
		{
			SetupCurrentAnimationStep();
		}
	}
	
	public string GetCurrentStepName()
	{
		if (currentStep == null)
		{
			return string.Empty;
		}
		else
		{
			return currentStep.StepName;
		}
	}
	
	
	/// <summary>
	/// A curve is looked up by each step's AnimationTargetName and assigned only to steps that have
	/// none; a step still lacking a curve is given one later in SetupCurrentAnimationStep.
	/// </summary>
	public void ConnectCurveReferences()
	{
		for (int i = 0; i < stepsInSequence.Count; i++)
		{
			AnimationStep step = stepsInSequence[i];
			WelralinAnimationCurve curve = AnimationCurveManager.Instance.GetAnimationCurveRef(step.AnimationTargetName);
			
			// this will link/validate the step's animation curves
			if (curve != null && !step.HasAnimationCurve())
			{
				step.SetAnimationCurve(curve);
			}
			else
			{
				Debug.LogError ("Warning: Unable to locate WelralinAnimationCurve with name: " + step.AnimationTargetName );
			}
			
		}
	}
	
	/// <summary>
	/// Chooses, in order: the foreword while it can continue, the main step at currentStepIndex
	/// while repeats remain, then the afterword while it can continue, else null. With three steps
	/// and a total of 1, the index reaching 3 wraps to 0 and the repeat count becomes 1, so the
	/// list plays again; on the next wrap the count becomes 2, which is greater than 1, so the
	/// afterword or null is returned.
	/// </summary>
	public AnimationStep GetAnimationStep ()
	{
		AnimationStep step = null;
		
		if (foreword != null && foreword.CanContinue())
		{
			step = foreword;
		}
		else 
		{ 
			if (stepsInSequence.Count > 0) 
			{
				// sequenceTotalRepeatCount -1 is infinite
				if (sequenceCurrentRepeatCount <= sequenceTotalRepeatCount || sequenceTotalRepeatCount == -1)
				{
					// this is the point where after going through all animations in 
					// the sequence we repeat this step
					if ( currentStepIndex >= stepsInSequence.Count )
					{
						currentStepIndex = 0;
						
						sequenceCurrentRepeatCount++;
						// if we are done repeating, but -1 repeat is infinite
						// afterword should run
						if (sequenceCurrentRepeatCount > sequenceTotalRepeatCount 
							&& sequenceTotalRepeatCount != -1 )
						{
							if (afterword != null && afterword.CanContinue())
							{
								step = afterword;
							}
							return step;
						}
						// Each wrap resets every main step so its own repeat state starts fresh
						// for the next pass.
						ReinitializeSteps();
					}
					step = stepsInSequence[currentStepIndex];
					return step;
				}
			}
			
			if (afterword != null && afterword.CanContinue())
			{
				step = afterword;
			}
		}
		return step;
	}
	
	public void ReinitializeSteps()
	{
		for (int i = 0; i < stepsInSequence.Count; i++)
		{
			stepsInSequence[i].ResetValues();
		}
	}
	
	public AnimationStep GetAnimationNextStep ()
	{
		// increment the step and do the completion stuff if we are not 
		// on the forweord or afterword steps
		if (!(currentStep is ForewordAnimationStep)
			&& !(currentStep is AfterwordAnimationStep))
		{
			currentStepIndex ++;
		}
		
		// Foreword and afterword do not advance the index, so each one stays selected until its
		// CanContinue returns false.
		return GetAnimationStep ();
	}
	
	/// <summary>
	/// Needs a non-null currentStep; it restarts timing from Time.time and measures the first delta
	/// from the curve's position at time 0.
	/// </summary>
	public void SetupCurrentAnimationStep()
	{
		currentStep.Begin ();
		
		// reset values for step
		timeCurrentStepInitialized = Time.time;
		
		// get the curve associated with this step
		if (currentStep.GetAnimationCurve() == null)
		{
			WelralinAnimationCurve curve = AnimationCurveManager.Instance.GetAnimationCurveRef(currentStep.AnimationTargetName);
			currentStep.SetAnimationCurve(curve);
		}
		
		currentCurve = currentStep.GetAnimationCurve();
		currentAnimationStepLength = currentStep.GetAnimationCurve().Length;
		
		// set the current modifiers for this step
		SetCurrentStepModifiers();
		
		// this will be used to determine when this step needs to get an update
		nextUpdateTime = currentAnimationStepLength;
		
		startPosition =  currentCurve.SimulateCurvePosAtTime(0.0f);
		previousPosition = startPosition;
		
		totalXOffsetForThisStep = 0;
	}
	
	/// <summary>
	/// Returns the offset since the previous call. With a 2 s curve and a call at 2.1 s, the sample
	/// just short of 2 s closes this repeat; if the step continues, the sample at 2.1 s is added as
	/// well, otherwise the next step is set up and its first sample waits for the next call.
	/// </summary>
	public Vector2 Step ()
	{
		Vector2 ret = Vector2.zero;
		
		if (currentStep == null)
		{
			return ret;
		}
		
		float curAnimTime = Time.time - timeCurrentStepInitialized;
		
		// step repeat and end case
		if (curAnimTime/nextUpdateTime >= 1.0f)
		{
			ret += GetOffsetAtTimeSignature(nextUpdateTime - 0.00001f);
			totalXOffsetForThisStep += ret.x;
			currentStep.CurrentRepeatCount ++;
			EndCurrentStepRepeat();
			
			// repeat the animation
			if (currentStep.CanContinue())
			{
				// The delta base goes back to the curve start so the next repeat's movement begins
				// from there.
				previousPosition = startPosition;
				nextUpdateTime +=  currentAnimationStepLength; 
			}
			else
			{
				currentStep.TidyStep(false);
				
				// if there are no more steps, halt execution of the animation
				currentStep = GetAnimationNextStep();
				if (currentStep == null)
				{
					if (OnSequenceEnded != null)
					{
						OnSequenceEnded();
					}
				}
				else
				{
					SetupCurrentAnimationStep();
				}
				return ret;
				
			}
		}
		ret += GetOffsetAtTimeSignature (curAnimTime);
		return ret;
	}
	
	/// <summary>
	/// The modifiers are read again after EndStep, so the next repeat uses the step's values as
	/// they stand after that call.
	/// </summary>
	public void EndCurrentStepRepeat()
	{
		if (currentStep)
		{
			currentStep.EndStep();
			SetCurrentStepModifiers();
		}
		
		
	}
	
	/// <summary>
	/// Tidies the current step with true and clears it so later Step calls return zero;
	/// OnSequenceEnded is not raised here.
	/// </summary>
	public void ShutDownSequence()
	{
		if (currentStep != null)
		{
			EndCurrentStepRepeat();
			currentStep.TidyStep(true);
			currentStep = null;
		}
	}
	
	public void SetCurrentStepModifiers ()
	{
		currentPlanetHorizontalModifier = currentStep.PlanetHorizontalModifier;
		// An inverted axis flips the sign: a modifier of 2 with InvertX set becomes -2.
		currentPlanetHorizontalModifier *= (currentStep.InvertX) ? -1 : 1;
		
		currentPlanetVerticalModifier = currentStep.PlanetVerticalModifier;
		currentPlanetVerticalModifier *= (currentStep.InvertY) ? -1 : 1;
	}
	
	/// <summary>
	/// Each call also overwrites previousPosition, so two calls at the same time return zero the
	/// second time. With a previous x of 1.0, a new x of 1.5 and a horizontal modifier of -2, the x
	/// offset is -1.0; z is ignored.
	/// </summary>
	public Vector2 GetOffsetAtTimeSignature (float inTimeSignature)
	{
		
		Vector2 ret = Vector2.zero;
		
		if (currentCurve == null)
		{
			return ret;
		}
		
		Vector3 pos = currentCurve.SimulateCurvePosAtTime (inTimeSignature);
		float newx, previousx, xdiff;
		
		float newy, previousy, ydiff;
		float offsetY = 0.0f;
		newx = pos.x;
		
		previousx = previousPosition.x;
		xdiff = newx - previousx;
		xdiff *= currentPlanetHorizontalModifier;
		
		newy = pos.y;
		
		previousy = previousPosition.y;
		ydiff = newy - previousy;
		offsetY = ydiff * currentPlanetVerticalModifier;
		
		previousPosition = new Vector3(pos.x, pos.y, 0 );
		
		ret.x = xdiff;
		ret.y = offsetY;
		
		return ret;
	}
	
	// factory helper - creates an animationStepSequence on the target gameObject
	public static AnimationStepSequence DuplicateAnimationStepSequenceOnTarget(AnimationStepSequence sequenceToDuplicate, GameObject target)
	{
		if (target == null)
		{
			return null;
		}
		
		AnimationStepSequence clonedSequence = target.AddComponent<AnimationStepSequence>();
		
		//copy the steps and create new duplicated steps
		List<AnimationStep> stepsFromSequence = sequenceToDuplicate.stepsInSequence;
		
		// Only the repeat total and the steps are copied; the clone is not set up, so stepVOs
		// stays empty until InitAnimationSteps runs on it.
		clonedSequence.sequenceTotalRepeatCount = sequenceToDuplicate.sequenceTotalRepeatCount;
		
		
		// duplicate forward and afterword if there is one
		if (sequenceToDuplicate.foreword != null 
			&& sequenceToDuplicate.foreword.AnimationTargetName != string.Empty)
		{
			clonedSequence.foreword = AnimationStep.DuplicateAnimationStep(sequenceToDuplicate.foreword, target, null);
			clonedSequence.foreword.StepName = "foreword";
		}
		else 
		{
			clonedSequence.foreword = null;
		}
		
		if (sequenceToDuplicate.afterword != null 
			&& sequenceToDuplicate.afterword.AnimationTargetName != string.Empty)
		{
			clonedSequence.afterword = AnimationStep.DuplicateAnimationStep(sequenceToDuplicate.afterword, target, null);
			clonedSequence.afterword.StepName = "afterword";
		}
		else 
		{
			clonedSequence.afterword = null;
		}
		
		for (int i = 0 ; i < stepsFromSequence.Count; i++)
		{
			AnimationStep step = stepsFromSequence[i];
			
			// Each main step is copied as the type named by its VO's stepType.
			AnimationStep newSequenceStep = AnimationStep.DuplicateAnimationStepWithTypeOnGameObject(step, step.animationStepVO.stepType, target);
			clonedSequence.stepsInSequence.Add(newSequenceStep);
		}
		
		clonedSequence.stepCount = clonedSequence.stepsInSequence.Count;
		
		return clonedSequence;
	}
	
	// helper for collider additions
	public List<AnimationStep_Attack> GetAnimationStepAttackArray()
	{
		List<AnimationStep_Attack> stepAttacks = new List<AnimationStep_Attack>();
		// Only main steps are scanned; the foreword and afterword are not checked.
		for (int i = 0; i < stepsInSequence.Count; i++)
		{
			if (stepsInSequence[i] is AnimationStep_Attack)
			{
				stepAttacks.Add (stepsInSequence[i] as AnimationStep_Attack);
			}
		}
		
		return stepAttacks;
	}
	
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so these components and this sequence
	/// still exist for the rest of the current frame.
	/// </summary>
	public void ClearSteps()
	{
		if (currentStep != null)
		{
			currentStep.TidyStep(true);
		}
		
		// remove the foreword, afteword and steps
		if (foreword != null)
		{
			Destroy (foreword);
		}
		if (afterword != null)
		{
			Destroy (afterword);
		}
		for (int i = 0; i < stepsInSequence.Count; i++)
		{
			Destroy(stepsInSequence[i]);
		}
		
		Destroy(this);
	}
	
	public delegate void OnSequenceEndedHandler();
	/// <summary>
	/// Raised from Step when no next step is left after the current one finishes.
	/// </summary>
	public event OnSequenceEndedHandler OnSequenceEnded;
}
