/*
 * Eases y toward targetYPos at approachSpeed and completes the approach within 0.1 units. It also
 * rotates the heading about the perpendicular axis at _eb.speed degrees per second, and that spin
 * keeps running after completion.
 */
using UnityEngine;

public class Approach_SpaceInv : ApproachComponent {
	
	private float sweepRange;					// x val
	private float moveDownAmount;				// yval 
	
	
	public override void Init (EnemyBehavior inEB) {
		sweepRange = 10f;
		moveDownAmount = 3f;
		
		base.Init(inEB);
		
		Debug.Log("startingYPos == " + startingYPos + ", targetYPos == " + targetYPos + ", sweepRange == " + sweepRange + ", moveDownAmount == " + moveDownAmount);
	}
	
	public override void Step() {
		Translate(_eb.speed);
		
		UpdatePositionRotation();
	}
	
	
	protected override void Translate(float x) {
		// Calculating y-position 
		float yPos = _eb.yPos;
		// After the snap, y equals targetYPos exactly, so ApproachCompleted is not called again on
		// later frames.
		if (yPos != targetYPos) {
			_eb.yPos = yPos = Mathf.Lerp(yPos, targetYPos, approachSpeed * Time.deltaTime);

			if (Mathf.Abs(yPos - targetYPos) < 0.1f) {
				_eb.yPos = targetYPos;
				ApproachCompleted();
			}
		}
		
		// Calculating rotation
		Quaternion spinSpeed = Quaternion.AngleAxis(x * Time.deltaTime, EnemyBehavior.perpendicular);
		Quaternion headSpeed = Quaternion.AngleAxis(0, EnemyBehavior.direction);
		_eb.heading *= headSpeed * spinSpeed;
	}
	
}
