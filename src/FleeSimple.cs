using UnityEngine;
using System.Collections;

[AddComponentMenu("SolbeMex/PRINORIA/Enemy Components/Flee/FleeSimple")]
public class FleeSimple : FleeComponent {

	// ==============================================================
	// PUBLIC VARIABLES
	// ==============================================================
		public	float		finalYPos						= 70.0f;
		public	float		ascentSpeed						= 1.0f;

	/// <summary>
	/// Init the specified inEB.
	/// </summary>
	/// <param name="inEB">In E.</param>
	///
	public override void Init (EnemyBehavior inEB) {
		base.Init (inEB);
	}
	/// <summary>
	/// Translate the specified x.
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	///
	protected override void Translate(float x) {
		float yPos			= _eb.yPos;
		
		if(yPos < finalYPos) {
			_eb.yPos = yPos = Mathf.MoveTowards(yPos, finalYPos, ascentSpeed * Time.deltaTime);
			
			if(Mathf.Abs(finalYPos - yPos) < 0.1f) {
				_eb.yPos = finalYPos;
				MarkFleeComplete();
			}
		}
	}

	// CONCRETE IMPLEMENTATIONS
		protected override void MarkFleeComplete () {
			base.MarkFleeComplete ();
			
			FleeCompleted();
		}
		

	/// <summary>
	/// Injects the parameters.
	/// </summary>
	/// <param name="hashtable">Hashtable.</param>
	///
	public override void InjectParams (Hashtable hashtable) {
		base.InjectParams (hashtable);
		
		ascentSpeed				= (float)hashtable["ascentSpeed"];
		finalYPos				= (float)hashtable["finalYPos"];
	}
	
	/// <summary>
	/// Populates the parameters.
	/// </summary>
	protected override void PopulateParams () {
		base.PopulateParams ();
		
		// Valid parameters
		_compHash.Add("ascentSpeed", ascentSpeed);
		_compHash.Add("finalYPos", finalYPos);
	}
}
