using UnityEngine;
using System.Collections;

[AddComponentMenu("SolbeMex/PRINORIA/Enemy Components/Patrol/PatrolCurve")]
public class Patrol_Curve : PatrolSimple {
	
	// ==============================================================
	// PUBLIC VARIABLES
	// ==============================================================
		public 		string					animationName							= string.Empty;
		
		public		float					xScale									= 1.0f;									// Scales the curve on the X axis
		public 		float					yScale 									= 1.0f;									// Scales the curve on the Y axis
		public		bool					useX 									= true;									// Whether the point of the curve should specify modification of the X axis
		public 		bool					useY 									= true;									// Whether the point of the curve should specify modification of the Y axis
		
		public 		bool					useCreationTime							= false;
		public		bool					faceMoveVector							= false;                                // Whether the enmy should face the direction it is going
	
		// ==============================================================
		// PRIVATE VARIABLES
		// ==============================================================
		private 	WelralinAnimationCurve 		animationCurveRef 						= null;									// Local reference to the EG_AnimationCurveBase
		private 	float 					animationCurveRefLength					= 0;									// Local reference to the length of the animation curve
	
		private 	float 					nextLoopTime							= 0;									// The time at which the current point should be passed
		
		private 	bool					hitWhole								= false;
	
	// ==============================================================
	// ORIGIN DATA
	// ==============================================================
		private 	float					timeOfInit								= 0;								// Time of initialization
		private 	Vector3 				previousPosition;														// Point which is used to coordinate where the movement time has ended
		private 	Vector3 				startPosition;															// Initial position
		
	// ==============================================================
	// CACHED EB VARIABLES
	// ==============================================================
		private 	float 					speed;																	// Original enemy speed
				
	/// <summary>
	/// Init the specified inEB.
	/// Initializes the EB component
	/// </summary>
	/// <param name="inEB">In E.</param>
	public override void Init (EnemyBehavior inEB) {		
		
		base.Init (inEB);
		
		// Ensure there is an animation curve to handle
		if(animationName != string.Empty) {
			
			// Obtain a reference to the animation curve
			animationCurveRef 				= AnimationCurveManager.Instance.GetAnimationCurveRef(animationName);
	
			// Local animation start times
			nextLoopTime 					= animationCurveRefLength = animationCurveRef.Length;
			timeOfInit 						= Time.time;									
			
			// USE if the enemy shouldn't enter the stage until the animation has played out
			if(useCreationTime) {
				timeOfInit 					+= _eb.CreationTime;			// Enemy behaviors need to first be created, this allows for a delay before setting init time
			}
			
            startPosition = previousPosition	= animationCurveRef.SimulateCurvePosAtTime(0.0f);  // Used for setting the start position for an enemy which didn't enter from the beginning of an animation
		}
		
		// Setting enemy data (cachedEG protected variables)
        speed						= _eb.speed;				// EB speed
        
        try {
        	DebugUtils.Assert(animationCurveRef != null);
        }
        catch {
			Debug.LogWarning("You need to specify an animation curve in the MinorWave Patrol Curve component");
		}
	}
	
	/// <summary>
	/// Step this instance.
	/// </summary>
	public override void Step () {
		if(animationCurveRef == null) return;	// no curve to follow: Init warned of it
		
		// Get the current time of the stage
		float time 								= (Time.time - timeOfInit) * speed;
		
		// Check to see if the time is equal to or greater than the start time of the loop
		if(time/nextLoopTime >= 1) {
			previousPosition					= startPosition;
			nextLoopTime 						+= animationCurveRefLength;
		}
		
		// The time within the current pass of the curve
		time 									-= nextLoopTime - animationCurveRefLength;
		
		// Obtain the position of the current time on the animation curve
		Vector3 curvePosition					= animationCurveRef.SimulateCurvePosAtTime(time);

		// Obtain it's location
		float x = 0;
		float xDelta = 0;
		if(useX) {
			x 									= curvePosition.x;
			xDelta 								= (x - previousPosition.x) * xScale;
		}
		
		float y = 0;
		float yDelta = 0;
		if(useY) {
			y 									= curvePosition.y;
			yDelta 								= (y - previousPosition.y) * yScale;
		}
		
		// Set the previous position for future calculations
		previousPosition 						= new Vector3(curvePosition.x, curvePosition.y, 0);		
		
		// Call translate with this position
		Translate(xDelta, yDelta);
		
		UpdatePositionRotation();
		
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
				
		// Rotate heading
		Quaternion delta						= Quaternion.AngleAxis(x, EnemyBehavior.perpendicular);
		Quaternion z							= Quaternion.AngleAxis(0, EnemyBehavior.direction);
		
		_eb.heading 							*= z * delta;
	}
	
	/// <summary>
	/// Marks the looped.
	/// </summary>
	public void MarkLooped () {		
		
	}
	
	/// <summary>
	/// Injects the parameters.
	/// </summary>
	/// <param name="hashtable">Hashtable.</param>
	///
	public override void InjectParams (Hashtable hashtable) {
		base.InjectParams (hashtable);
		
		xScale					= (float)hashtable["xScale"];
		yScale					= (float)hashtable["yScale"];
		animationName			= (string)hashtable["animationName"];
		useX					= (bool)hashtable["useX"];
		useY					= (bool)hashtable["useY"];
		useCreationTime			= (bool)hashtable["useCreationTime"];	
		faceMoveVector			= (bool)hashtable["faceMoveVector"];	
	}
	
	/// <summary>
	/// Populates the parameters.
	/// </summary>
	protected override void PopulateParams () {
		base.PopulateParams ();
		
		// Valid parameters
		_compHash.Add("xScale", xScale);
		_compHash.Add("yScale", yScale);
		_compHash.Add("animationName", animationName);
		_compHash.Add("useX", useX);
		_compHash.Add("useY", useY);	
		_compHash.Add("useCreationTime", useCreationTime);
		_compHash.Add("faceMoveVector", faceMoveVector);	
	}
}
