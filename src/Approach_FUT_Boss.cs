/*
 * Eases the boss's y to targetYPos with a fixed Lerp factor of 3 * deltaTime, ignoring
 * approachSpeed. It snaps and completes within 0.1 units, and the heading is untouched.
 */
using UnityEngine;

public class Approach_FUT_Boss : ApproachComponent {
	
	public override void Step() {
		Translate(0f);
		
		UpdatePositionRotation();
	}
	
	protected override void Translate(float x) {
		// Calculating y-position 
		float yPos = _eb.yPos;
		if (yPos != targetYPos) {
			_eb.yPos = yPos = Mathf.Lerp(yPos, targetYPos, 3f * Time.deltaTime);	
			if (Mathf.Abs(yPos - targetYPos) < 0.1f) {
				_eb.yPos = targetYPos;
				ApproachCompleted();
			}
		}
	}
}
