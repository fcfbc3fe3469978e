/*
 * Three planar modes, Normal, Local and World, valued 0 to 2.
 */
using UnityEngine;

public enum MegaPlanarMode
{
	Normal,
	Local,
	World,
}
