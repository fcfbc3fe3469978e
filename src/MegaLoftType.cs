/*
 * Eleven loft kinds, grouped as Simple and Complex plus the Clone and Scatter variants.
 */
using UnityEngine;

public enum MegaLoftType
{
    Simple,
    Complex,
    Clone,
    CloneRules,
    CloneSimple,
    CloneSpline,
    CloneSplineRules,
    CloneSplineSimple,
    Scatter,
	ScatterSimple,
	ScatterSpline,
}
