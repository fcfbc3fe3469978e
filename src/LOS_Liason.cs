/*
 * Raises OnLOSBegin whenever any collider enters this object's trigger volume.
 */
using UnityEngine;

public class LOS_Liason : MonoBehaviour {

	public delegate void OnLOSBeginHandler();
	public event OnLOSBeginHandler OnLOSBegin;

	void OnTriggerEnter(Collider other)
	{
		if(OnLOSBegin != null)
			OnLOSBegin();
	}
}
