/*
 * Minor wave subtype adding no behavior to the base MinorWave.
 */
using UnityEngine;

public class MinorWave_BossProp : MinorWave
{
	#region class methods

	#endregion
}
