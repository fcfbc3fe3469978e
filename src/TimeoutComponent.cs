/*
 * Holds a timeout value, 10 seconds by default and editable in the inspector. Its Awake does
 * nothing.
 */
using UnityEngine;

public class TimeoutComponent : MonoBehaviour {
	
	public float timeout = 10.0f;
	
	public void Awake() {
		
	}
}
