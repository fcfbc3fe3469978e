using UnityEngine;
using System.Collections;

/// <summary>
/// Patrol sine class for sine wave movement pattern
/// </summary>
public class PatrolSine : PatrolComponent {

	// ==============================================================
	// PUBLIC VARIABLES
	// ==============================================================
		// Wave properties
		public	float					xMagnitude							= 0.0f;
		public 	float					timeOffset							= 0.0f;
		public 	float					yMagnitude							= 1f;
		
		public 	float					yWaveFrequency						= 1f;
		public 	float					xWaveFrequency						= 1f;
	
	/// <summary>
	/// Init the specified inEB.
	/// </summary>
	/// <param name="inEB">In E.</param>
	///
	public override void Init (EnemyBehavior inEB) {
		base.Init (inEB);
		
		string _egName = _eb.gameObject.name;
		if(!didInitBefore) {
			timeOffset = float.Parse(_egName.Substring(_eb.gameObject.name.Length - 1));
		}
		lastX 	= _eb.heading.eulerAngles.z;
		
		didInitBefore = true;
	}
	
	/// <summary>
	/// Translate the specified x.
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	///
	protected override void Translate(float x) {
		if(yMagnitude != 0)
			_eb.yPos += yMagnitude * Mathf.Sin(yWaveFrequency * (Time.time - ebCreationTime + timeOffset));	
		
		if(xMagnitude != 0) {
			lastX = xMagnitude * Mathf.Sin(xWaveFrequency * (Time.time - ebCreationTime + timeOffset));
			x = lastX;
		}
		
		Quaternion delta	= Quaternion.AngleAxis(x * Time.deltaTime, EnemyBehavior.perpendicular);
		Quaternion z		= Quaternion.AngleAxis(0, EnemyBehavior.direction);
		
		_eb.heading			*= z * delta;		
	}
	
	/// <summary>
	/// Injects the parameters.
	/// </summary>
	/// <param name="hashtable">Hashtable.</param>
	///
	public override void InjectParams (Hashtable hashtable) {
		base.InjectParams (hashtable);
		
		xMagnitude				= (float)hashtable["xMagnitude"] * 2f;
		yMagnitude				= (float)hashtable["yMagnitude"] * 0.1f;
		xWaveFrequency			= (float)hashtable["xWaveFrequency"];
		yWaveFrequency			= (float)hashtable["yWaveFrequency"];
		timeOffset				= (float)hashtable["timeOffset"];
	}
	
	/// <summary>
	/// Populates the parameters.
	/// </summary>
	protected override void PopulateParams () {
		base.PopulateParams ();
		
		// Valid parameters
		_compHash.Add("xMagnitude", xMagnitude);
		_compHash.Add("yMagnitude", yMagnitude);
		_compHash.Add("xWaveFrequency", xWaveFrequency);
		_compHash.Add("yWaveFrequency", yWaveFrequency);
		_compHash.Add("timeOffset", timeOffset);
	}
}
