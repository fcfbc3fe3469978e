/*
 * One configurable stage of an entity's movement along a shared path curve. Its settings live in
 * the serialized AnimationStepVO, which the properties read through, and the component itself adds
 * only a runtime repeat counter. Init passes an entity id to the VO, Begin zeroes the counter, and
 * CanContinue compares the counter with the configured repeats. EndStep flips the invert flags for
 * steps set to toggle. The static helpers copy a step's settings onto another GameObject as the
 * right component subclass.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class AnimationStep : MonoBehaviour
{
    private int currentRepeatCount;
    public AnimationStepVO animationStepVO;

    public int CurrentRepeatCount
    {
        get { return currentRepeatCount; }
        set { currentRepeatCount = value; }
    }

    /// <summary>
    /// Ensures a VO exists for a freshly added component; because of ExecuteInEditMode, this also
    /// runs in the editor.
    /// </summary>
    protected virtual void Awake()
    {
        if (animationStepVO == null)
        {
            animationStepVO = new AnimationStepVO();
        }
    }

    public virtual void Init(int inEntityId)
    {
        animationStepVO.Init(inEntityId);
    }

    public string StepName
    {
        get { return animationStepVO.name; }
        set { animationStepVO.name = value; }
    }

    public string AnimationTargetName
    {
        get { return animationStepVO.animationTargetName; }
    }

    public void SetAnimationCurve(WelralinAnimationCurve value)
    {
        animationStepVO.animationCurve = value;
    }

    public WelralinAnimationCurve GetAnimationCurve()
    {
        return animationStepVO.animationCurve;
    }

    public int RepeatCount
    {
        get { return animationStepVO.repeatCount; }
    }

    public bool InvertX
    {
        get { return animationStepVO.invertX; }
    }

    public bool InvertY
    {
        get { return animationStepVO.invertY; }
    }

    public bool ToggleXDirection
    {
        get { return animationStepVO.toggleXDirection; }
    }

    public bool ToggleYDirection
    {
        get { return animationStepVO.toggleYDirection; }
    }

    public float PlanetHorizontalModifier
    {
        get { return animationStepVO.planetHorizontalModifier; }
    }

    public float PlanetVerticalModifier
    {
        get { return animationStepVO.planetVerticalModifier; }
    }

    public virtual void Begin()
    {
        ResetCount();
    }

    public void ResetCount()
    {
        CurrentRepeatCount = 0;
    }

    public void ResetValues()
    {
        ResetCount();
        animationStepVO.Reset();
    }

    /// <summary>
    /// A repeatCount of -1 means unlimited. Otherwise counts up to and including repeatCount pass,
    /// so with 2 the counts 0, 1 and 2 pass and 3 fails.
    /// </summary>
    public bool CanContinue()
    {
        if (animationStepVO.repeatCount == -1 || currentRepeatCount <= animationStepVO.repeatCount)
        {
            return true;
        }
        return false;
    }

    public bool HasAnimationCurve()
    {
        if (animationStepVO.animationCurve == null)
        {
            return false;
        }
        return true;
    }

    public virtual void TidyStep(bool isDead = false)
    {
    }

    /// <summary>
    /// Toggling makes alternate passes mirror each other: invertX goes from false to true after one
    /// pass and back to false after the next.
    /// </summary>
    public virtual void EndStep()
    {
        if (animationStepVO.toggleXDirection)
        {
            animationStepVO.invertX = !animationStepVO.invertX;
        }
        if (animationStepVO.toggleYDirection)
        {
            animationStepVO.invertY = !animationStepVO.invertY;
        }
    }

    /// <summary>
    /// Picks the component by the requested type. BasicStep goes through DuplicateAnimationStep,
    /// which still chooses a foreword, afterword or plain step by the source's own type. Attack and
    /// capture steps use their subclasses' helpers, and any other type returns null.
    /// </summary>
    public static AnimationStep DuplicateAnimationStepWithTypeOnGameObject(AnimationStep step, AnimationStepVO.AnimationStepType stepType, GameObject targetGO)
    {
        AnimationStep duplicate = null;
        if (stepType == AnimationStepVO.AnimationStepType.BasicStep)
        {
            duplicate = DuplicateAnimationStep(step, targetGO, null);
        }
        else if (stepType == AnimationStepVO.AnimationStepType.AttackStep)
        {
            duplicate = AnimationStep_Attack.DuplicateAnimationStep(step, targetGO);
        }
        else if (stepType == AnimationStepVO.AnimationStepType.CaptureStep)
        {
            duplicate = AnimationStep_Capture.DuplicateAnimationStep(step, targetGO);
        }
        return duplicate;
    }

    public static AnimationStep DuplicateAnimationStep(AnimationStep stepToDuplicate, GameObject targetGO, AnimationStep targetAnimationStep = null)
    {
        AnimationStep duplicate = null;
        // A target that is passed in keeps its component type and only has its VO fields
        // overwritten.
        if (targetAnimationStep != null)
        {
            duplicate = targetAnimationStep;
        }
        else if (stepToDuplicate.animationStepVO.stepType == AnimationStepVO.AnimationStepType.ForewordStep)
        {
            // AddComponent runs the new step's Awake on an active GameObject, so its VO exists
            // before the fields are copied in.
            duplicate = targetGO.AddComponent<ForewordAnimationStep>();
        }
        else if (stepToDuplicate.animationStepVO.stepType == AnimationStepVO.AnimationStepType.AfterwordStep)
        {
            duplicate = targetGO.AddComponent<AfterwordAnimationStep>();
        }
        else
        {
            duplicate = targetGO.AddComponent<AnimationStep>();
        }

        // The curve reference is copied, so both steps share one WelralinAnimationCurve. The
        // runtime repeat counter isn't copied, so a new component starts at 0.
        AnimationStepVO source = stepToDuplicate.animationStepVO;
        AnimationStepVO target = duplicate.animationStepVO;
        target.name = source.name;
        target.stepType = source.stepType;
        target.PreviousStepType = target.stepType;
        target.animationTargetName = source.animationTargetName;
        target.animationCurve = source.animationCurve;
        target.repeatCount = source.repeatCount;
        target.invertX = source.invertX;
        target.invertY = source.invertY;
        target.toggleXDirection = source.toggleXDirection;
        target.toggleYDirection = source.toggleYDirection;
        target.planetHorizontalModifier = source.planetHorizontalModifier;
        target.planetVerticalModifier = source.planetVerticalModifier;
        duplicate.animationStepVO = target;
        return duplicate;
    }
}
