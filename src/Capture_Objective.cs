/*
 * Progressive objective that measures enemies foiled against a target count read from XML data,
 * with defeat events routed to a virtual handler that subclasses override to do the counting.
 */
using UnityEngine;
using System.Xml;

public class Capture_Objective : Objective_Progressive
{
	protected int numSpinstonsToThwart;
	protected int spinstonsThwarted;
	
	protected override void ProcessData(XmlNode objectiveData)
	{
		numSpinstonsToThwart = ProcessIntData(objectiveData);
	}
	
	public override void BeginObjective()
	{
		base.BeginObjective();
		
		// The count is reset after base setup so a restarted objective begins at zero.
		spinstonsThwarted = 0;
	}
	
	public override void RegisterEvents()
	{
		EnemyBehavior_Capture.OnCaptureEnemyDefeated += CheckCaptureDefeatStatus;
	}
	
	public override void DeRegisterEvents()
	{
		EnemyBehavior_Capture.OnCaptureEnemyDefeated -= CheckCaptureDefeatStatus;	
	}
	
	protected virtual void CheckCaptureDefeatStatus(bool didStartCapture)
	{
	}
	
	public override float GetProgress()
	{
		if( state == COMPLETE )
			return 1;
		
		// For example, 3 foiled against a target of 4 gives 0.75; a completed objective always
		// reports 1.
		return (float)spinstonsThwarted / (float)numSpinstonsToThwart;
	}
	
	public override string ToProgressString()
	{
		return spinstonsThwarted + "/" + numSpinstonsToThwart;
	}
}
