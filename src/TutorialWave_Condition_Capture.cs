/*
 * Tutorial condition completed by the first enemy hit. While in progress it listens to enemy-hit
 * and capture events, but only the hit handler acts. Awake fixes the condition name, which is also
 * the dialog name passed to the popup handler.
 */
using UnityEngine;

[RequireComponent (typeof(PRINORIA_Gameplay_UIRequest))]
public class TutorialWave_Condition_Capture : TutorialWave_Condition
{
	#region

	#endregion

	#region private members

	private PRINORIA_Gameplay_UIRequest request;

	#endregion

	#region class methods

	override protected void Awake()
	{
		request = GetComponent<PRINORIA_Gameplay_UIRequest>();

		conditionName = "Capture";
	}

	public override void Begin()
	{
		base.Begin();
	}

	override public void RegisterEvents()
	{
		EnemyBehavior.OnEnemyHit += HandleOnEnemyHit;
		AnimationStep_Capture.OnEnemyCaptureSuccess += HandleOnEnemyCaptureSuccess;
		AnimationStep_Capture.OnEnemyCaptureEnd += OnEnemyCaptureEnd;
	}

	override public void DeRegisterEvents()
	{
		EnemyBehavior.OnEnemyHit -= HandleOnEnemyHit;
		AnimationStep_Capture.OnEnemyCaptureSuccess -= HandleOnEnemyCaptureSuccess;
		AnimationStep_Capture.OnEnemyCaptureEnd -= OnEnemyCaptureEnd;
	}

	void HandleOnEnemyCaptureSuccess(string enemyName)
	{

	}

	void HandleOnEnemyHit(EnemyBehavior inEnemy)
	{
		// Any enemy counts; the enemy that was hit is not inspected.
		MarkConditionComplete();
	}

	void OnEnemyCaptureEnd(string inEnemy)
	{

	}

	#endregion
}
