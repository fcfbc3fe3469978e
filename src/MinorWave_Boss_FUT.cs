/*
 * Adds nothing to MinorWave_Boss beyond being a distinct type.
 */
using UnityEngine;

public class MinorWave_Boss_FUT : MinorWave_Boss {
	
}
