/*
 * Eases y toward targetYPos at approachSpeed and snaps it there, calling ApproachCompleted, once
 * within 0.2 units. Step passes zero spin, so the heading update leaves it unchanged.
 */
using UnityEngine;

public class ApproachSimple : ApproachComponent {
	
	public override void Step() {
		Translate(0f);
		
		UpdatePositionRotation();
	}
	
	protected override void Translate(float x) {
		float yPos = _eb.yPos;

		_eb.yPos = yPos = Mathf.Lerp(yPos, targetYPos, approachSpeed * Time.deltaTime);	
		// With no equality guard, every Step made while y sits at the target reaches this branch
		// again.
		if( Mathf.Abs(yPos - targetYPos) < 0.2f) { 
			_eb.yPos = targetYPos;
			ApproachCompleted();
		} else {
			// Calculating rotation
			Quaternion spinSpeed = Quaternion.AngleAxis(x * Time.deltaTime, EnemyBehavior.perpendicular);
			Quaternion headSpeed = Quaternion.AngleAxis(0, EnemyBehavior.direction);
			
			_eb.heading*= headSpeed * spinSpeed;
		}
	}
}
