/*
 * Fails and ends the objective the moment the hero is hit by a bomb; otherwise it completes at
 * finalization.
 */
using UnityEngine;

public class AvoidGloop_Objective : Objective_Binary 
{
	public override void RegisterEvents()
	{
		Hero.OnHeroHitWithScramblesBomb += HeroHitGloop;
	}
	
	public override void DeRegisterEvents()
	{
		Hero.OnHeroHitWithScramblesBomb -= HeroHitGloop;
	}
	
	void HeroHitGloop()
	{
		state = FAILED;
		
		EndObjective();
	}
	
	public override void FinalizeObjective()
	{
		// Objectives never started or already finalized are left alone.
		if( state == NEW || hasBeenFinalized == true )
			return;
		
		if( state != FAILED )
			state = COMPLETE;
		
		base.FinalizeObjective();
	}
}
