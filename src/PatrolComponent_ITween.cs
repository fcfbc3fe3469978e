using UnityEngine;


public class Patrol_ITweenPath : PatrolComponent {

	// ==============================================================
	// PROTECTED VARIABLES
	// ==============================================================
		protected	Transform			animatedRefTransform				= null;
		protected 	string				animatedObjectName					= null;
	
		protected	Transform			proxyCubeRef						= null;
	
		protected	bool				isStopped							= true;
		
	/// <summary>
	/// Init the specified inEB.
	/// </summary>
	/// <param name="inEB">In E.</param>
	///
	public override void Init (EnemyBehavior inEB) {
		base.Init (inEB);
	
	}

	/// <summary>
	/// Step this instance.
	/// </summary>
 	public override void Step ()
    {
		
		if(animatedRefTransform != null) {
		
			float x 							= animatedRefTransform.position.x;

			float deltaX 						= (x - lastX) * 2f;
				
			lastX 								= x;
			
			float y 							= animatedRefTransform.position.y;
			
			float deltaY 						= (y - lastY);
			
		
			lastY 								= y;

			Translate(deltaX, deltaY);
			
			UpdatePositionRotation();

		} else {
			Debug.Log("didn't Step");
		}
		
		// Should check for LOS
		if(LOS_Active) {
			CheckForLOS();
		}
	}
	
	/// <summary>
	/// Translate the specified x and y.
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	///
	protected void Translate (float x, float y) {
		
		// Set position
		_eb.yPos							+= y;
				
		// Rotate
		Quaternion delta						= Quaternion.AngleAxis(x, EnemyBehavior.perpendicular);
		Quaternion z							= Quaternion.AngleAxis(0, EnemyBehavior.direction);
		
		_eb.heading 							*= z * delta;
	}
	
	/// <summary>
	/// Notes name of the completed.
	/// </summary>
	protected void NoteCompleted () {
			isStopped = true;
	}
}

/// <summary>
/// Enemy is diagonal
/// </summary>
public class Patrol_ITweenPath_YOnly : Patrol_ITweenPath {
	
	/// <summary>
	/// Step this instance.
	/// </summary>
 	public override void Step ()
    {
		
		if(animatedRefTransform != null) {
		
			float y 										= animatedRefTransform.position.y;
			
			float deltaY 									= (y - lastY);
			
			lastY 											= y;

			Translate(_eb.speed, deltaY);
			
			
			UpdatePositionRotation();
		}
		else {
			
		}
		
		// Should check for LOS
		if(LOS_Active) {
			CheckForLOS();
		}
	}
}
