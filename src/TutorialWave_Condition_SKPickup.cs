/*
 * Tutorial condition that completes after requiredPickups SK pickups or, if conditionTimeout is
 * nonzero, after that many seconds, whichever comes first.
 */
using UnityEngine;

public class TutorialWave_Condition_SKPickup : TutorialWave_Condition 
{
	#region Public Variables
	public int requiredPickups = 1;
	public float conditionTimeout = 6.0f;
	#endregion // Public Variables
	
	#region Private Variables
	private int currentPickups;
	#endregion // Private Variables
	
	#region Unity Callbacks

	protected override void Awake() 
	{
		conditionName = "SKPickup";
	}
	#endregion // Unity Callbacks
	
	#region Condition Methods
	public override void Begin()
	{
		base.Begin();

		currentPickups = 0;
		
		if(conditionTimeout != 0)
		{
			Invoke("CompleteSKCondition", conditionTimeout);
		}
	}

	public override void RegisterEvents()
	{
		SK_Pickup.OnSKPickupScore += OnSKPickupScore;
	}
	
	public override void DeRegisterEvents()
	{
		SK_Pickup.OnSKPickupScore -= OnSKPickupScore;
	}
	#endregion // Condition Methods
	
	#region Event handlers
	private void OnSKPickupScore(uint inSKScore, bool useMultiplier, bool depositImmediately)
	{
		currentPickups++;
		// The equality check fires once, exactly at the count. With 2 required, the second pickup
		// completes and later ones do not. The pickup values are ignored.
		if(currentPickups == requiredPickups)
		{
			Debug.Log("we collected " + requiredPickups + " sprinkletonium");
			MarkConditionComplete();
		}
	}	
	#endregion // Event handlers

	#region Overrides

	/// <summary>
	/// Cancelling the timer here stops a timeout from completing the condition a second time after
	/// pickups already did.
	/// </summary>
	protected override void MarkConditionComplete()
	{
		CancelInvoke("CompleteSKCondition");
		base.MarkConditionComplete();
	}
	#endregion // Overrides
	
	private void CompleteSKCondition()
	{
		MarkConditionComplete();
	}
}
