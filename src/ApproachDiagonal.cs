/*
 * Eases the enemy's y toward targetYPos each frame. It also spins the heading about the
 * perpendicular axis at _eb.speed degrees per second, and the spin keeps running after the
 * approach completes.
 */
using UnityEngine;

public class ApproachDiagonal : ApproachComponent {
	
	public override void Step() {
		Translate(_eb.speed);
		
		UpdatePositionRotation();
	}
	
	protected override void Translate(float x) {
			// Calculating y-position 
			float yPos = _eb.yPos;
			// After the snap, y equals targetYPos exactly, so the transition is requested only
			// once unless y is moved again.
			if (yPos != targetYPos) {
				_eb.yPos = yPos = Mathf.Lerp(yPos, targetYPos, approachSpeed * Time.deltaTime);
				if (Mathf.Abs(yPos - targetYPos) < 0.1f) {
					_eb.yPos = targetYPos;
					_eb.DoTransition(EnemyFSM.StateTransition.Approach_Complete);
				}
			}
			
			// Calculating rotation
			Quaternion spinSpeed = Quaternion.AngleAxis(x * Time.deltaTime, EnemyBehavior.perpendicular);
			Quaternion headSpeed = Quaternion.AngleAxis(0, EnemyBehavior.direction);
			_eb.heading *= headSpeed * spinSpeed;
	}
}
