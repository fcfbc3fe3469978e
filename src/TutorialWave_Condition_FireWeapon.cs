/*
 * Tutorial condition that counts weapon shots and completes once requiredShots have been fired,
 * updating an on-screen countdown after each shot.
 */
using UnityEngine;

public class TutorialWave_Condition_FireWeapon : TutorialWave_Condition 
{
	#region Public Variables
	public int requiredShots = 1;
	private int currentShotsFired;
	#endregion // Public Variables
	
	#region Unity Callbacks

	protected override void Awake() 
	{
		conditionName = "FireWeapon";
	}
	#endregion // Unity Callbacks
	
	#region Condition Methods
	public override void Begin()
	{
		base.Begin();
		currentShotsFired = 0;
	}

	public override void RegisterEvents()
	{
		Weapon.OnWeaponFired += HandleOnWeaponFired;
	}
	
	public override void DeRegisterEvents()
	{
		Weapon.OnWeaponFired -= HandleOnWeaponFired;
	}
	#endregion // Condition Methods
	
	#region Event handlers
		
	private void HandleOnWeaponFired(string weaponId)
	{
		currentShotsFired++;

		GameObject numberContainer = GameObject.Find("tutorial_number_container");
		UILabel leftSideLabel = GameObject.Find("tutorial_number_label").GetComponent<UILabel>();
		numberContainer.animation.Play();
		// Shows the shots remaining, clamped at zero; with 3 required, the 4th shot shows 0. Both
		// objects are looked up by name on each shot and must exist in the scene.
		leftSideLabel.text = Mathf.Max(0, requiredShots - currentShotsFired).ToString();
		
		// Uses >=, so each shot past the target calls MarkConditionComplete again while still
		// subscribed.
		if(currentShotsFired >= requiredShots)
		{
			Debug.Log("we fired " + requiredShots + " shots");
			MarkConditionComplete();
		}
	}
	
	#endregion // Event handlers

}
