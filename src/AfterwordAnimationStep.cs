/// <summary>
/// Marks its step VO as an afterword step once the base Awake has created it.
/// </summary>
public class AfterwordAnimationStep : AnimationStep
{
    protected override void Awake()
    {
        base.Awake();
        animationStepVO.stepType = AnimationStepVO.AnimationStepType.AfterwordStep;
    }
}
