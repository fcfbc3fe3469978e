/*
 * Base for approach behaviours. Init places the enemy at startingYPos, and the tuning values
 * round-trip through a Hashtable. Subclasses call ApproachCompleted once y reaches targetYPos,
 * which makes the FSM leave the approach state.
 */
using UnityEngine;
using System.Collections;

public class ApproachComponent : BaseComponent {

	public float startingYPos = 40f;
	public float targetYPos = 40f;
	
	public float approachSpeed = 1.0f;
	
	public override void Init( EnemyBehavior inEB ) {
		base.Init(inEB);
		
		stateName = "Approach";
		_eb.yPos = startingYPos;
	}
	
	public override void InjectParams(Hashtable hashtable) {
		base.InjectParams (hashtable);
		
		// Each key must hold a boxed float; a missing key or an int value makes the unboxing cast
		// throw.
		startingYPos = (float)hashtable["startingYPos"];
		targetYPos = (float)hashtable["targetYPos"];
		
		approachSpeed = (float)hashtable["approachSpeed"];
	}
	
	protected override void PopulateParams() {
		base.PopulateParams();
		
		_compHash.Add ("startingYPos", startingYPos);
		_compHash.Add ("targetYPos", targetYPos);
		
		_compHash.Add ("approachSpeed", approachSpeed);
	}
	
	protected void ApproachCompleted() {
		_eb.DoTransition(EnemyFSM.StateTransition.Approach_Complete);
		
	}
}
