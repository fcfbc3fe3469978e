/*
 * Holds one animation clip that traces a path, so other code can read where the path is at a given
 * time. Awake registers it with AnimationCurveManager, which stops the animation, and Start may
 * then play it. SimulateCurvePosAtTime moves the object to the sampled pose and returns its
 * position.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class WelralinAnimationCurve : MonoBehaviour
{
    protected AnimationState animState;
    protected Transform thisTransform;
    protected Vector3 positionOffset;
    protected bool useOffset;
    protected float animLength;
    public bool playAtStart = true;

    public float AnimLength
    {
        get { return animLength; }
    }

    protected virtual void Awake()
    {
        thisTransform = transform;
        AnimationCurveManager.Instance.RegisterAnimationCurveInstance(this);
        float clipCount = animation.GetClipCount();
        // Exactly one clip is required; otherwise animState and animLength stay unset.
        if (clipCount == 0f || clipCount > 1f)
        {
            Debug.LogError("We either have no animations provided or more than one for " + name + ". We won't continue with this instance.");
        }
        else
        {
            animState = animation[animation.clip.name];
            animLength = animState.length;
        }
    }

    protected virtual void Start()
    {
        if (playAtStart && !animation.isPlaying)
        {
            animation.Play();
        }
    }

    public void Play(bool doRewind = false)
    {
        if (doRewind)
        {
            animation.Rewind();
        }
        if (!animation.isPlaying)
        {
            animation.Play();
        }
    }

    public Vector3 SimulateCurvePosAtTime(float inTime)
    {
        // When useOffset is set, one call ignores inTime, samples just before the clip's end and
        // clears the flag.
        if (useOffset)
        {
            useOffset = false;
            inTime = animation.clip.length - 1e-08f;
        }
        if (!animState)
        {
            animState = animation[animation.clip.name];
        }
        animState.time = inTime;
        animation.Sample();
        return thisTransform.position;
    }

    public float Length
    {
        get { return animLength; }
    }
}
