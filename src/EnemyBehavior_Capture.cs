/*
 * Enemy tagged "Capture" that tracks whether a capture step began and whether a capture succeeded
 * for an enemy with its own name. It listens for capture and player-defeated events only while
 * enabled. SetProps clears both flags for reuse. If it is marked for destroy before its capture
 * finished, it first reports through OnCaptureEnemyDefeated whether capture had started.
 */
using UnityEngine;

public class EnemyBehavior_Capture : EnemyBehavior {
	#region EVENT DEFINITIONS

	public delegate void OnCaptureEnemyDefeatedHandler(bool hadStartedCapture);
	public static event OnCaptureEnemyDefeatedHandler OnCaptureEnemyDefeated;
	
	#endregion


	#region VARIABLES

	private bool hasStartedCapture;
	private bool hasFinishedCapture;

	#endregion


	#region INITIALIZATION

	void OnEnable() {
        AnimationStep_Capture.OnEnemyCaptureStepBegin += NoteCaptureStepBegin;
        AnimationStep_Capture.OnEnemyCaptureSuccess += NoteCaptureStepEnd;

		Hero.OnPlayerDefeated += this.HandleOnPlayerDefeated;
	}

	private void HandleOnPlayerDefeated() {
		AudioManager.StopAudio( name );
	}

	void OnDisable() {
        AnimationStep_Capture.OnEnemyCaptureStepBegin -= NoteCaptureStepBegin;
        AnimationStep_Capture.OnEnemyCaptureSuccess -= NoteCaptureStepEnd;

		Hero.OnPlayerDefeated -= this.HandleOnPlayerDefeated;

		// Also stops this enemy's named audio whenever it is disabled.
		HandleOnPlayerDefeated();
    }
    
    public override void SetProps(int inEnemyId, AnimationStepSequence inSequence, float angleHeading, float inHeight, int inMinorWaveListId, int inMinorWaveId, string inMinorWaveName, bool inIsNewEnemyType) {
        base.SetProps(inEnemyId, inSequence, angleHeading, inHeight, inMinorWaveListId, inMinorWaveId, inMinorWaveName, inIsNewEnemyType);
        hasStartedCapture = false;
        hasFinishedCapture = false;
    }
    
	#endregion


	#region API

	/// <summary>
	/// The begin event carries no enemy name, so every enabled capture enemy sets
	/// hasStartedCapture.
	/// </summary>
	private void NoteCaptureStepBegin() {
        AudioManager.PlayAudio(AudioManager.AudioState.Enemy_Capture, EnemyType.Spinston, name);
		hasStartedCapture = true;
	}

    void NoteCaptureStepEnd(string inEnemyName) {
        Debug.Log("NoteCaptureStepEnd");
		// Success counts only when the reported name matches this enemy's name.
		if (inEnemyName == name) hasFinishedCapture = true;
	}
	
	#endregion


	#region OVERRIDE

	protected override void SetTag() {
		tag = "Capture";
	}

	public override void MarkForDestroy(bool inAwardPoints, bool didEscape = false) {
        Debug.Log("MarkForDestroy");
		// This also runs on escape, so an escaping enemy that never finished capture reports too.
		if (OnCaptureEnemyDefeated != null && !hasFinishedCapture) {
            Debug.Log("defeated enemy mid-capture");
			OnCaptureEnemyDefeated(hasStartedCapture);
		}

		base.MarkForDestroy(inAwardPoints, didEscape);
	}

	#endregion
}
