/*
 * Tutorial condition completed once enough enemy-destroyed events arrive while it is in progress;
 * the count restarts on every Begin.
 */
using UnityEngine;

public class TutorialWave_Condition_DefeatEnemies : TutorialWave_Condition
{
	#region

	#endregion

	#region inspector editable members

	public int requiredEnemiesDefeated = 1;

	#endregion

	#region private members

	int currentEnemiesDefeated;

	#endregion

	#region class methods

	override protected void Awake()
	{
		conditionName = "EnemyDefeat";
	}

	public override void Begin()
	{
		base.Begin();

		currentEnemiesDefeated = 0;
	}

	override public void RegisterEvents()
	{
		base.RegisterEvents();
		EnemyBehavior.OnEnemyDestroyed += HandleOnEnemyDestroyed;
	}

	override public void DeRegisterEvents()
	{
		base.DeRegisterEvents();
		EnemyBehavior.OnEnemyDestroyed -= HandleOnEnemyDestroyed;
	}

	void HandleOnEnemyDestroyed(EnemyBehavior inEnemy)
	{
		currentEnemiesDefeated ++;

		// The equality test fires once: with 3 required, the third destroy completes the
		// condition, and its subscription is dropped at that point.
		if(currentEnemiesDefeated == requiredEnemiesDefeated)
			MarkConditionComplete();
	}

	#endregion
}
