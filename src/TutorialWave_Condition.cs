/*
 * Base for one tutorial step. Begin marks it in progress, lets subclasses subscribe to game
 * events, then requests a dialog from the static popup handler and shows it. A subclass calls
 * MarkConditionComplete when its goal is met. That hides the popup, reports the dismissal,
 * unsubscribes, and raises OnConditionComplete immediately or after cooldown seconds.
 */
using UnityEngine;

public class TutorialWave_Condition : MonoBehaviour
{
	#region

	public delegate void OnConditionCompleteHandler();
	public event OnConditionCompleteHandler OnConditionComplete;

	public delegate UI_TutorialPopup OnTutorialDialogPopupHandler(string dialogName, Transform dialogPrefab);

	public delegate void OnConditionDialogDismissHandler(string dialogName);

	public static event OnTutorialDialogPopupHandler OnTutorialDialogPopup;

	public static event OnConditionDialogDismissHandler OnConditionDialogDismiss;

	#endregion

	#region inspector editable members

	public float cooldown;

	public string conditionName = "default";

	// UI
	public bool inProgress;

	public Transform uiPopupPrefab;

	#endregion

	#region protected members

	// UI
	protected UI_TutorialPopup tutorialPopup;

	#endregion

	#region class methods

	virtual protected void Awake()
	{

	}

	public virtual void Begin()
	{
		Debug.Log("Beginning condition: " + conditionName);

		inProgress = true;
		RegisterEvents();

		NotifyPopup();
		TransitionInPopup();
	}

	protected void NotifyPopup()
	{
		if(uiPopupPrefab && OnTutorialDialogPopup != null)
			tutorialPopup = OnTutorialDialogPopup(conditionName, uiPopupPrefab);
		
		// Also reached when there is no prefab or no handler, because tutorialPopup then keeps its
		// previous value, which is null on first use.
		if(tutorialPopup == null)
		{
			Debug.LogError("Couldn't find UI_TutorialPopup component on uiPopupPrefab instance.");
		}
	}

	public virtual void End()
	{
		// Skips deregistration after MarkConditionComplete, which has already cleared inProgress
		// and deregistered.
		if(inProgress == true)
		{
			inProgress = false;
			DeRegisterEvents();
		}
	}
	
	void OnDisable()
	{
		OnConditionComplete = null;
	}

	virtual public void RegisterEvents()
	{
	}

	virtual public void DeRegisterEvents()
	{
	}

	virtual protected void TransitionInPopup()
	{
		if(tutorialPopup != null)
			tutorialPopup.TransitionIn();
	}

	virtual protected void TransitionOutPopup()
	{
		if(tutorialPopup != null)
			tutorialPopup.TransitionOut();

		if(tutorialPopup != null && OnConditionDialogDismiss != null)
			OnConditionDialogDismiss(conditionName);
	}

	virtual protected void MarkConditionComplete()
	{
		inProgress = false;
		TransitionOutPopup();

		if(cooldown == 0)
			NotifyConditionComplete();
		else
			Invoke("NotifyConditionComplete", cooldown);

		DeRegisterEvents();
	}

	virtual protected void NotifyConditionComplete()
	{
		if( OnConditionComplete != null )
		{
			OnConditionComplete();
		}

		// Subscribers are dropped after one firing, so MinorWaveList_Tutorial re-subscribes in
		// StartCurrentCondition for each condition.
		OnConditionComplete = null;
	}

	public virtual void OnWaveListComplete()
	{

	}

	#endregion
}
