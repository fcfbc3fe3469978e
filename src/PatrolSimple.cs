using UnityEngine;

[AddComponentMenu("SolbeMex/PRINORIA/Enemy Components/Patrol/PatrolSimple")]
public class PatrolSimple : PatrolComponent {
	/// <summary>
	/// Step this instance.
	/// </summary>
	public override void Step () {
		base.Step ();
	}
	
	/// <summary>
	/// Translate the specified x.
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	///
	protected override void Translate(float x) {
		Quaternion delta	= Quaternion.AngleAxis(x * Time.deltaTime, EnemyBehavior.perpendicular);
		Quaternion z		= Quaternion.AngleAxis(0, EnemyBehavior.direction);
		
		_eb.heading			*= z * delta;
	}
}
