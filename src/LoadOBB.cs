/*
 * Calls GooglePlayDownloader.FetchOBB once, when this component's Start runs.
 */
using UnityEngine;

public class LoadOBB : MonoBehaviour {
	
	void Start() { 
		GooglePlayDownloader.FetchOBB();
	}
}
