/*
 * Drives an enemy along the PatrolSimple rotation while steering toward a building to capture. The
 * first Translate with no target asks BuildingManager for the closest building in the enemy's path
 * and converts its heading into a _targetHeading in the 0–360 range. Later Translates keep
 * rotating through the base class until the enemy's heading is within one degree of that target,
 * then raise the Has_LOS transition.
 */
using UnityEngine;

public class PatrolCapture : PatrolSimple {
	protected	Building		captureTarget	= null;
	private 	float			_degreeDifference;
	private 	float			_targetHeading;
	private 	bool			_arrive;
	
	///////////////////////////
	// PROPERTIES
	///////////////////////////
		public Building CaptureTarget {
			get { return captureTarget; }
		}
	
	///////////////////////////
	// PUBLIC VARIABLES
	///////////////////////////
		public float		eHeading 		= 0.0f;

		public override void Step () {
			if(!_arrive)
				base.Step();
		}

		protected override void Translate(float x) {
			eHeading = _eb.heading.eulerAngles.z;
			
			if(captureTarget) {
				// With positive x, the target counts as reached once eHeading is 0 to just under 1
				// degree above _targetHeading. With negative x, it counts once eHeading is 0 to
				// just under 1 degree below it.
				if(x > 0 && eHeading - _targetHeading < 1 && eHeading - _targetHeading >= 0) {
					HasLOS();						
				}
				else if(x < 0 && _targetHeading - eHeading < 1 && _targetHeading - eHeading >= 0) {
					HasLOS();						
				}
				else {
					base.Translate(x);	
				}
			}			
			else {
				Debug.Log("finding target");
				captureTarget = BuildingManager.Instance.FindClosestBuildingInEnemyPath(_eb);	
				
				if(captureTarget) {
					if(eHeading == captureTarget.heading) {
						_targetHeading = captureTarget.heading;
					}
					else {
						if(x > 0) {
							// CCW from eHeading to captureTarget.heading
							if(eHeading > captureTarget.heading) {
								_degreeDifference = -(eHeading - captureTarget.heading);
								
							}
							else {
								_degreeDifference = -(eHeading + (360 - captureTarget.heading));							
							}
						}
						else {
							// CW from eHeading to captureTarget.heading
							if(eHeading < captureTarget.heading) {
								_degreeDifference = captureTarget.heading - eHeading;
							}
							else {
								_degreeDifference = 360 - eHeading + captureTarget.heading;	
							}	
						}
						// C# % keeps the sign of the dividend, so a negative sum is wrapped up
						// below. Example: x > 0, eHeading 30 and building heading 350 give a
						// difference of -(30 + 10) = -40, and (30 - 40) % 360 = -10 becomes 350.
						_targetHeading = (eHeading + _degreeDifference) % 360;		
						if(_targetHeading < 0) {
							_targetHeading = 360 + _targetHeading;	
						}	
					}					
				}
				else 
					base.Translate(x);
				
			}
			
		}

		public override void Finish (bool didDie) {
			Debug.Log("Finishing up PatrolCapture");
			base.Finish(didDie);
		}

	
}
