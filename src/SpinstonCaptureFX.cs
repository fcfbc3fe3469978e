/*
 * Drives the capture beam effect for one capture step. Activate points the step's begin, end and
 * success callbacks at this component. Begin shows the root and plays the in animations and
 * particles. End or success plays the out animations, stops the particles and stops the coroutine;
 * the root is hidden only on enable.
 */
using UnityEngine;
using System.Collections;

public class SpinstonCaptureFX : WelralinFX 
{
    #region Public Variables

    public Animation topAnim;
    public Animation mainBeamAnim;

    private AnimationState topAnimIn;
    private AnimationState topAnimOut;

    private AnimationState mainAnimIn;
    private AnimationState mainAnimOut;

    public ParticleSystem haloPSystem;
    public ParticleSystem glowPSystem;
    public Transform parentTransform;
    #endregion // Public Variables

    #region Public Methods
    /// <summary>
    /// This overload, not the base's parameterless Activate, is what connects the effect. End and
    /// success share one handler.
    /// </summary>
    public void Activate(AnimationStep_Capture inCaptureStep)
    {
        inCaptureStep.CaptureBeginDelegate = OnThisEnemyCaptureBeginHandler;
        inCaptureStep.CaptureEndDelegate = OnThisEnemyCaptureResolvedHandler;
        inCaptureStep.CaptureSuccessDelegate = OnThisEnemyCaptureResolvedHandler;

        parentTransform = inCaptureStep.transform;
    }

    /// <summary>
    /// Declared without override, so it hides the base Deactivate; a call through a WelralinFX
    /// reference runs the base version.
    /// </summary>
    public void Deactivate()
    {
        OnThisEnemyCaptureResolvedHandler();
    }

    #endregion // Public Methods

    #region Protected Methods

    /// <summary>
    /// Skips the base call and sets fxRoot directly, so fxRoot must be assigned.
    /// </summary>
    protected override void OnEnable()
    {
        fxRoot.SetActive(false);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }


    /// <summary>
    /// With a parent set, it yields every fixed update until the resolve handler stops it by name.
    /// Without a parent, it ends after one frame.
    /// </summary>
    IEnumerator CaptureFXLocalUp()
    {        
        if (parentTransform != null)
        {
            while (true)
            {
                yield return new WaitForFixedUpdate();
            }
        }
        yield return null;
    }

    void OnThisEnemyCaptureBeginHandler()
    {
        fxRoot.SetActive(true);
        topAnim.Play("captureIn");
        mainBeamAnim.Play("captureIn");
        haloPSystem.Play();
        glowPSystem.Play();

        StartCoroutine("CaptureFXLocalUp");
    }

    void OnThisEnemyCaptureResolvedHandler()
    {
        StopCoroutine("CaptureFXLocalUp");

        topAnim.Play("captureOut");
        mainBeamAnim.Play("captureOut");
        haloPSystem.Stop();
        glowPSystem.Stop();
    }

    #endregion // Protected Methods
}
