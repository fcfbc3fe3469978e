/*
 * Tutorial condition that completes once the radar has shown enough distinct enemies, counting
 * each reported name once. While registered, it also records the names of destroyed enemies.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialWave_Condition_Radar : TutorialWave_Condition 
{
	#region Public Variables
	public int uniqueEnemiesDetectedRequired = 1;
	#endregion // Public Variables
	
	#region Private Variables
	private int currentUniqueEnemiesDetected;
	private int requiredDefeats;
	private int currentDefeats;
	List<string> enemiesList = new List<string>();
	List<string> enemiesDefeatedList = new List<string>();
	#endregion // Private Variables


	
	#region Unity Callbacks

	protected override void Awake() 
	{
		conditionName = "Radar";
	}
	#endregion // Unity Callbacks
	
	#region Condition Methods
	public override void Begin()
	{
		base.Begin();
		// The counters reset here, but enemiesList keeps names from any earlier run, so those
		// enemies are not counted again.
		currentUniqueEnemiesDetected = currentDefeats = 0;
		requiredDefeats = uniqueEnemiesDetectedRequired;
	}

	public override void RegisterEvents()
	{
		UI_Radar.OnVisibilityChanged += OnEnemyAppear;

		EnemyBehavior.OnEnemyDestroyed += HandleOnEnemyDestroyed;
	}

	void HandleOnEnemyDestroyed (EnemyBehavior inEnemy)
	{
		Debug.Log ("enemy destroyed");
		enemiesDefeatedList.Add(inEnemy.name);
	}

	protected virtual void CheckForConditionSuccess ()
	{

	}
	
	public override void DeRegisterEvents()
	{
		UI_Radar.OnVisibilityChanged -= OnEnemyAppear;
		EnemyBehavior.OnEnemyDestroyed -= HandleOnEnemyDestroyed;
	}
	#endregion // Condition Methods
	
	#region Event handlers
	private void OnEnemyAppear(string enemyName)
	{
		// Repeated reports of a name add nothing. With 2 required, reports A, A, B complete on B,
		// and each later report calls MarkConditionComplete again.
		if(!enemiesList.Contains(enemyName))
		{
			currentUniqueEnemiesDetected++;
			Debug.Log ("new enemy detected: " + enemyName);
			enemiesList.Add(enemyName);
		}
		
		if(currentUniqueEnemiesDetected >= uniqueEnemiesDetectedRequired)
		{
			MarkConditionComplete();
		}
	}
	
	#endregion // Event handlers

}
