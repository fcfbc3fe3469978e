/*
 * Speedy enemy's attack behavior; it forwards animation playback to the base attack class and
 * exposes two tunable durations for turning away and facing forward.
 */
using UnityEngine;

public class EnemyBehavior_Attack_Speedy : EnemyBehavior_Attack 
{
	//--------------------------------------
	// PUBLIC VARIABLES
	//--------------------------------------
	public float turnAwayDuration = 0.1f;
	public float faceForwardDuration = 0.1f;
	//--------------------------------------
	// PUBLIC FUNCTIONS
	//--------------------------------------


	public override void PlayAnimation ( string inAnimationName )
	{
		base.PlayAnimation ( inAnimationName );
		if(animation != null && animation[inAnimationName])
		{
		}

	}
}
