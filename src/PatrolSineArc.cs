/*
 * Extends PatrolComponent with public xSpeed and ySpeed settings and overrides none of its
 * behaviour.
 */
using UnityEngine;

public class PatrolSineArc : PatrolComponent {

	// ==============================================================
	// PUBLIC VARIABLES
	// ==============================================================
		// wave properties
	public float xSpeed = 1f;
	public float ySpeed = 0f;
}
