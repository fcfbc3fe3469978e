/*
 * Two UV origin choices for lofts: SplineStart (0) or LoftStart (1).
 */
using UnityEngine;

public enum MegaLoftUVOrigin
{
	SplineStart,
	LoftStart,
}
