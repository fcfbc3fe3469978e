/*
 * Record of one trail point: its position, up direction and timestamp.
 */
using UnityEngine;

class TronTrailSection {
	public TronTrailSection() { }
	public TronTrailSection(Vector3 p, float t) {
		point = p;
		time = t;
	}

	public Vector3 point;
	public Vector3 upDir;
	public float time;
}
