using UnityEngine;
using System.Collections;

[AddComponentMenu("SolbeMex/PRINORIA/Enemy Components/Patrol/PatrolComponent")]
public class PatrolComponent : BaseComponent {
	// ==============================================================
	// PROTECTED VARIABLES
	// ==============================================================
		protected	float				lastX								= 0;
		protected 	float				lastY								= 0;
		protected 	int					updateDelay 						= 0;
		
		protected	Transform			heroTransform						= null;
		protected	Transform			truckRef							= null;

	// ==============================================================
	// PUBLIC VARIABLES
	// ==============================================================
		public	bool					LOS_Active							= false;		// Whether or not the component barks to the EB when it has LOS
		public	float					LOS_Angle							= 0.0f;			// Line of sight Angle
		public 	int						LOS_UpdateDelay						= 2;			// Line of sight update delay
		public	float					LOS_InitialCheckDelay				= 0.0f;			// Delay before checking whether an enemy has LOS
			
		public	float					patrolTimeout						= 0.0f;			// The seconds that the enemy should live for before returning home
	
	// ==============================================================
	// PRIVATE VARIABLES
	// ==============================================================
		private bool						_LOS_Wait							= false;		// Whether it is waiting for the initial LOS delay
	
	// ==============================================================
	// PATROL TIMEOUT
	// ==============================================================
		private	float						patrolTimeoutStartedAt				= 0.0f;			// If the enemy is pause while patrolling, this starts measuring the duration
		private	float						patrolTimeoutTimeLeft				= 0.0f;			// The time left before patrolling fleeing is called, need this in case of a pause
		private float						_timeOfInit							= 0.0f;			// The time of initialization	
	
	/// <summary>
	/// Init the specified inEB.
	/// </summary>
	/// <param name="inEB">In E.</param>
	public override void Init (EnemyBehavior inEB) {
		
		
		// BaseComponent inits
			base.Init(inEB);
			stateName				= 	"Patrol";
		
		lastX	 					= 	inEB.heading.eulerAngles.z;
		lastY 						=	inEB.yPos;
		
		if(LOS_Active) {
			heroTransform 			=  	Hero.GetHeroTransform();
			truckRef 				= 	Hero.heroRef.truckRef;
			
			updateDelay 			= 	LOS_UpdateDelay;
			
			// Check if it should have a delay before the LOS is checked
			if(LOS_InitialCheckDelay > 0.0f) {
				_LOS_Wait 			= true;	
				_timeOfInit			= Time.time;
			}
		}
		
		// Setup local timeouteSing
		if(patrolTimeout != 0.0f) {
			if(patrolTimeoutTimeLeft <= 0.0f) {
				patrolTimeoutTimeLeft = patrolTimeout;
			}
			
			StartCoroutine("PatrolTimeout");
		}
			
	}
	
	/// <summary>
	/// Step this instance.
	/// </summary>
	public override void Step () {
		base.Step();

		if(LOS_Active) {
			CheckForLOS();
		}
	}
	
	public virtual bool CheckForLOS () {
		if(_LOS_Wait) {
			if((Time.time - _timeOfInit) < LOS_InitialCheckDelay) {
				return false;	
			}
			else {
				_LOS_Wait				= false;
			}
		}
		
		
		if(updateDelay == 0) {
			if(Vector3.Angle(transform.position, truckRef.position) < LOS_Angle) {
				updateDelay				= LOS_UpdateDelay;
				HasLOS();
			}
			updateDelay 				= LOS_UpdateDelay;
		}
		else {
			updateDelay--;		
		}
		
		return false;
	}
	
	/// <summary>
	/// Patrol timeout routine.
	/// </summary>
	private IEnumerator PatrolTimeout () {
		patrolTimeoutStartedAt 			= Time.time;
		yield return new WaitForSeconds(patrolTimeoutTimeLeft);
		
		DoFlee();
	}

	/// <summary>
	/// Injects the parameters.
	/// </summary>
	/// <param name="hashtable">Hashtable.</param>
	///
	public override void InjectParams (Hashtable hashtable) {
		base.InjectParams (hashtable);
		
		LOS_Active							= (bool)hashtable["LOS_Active"];
		LOS_Angle							= (float)hashtable["LOS_Angle"];
		LOS_InitialCheckDelay				= (float)hashtable["LOS_InitialCheckDelay"];	
		patrolTimeout						= (float)hashtable["patrolTimeout"];		
	}
	
	/// <summary>
	/// Populates the parameters.
	/// </summary>
	protected override void PopulateParams () {
		base.PopulateParams ();
		
		// Valid parameters
		_compHash.Add("LOS_Active", LOS_Active);	
		_compHash.Add("LOS_Angle", LOS_Angle);
		_compHash.Add("LOS_InitialCheckDelay", LOS_InitialCheckDelay);
		_compHash.Add("patrolTimeout", patrolTimeout);	
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy () {
		truckRef							= null;

		this.StopAllCoroutines();
	}
	
	/// <summary>
	/// Finish the specified didDie.
	/// </summary>
	/// <param name="didDie">If set to <c>true</c> did die.</param>
	///
	public override void Finish (bool didDie) {
		base.Finish(didDie);
			
		// Setup local timeouteSing
		patrolTimeoutTimeLeft 				= patrolTimeoutTimeLeft - (Time.time - patrolTimeoutStartedAt);
	}
		
	protected 	void 	HasLOS () {
		_eb.DoTransition(EnemyFSM.StateTransition.Has_LOS);			
	}
		
	protected void DoFlee () {
		_eb.DoTransition(EnemyFSM.StateTransition.Do_Flee);
	}
}
