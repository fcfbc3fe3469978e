/*
 * Fails and ends the objective once any townsperson's capture ends with them taken; if none is,
 * finalizing marks it complete.
 */
using UnityEngine;

public class Citizen_Objective : Objective_Binary
{
	public override void RegisterEvents()
	{
		Citizen.OnCitizenCaptureEnd += NoteCitizenCaptureEnd;
	}
	
	public override void DeRegisterEvents()
	{
		Citizen.OnCitizenCaptureEnd -= NoteCitizenCaptureEnd;
	}

	void NoteCitizenCaptureEnd(bool isCaptured)
	{
		// A capture that ends in escape leaves the state unchanged.
		if( isCaptured == true )
		{
			state = FAILED;
			
			EndObjective();
		}
	}
	
	public override void FinalizeObjective()
	{
		if( state == NEW || hasBeenFinalized == true )
			return;
		
		if( state != FAILED )
			state = COMPLETE;
		
		base.FinalizeObjective();
	}
}
