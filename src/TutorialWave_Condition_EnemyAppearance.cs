/*
 * Tutorial condition that waits for one enemy type to appear, then shows its codex card and
 * completes when the player dismisses it. Begin announces the type through a static event,
 * prepares and hides the popup and subscribes to new-enemy events. An appearance shows the card at
 * once or after appearanceCooldown seconds.
 */
using UnityEngine;

public class TutorialWave_Condition_EnemyAppearance : TutorialWave_Condition 
{
    public delegate void OnEnemyTypeDeregisterHandler( EnemyBehavior.EnemyType enemyType );
	public static event OnEnemyTypeDeregisterHandler OnEnemyTypeDeregister;

    #region Public Variables

    public UI_CodexCard enemyCardPrefab;
	public EnemyBehavior.EnemyType enemyType;
	public float appearanceCooldown = 5.0f;

	#endregion // Public Variables

	#region Unity Callbacks

	protected override void Awake() 
	{
		// Built from the enemyType value at Awake, for example EnemyAppear_ followed by the enum
		// member's name.
		conditionName = "EnemyAppear_" + enemyType;
	}
	#endregion // Unity Callbacks
	
	#region Condition Methods
	public override void Begin()
	{
		// Replaces base.Begin. OnEnemyTypeDeregister is invoked directly, so at least one listener
		// must be attached beforehand.
		inProgress = true;
		OnEnemyTypeDeregister( enemyType );
		NotifyPopup();
		tutorialPopup.gameObject.SetActive( false );
		RegisterEvents();
	}
	
	public override void RegisterEvents()
	{
		MinorWave.OnNewEnemyFound += HandleOnEnemyAppeared;
	}
	public override void DeRegisterEvents()
	{
		base.DeRegisterEvents();
		MinorWave.OnNewEnemyFound -= HandleOnEnemyAppeared;
		UI_CodexCard.OnDismissed -= HandlePopupManuallyDismissed;
		// Cancels any pending delayed card so it cannot appear after teardown.
		CancelInvoke("TransitionInPopup");
	}
	#endregion // Condition Methods
	
	#region Event handlers
	private void HandleOnEnemyAppeared (EnemyBehavior.EnemyType inEnemyType)
	{
		// Only the configured type counts. A cooldown of 5 delays the card 5 seconds, and each
		// further matching appearance schedules another call.
		if( enemyType == inEnemyType )
		{
			Debug.Log( "****************************************" );
			Debug.Log("SHOULD PROBABLY DO SOMETHING");
			
            if (appearanceCooldown == 0)
            {
                Debug.Log("INSTANT TRANSITION");
                TransitionInPopup();
            }
            else
            {
                Debug.Log("WAIT FOR " + appearanceCooldown + " TRANSITION");
                Invoke("TransitionInPopup", appearanceCooldown);
            }
            
        }
	}

	#endregion // Event handlers

	#region Callbacks

	protected override void TransitionInPopup()
	{
		// here is where we do the exact same thing they do when it is unlocked in the tutorial
		EnemyCatalog.Instance.ForceShowCodex(enemyType);

        // The dismiss handler is added only once a card is shown, and is removed in
        // DeRegisterEvents.
        UI_CodexCard.OnDismissed += HandlePopupManuallyDismissed;
	}

	protected override void TransitionOutPopup()
	{
		base.TransitionOutPopup();
	}
	private void HandlePopupManuallyDismissed()
	{
		MarkConditionComplete();
	}
	#endregion // Callbacks
	
	private void OnDisable()
	{
    }
}
