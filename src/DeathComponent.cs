using UnityEngine;

public class DeathComponent : BaseComponent
{
	public override void Init(EnemyBehavior inEB) {
		base.Init(inEB);
		stateName = "Death";

        _eb.AwardPoints();
    }
	
	public override void Step () {
	}
	
	// called when the state "ends"
	public override void Finish (bool didDie) {
		
		_eb.yPos = 1f;
		_eb.heading = Quaternion.identity;
		Translate(0);
		UpdatePositionRotation();
		
		base.Finish(didDie);
	}
	
	// signals EB that state is done
	protected void DeathCompleted() {
		_eb.DoTransition(EnemyFSM.StateTransition.Death_Complete);
	}
}
