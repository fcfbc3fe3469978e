using UnityEngine;
using System.Collections;

public class PatrolSimple_TimedEvent : PatrolSimple {

	// Events
		#region Event delegates
		public delegate void OnTimedEventBeginHandler();
		public event OnTimedEventBeginHandler OnTimedEventBegin;
		#endregion
	
	// ==============================================================
	// PUBLIC VARIABLES
	// ==============================================================
		public		float		initialDelay			= 0.0f;				// The initial delay before the component changes the enemy's state
		public		bool		isRepeating				= false;			// Whether the event timing should repeat
		public 		float		timeToEvent				= 1.0f;				// The time before the timed event is invoked
		
	/// <summary>
	/// Init the specified inEB.
	/// </summary>
	/// <param name="inEB">In E.</param>
	///
	public override void Init (EnemyBehavior inEB) {
		base.Init (inEB);
		
		if(isRepeating) {
			if(timeToEvent > 0) {
				Invoke("TimedEventDelayComplete", initialDelay);
			}
			else {
				Debug.LogWarning("Unable to perform a repeating timed event on _eb: " + _eb.name + " as the timeToEvent is <= 0");
			}
		}
		else {
			if(timeToEvent > 0) {
				Invoke ("TimedEventInvoke", timeToEvent);
				if(OnTimedEventBegin != null) {
					OnTimedEventBegin();
				}
			}
		}
	}
	
	/// <summary>
	/// Indicates that the timed event delay ended and it should initiate a 
	/// repeating invokation method for the timed event
	/// </summary>
	protected void TimedEventDelayComplete () {
		InvokeRepeating("TimedEventInvoke", 0.0f, timeToEvent);
	}
	
	/// <summary>
	/// Indicates the timed event should be done
	/// </summary>
	protected void TimedEventInvoke () {
		_eb.DoTransition(EnemyFSM.StateTransition.Invoke_Timed);
	}
	
	/// <summary>
	/// Injects the parameters.
	/// </summary>
	/// <param name="hashtable">Hashtable.</param>
	///
	public override void InjectParams (Hashtable hashtable) {
		base.InjectParams (hashtable); 
		
		initialDelay					= (float)hashtable["initialDelay"];
		isRepeating						= (bool)hashtable["isRepeating"];
		timeToEvent						= (float)hashtable["timeToEvent"];
	}
	
	/// <summary>
	/// Populates the parameters.
	/// </summary>
	protected override void PopulateParams () {
		base.PopulateParams ();
		
		// Valid parameters
		_compHash.Add("initialDelay", initialDelay);
		_compHash.Add("isRepeating", isRepeating);
		_compHash.Add("timeToEvent", timeToEvent);	
	}
	
	/// <summary>
	/// Finish the specified didDie.
	/// </summary>
	/// <param name="didDie">If set to <c>true</c> did die.</param>
	///
	public override void Finish (bool didDie) {
		CancelInvoke();
		
		base.Finish(didDie);
	}
}
