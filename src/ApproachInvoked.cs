/*
 * Runs the simple approach only between ActivateApproach and DeactivateApproach calls; until
 * activated, Step does nothing and the enemy holds still.
 */
using UnityEngine;

public class ApproachInvoked : ApproachSimple {
    private bool _canApproach;
	
	public override void Init(EnemyBehavior inEB) {
		base.Init(inEB);
	}
	
	public void ActivateApproach() { _canApproach = true; }
	public void DeactivateApproach() { _canApproach = false; }
	
	public override void Step() 
	{
		if (_canApproach)
			base.Step();
	}	
}
