/*
 * Fails and ends the objective the moment the hero is hit by a rocket; otherwise it completes at
 * finalization.
 */
using UnityEngine;

public class AvoidRocket_Objective : Objective_Binary 
{
	public override void RegisterEvents()
	{
		Hero.OnHeroHitWithPunkRocket += HeroHitRocket;
	}
	
	public override void DeRegisterEvents()
	{
		Hero.OnHeroHitWithPunkRocket -= HeroHitRocket;
	}
	
	void HeroHitRocket()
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
