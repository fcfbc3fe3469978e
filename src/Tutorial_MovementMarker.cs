/*
 * Trigger marker for the movement tutorial. When a collider on layer 21 enters, it disables its
 * own collider, plays its exit clip or destroys itself, and raises OnMarkerHit.
 */
using UnityEngine;

public class Tutorial_MovementMarker : MonoBehaviour 
{
	#region Public Variables
	public Animation markerAnimation;
	public AnimationClip transitionOutClip;
	#endregion // Public Variables
	
	#region Delegates

	public delegate void OnMarkerHitHandler();
	#endregion // Delegates

	#region Events
	public event OnMarkerHitHandler OnMarkerHit;
	#endregion // Events

	#region Private Variables
	private Collider childCollider;
	#endregion // Private Variables


	#region Unity Callbacks
	private void Awake()
	{
		// GetComponentInChildren also checks this object. The first hit disables the cached
		// collider, so the marker fires once.
		childCollider = GetComponentInChildren<Collider>();
		
		if(markerAnimation == null && animation != null)
		{
			markerAnimation = animation;
		}
	}
	#endregion // Unity Callbacks

	#region Trigger Callbacks

	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 21)
		{
			childCollider.enabled = false;
			Debug.Log("ouch you hit me");

			TransitionOut();

			if(OnMarkerHit != null)
			{
				OnMarkerHit();
			}
		}
	}
	#endregion // Trigger Callbacks

	private void TransitionOut()
	{
		// The clip must be assigned and present in the Animation component; otherwise the object
		// is destroyed at once. Destroy takes effect after the current frame, so OnMarkerHit is
		// still raised.
		if(markerAnimation != null && transitionOutClip != null && markerAnimation[transitionOutClip.name] != null)
		{
			markerAnimation.Play( transitionOutClip.name );
		}
		else
		{
			TransitionOutComplete();
		}
	}

	private void TransitionOutComplete()
	{
		Destroy (gameObject);
	}
}
