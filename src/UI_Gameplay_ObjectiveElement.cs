/*
 * One row of the objective popup for a single Objective. Init writes its title and progress, shows
 * the completed or failed icon, and collapses it to zero scale. TransitionIn scales it up and,
 * after transitionTime, raises OnObjectiveElementTransitionInComplete. TransitionOut only scales
 * it down, while TransitionOutCompletedObjective also waits transitionTime, hides the object and
 * then raises OnObjectiveElementCompletedTransitionOut with this element.
 */
using System.Collections;
using UnityEngine;

public class UI_Gameplay_ObjectiveElement : MonoBehaviour
{
    public delegate void VoidHandler();

    public delegate void ElementHandler(UI_Gameplay_ObjectiveElement element);

    public static event VoidHandler OnObjectiveElementTransitionInComplete;

    public static event ElementHandler OnObjectiveElementCompletedTransitionOut;

    public UILabel titleLabel;

    public UILabel progressLabel;

    public GameObject completedIcon;

    public GameObject failedIcon;

    public float transitionTime = 0.3f;

    [HideInInspector]
    public Objective objective;

    /// <summary>
    /// Set by TransitionIn and cleared again by Init.
    /// </summary>
    [HideInInspector]
    public bool TransitionedIn;

    public bool IsCompleted
    {
        // False while no objective has been set.
        get { return objective != null && objective.State == Objective.COMPLETE; }
    }

    public void Init(Objective inObjective)
    {
        objective = inObjective;
        TransitionedIn = false;
        titleLabel.text = objective.title;
        progressLabel.text = objective.ToProgressString();
        completedIcon.SetActive(IsCompleted);
        failedIcon.SetActive(objective.State == Objective.FAILED);
        // Zero scale keeps a freshly filled row invisible until TransitionIn tweens it up.
        transform.localScale = Vector3.zero;
    }

    public void TransitionIn()
    {
        TransitionedIn = true;
        gameObject.SetActive(true);
        TweenScale.Begin(gameObject, transitionTime, Vector3.one);
        StartCoroutine(NotifyAfterTransition(false));
    }

    public void TransitionOut()
    {
        TweenScale.Begin(gameObject, transitionTime, Vector3.zero);
    }

    public void TransitionOutCompletedObjective()
    {
        TransitionOut();
        StartCoroutine(NotifyAfterTransition(true));
    }

    private IEnumerator NotifyAfterTransition(bool wentOut)
    {
        // The wait equals the scale tween's length, so each event fires as the tween ends.
        yield return new WaitForSeconds(transitionTime);
        if (!wentOut && OnObjectiveElementTransitionInComplete != null)
        {
            OnObjectiveElementTransitionInComplete();
        }
        else if (wentOut)
        {
            // Hidden before the summary hears of it, as the summary may reuse this element at once.
            gameObject.SetActive(false);
            if (OnObjectiveElementCompletedTransitionOut != null)
            {
                OnObjectiveElementCompletedTransitionOut(this);
            }
        }
    }
}
