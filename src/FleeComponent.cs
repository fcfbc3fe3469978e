using UnityEngine;

[AddComponentMenu("SolbeMex/PRINORIA/Enemy Components/Flee/FleeComponent")]
public class FleeComponent : BaseComponent {

	// ==============================================================
	// PRIVATE VARIABLES
	// ==============================================================
		private Citizen						citizenRef						= null;

	/// <summary>
	/// Init the specified inEB and inCitizenRef.
	/// </summary>
	/// <param name="inEB">In E.</param>
	/// <param name="inCitizenRef">In citizen reference.</param>
	public void Init (EnemyBehavior inEB, Citizen inCitizenRef) {
		// BaseComponent inits
			Init(inEB);
			stateName			= "Flee";
		
		if(inCitizenRef != null) {
			citizenRef = inCitizenRef;
		}
		
		_eb.PlayAnimation("flee");
	}

	/// <summary>
	/// Finish the specified didDie.
	/// </summary>
	/// <param name="didDie">If set to <c>true</c> did die.</param>
	///
	public override void Finish (bool didDie) {
		if(didDie && citizenRef) {
			BuildingManager.Instance.ReturnCitizen(_ebTransform.position, citizenRef);
		}
		else if(citizenRef) {
			citizenRef.MarkGone();
		}
		
		base.Finish(didDie);
	}

	protected virtual void MarkFleeComplete () {
		if(citizenRef)
			citizenRef.MarkGone();
		
		_eb.MarkForDestroy(false, true);
	}
	
	protected void FleeCompleted () {
		_eb.DoTransition(EnemyFSM.StateTransition.Flee_Complete);
	}
}
