/*
 * Forwards trigger contacts to the assigned TouchDelegate; the delegate must be set first, since
 * Invoke on a null delegate throws.
 */
using UnityEngine;

public class FUT_DropTargetMesh : MonoBehaviour {
    public delegate void OnTouchedDelegate(Collider other);
	
	private OnTouchedDelegate touchDelegate;
	
	public OnTouchedDelegate TouchDelegate {
		set { touchDelegate = value; }
	}
	
	void OnTriggerEnter(Collider other) {
		Debug.Log("FUT_DropTargetMesh OnTriggerEnter");
		touchDelegate.Invoke(other);
	}
}
