/*
 * Runs the objectives part of the level-complete screen as a small state machine over three
 * on-screen slots. TransitionIn ends the level's objectives and, after a short delay, fills the
 * slots from the objective manager. The elements then animate in one at a time, and each finished
 * animation calls ContinueSteps to start the next. Once all are in, completed objectives are
 * removed one by one: each is animated out, its slot is cleared, the remaining slots are
 * compacted, and empty slots are refilled with active objectives not shown before. TransitionOut
 * animates everything away and raises OnSummaryComplete half a second later.
 */
using System.Collections.Generic;

using UnityEngine;

public class UI_Gameplay_LevelComplete_ObjectivesSummary : MonoBehaviour
{
    /// <summary>
    /// States in the order the screen passes through them. The int field state holds one of these
    /// values, and ContinueSteps and AuditObjectiveElements compare against them.
    /// </summary>
    public const int TRANSITIONING_IN = 0;

    public const int STEADY_COMPLETED_OBJECTIVES = 1;

    public const int TRANSITION_ROBOTS = 2;

    public const int STEADY_NEXT_OBJECTIVES = 3;

    public const int TRANSITIONING_OUT = 4;

    public const int STEADY_TRANSITIONED_OUT = 5;

    /// <summary>
    /// Aliases onto the state constants: OPEN is 1, COMPLETE is 3 and FINISHED is 4, so they
    /// compare directly with state.
    /// </summary>
    public static class SummaryState { public const int OPEN = STEADY_COMPLETED_OBJECTIVES, COMPLETE = STEADY_NEXT_OBJECTIVES, FINISHED = TRANSITIONING_OUT; }

    /// <summary>
    /// Pool of every element instantiated by makeObjective. makeOrRecycleObjective keeps adding to
    /// it until it holds four, then reuses entries that are not in a slot.
    /// </summary>
    public List<UI_Gameplay_ObjectiveElement> objectiveElements = new List<UI_Gameplay_ObjectiveElement>();

    /// <summary>
    /// The three on-screen slots in display order, where null means empty. CollapseObjectives keeps
    /// the filled slots at the front, and GetNextCompletedObjective and TransitionInObjectives stop
    /// at the first null because of that.
    /// </summary>
    public UI_Gameplay_ObjectiveElement[] sortedObjectiveElements = new UI_Gameplay_ObjectiveElement[3];

    public GameObject allObjectivesCompletedGO;

    public Transform objectivesParent;

    public Transform objectivePrefab;

    public GameObject objectivesHeader;

    public AnimationClip objectivesHeaderTransitionIn;

    public AnimationClip objectivesHeaderTransitionOut;

    public GameObject objectivesCompletedHeaderGO;

    public float elementVerticalSpacing;

    public int state;

    /// <summary>
    /// Every objective ever given to an element. It is passed as the exclusion list when fetching
    /// more objectives, so an objective is not shown twice.
    /// </summary>
    private List<Objective> objectivesRepresented = new List<Objective>();

    public bool canExit = true;

    /// <summary>
    /// Only the first CreateObjectiveUIElements call takes the manager's active objectives as they
    /// are. Later calls rebuild the list from the slots and top it up.
    /// </summary>
    private bool isFirstBatch = true;

    /// <summary>
    /// Each objective whose completed element was sent out by AuditObjectiveElements is appended
    /// here.
    /// </summary>
    private List<Objective> finishedObjectives = new List<Objective>();

    private List<Objective> displayedObjectives = new List<Objective>();


    public static event OnSummaryCompleteHandler OnSummaryComplete;


    public void OnEnable()
    {
        // Element animation events drive the sequence. Each finished transition-in calls
        // ContinueSteps, and each finished completed-objective exit frees its slot.
        UI_Gameplay_ObjectiveElement.OnObjectiveElementTransitionInComplete += ContinueSteps;
        UI_Gameplay_ObjectiveElement.OnObjectiveElementCompletedTransitionOut += OnCompletedObjectiveTransitionOutComplete;
        // Hides the all-completed banner on every enable, so it reappears only when
        // ShowAllCompleted runs again.
        if (allObjectivesCompletedGO != null)
        {
            allObjectivesCompletedGO.SetActive(false);
        }
    }

    public void OnDisable()
    {
        UI_Gameplay_ObjectiveElement.OnObjectiveElementTransitionInComplete -= ContinueSteps;
        UI_Gameplay_ObjectiveElement.OnObjectiveElementCompletedTransitionOut -= OnCompletedObjectiveTransitionOutComplete;
    }

    public void TransitionIn()
    {
        state = TRANSITIONING_IN;
        // Objectives are ended before any element is built. makeObjective then reads each
        // objective's State and turns IN_PROGRESS into FAILED.
        ObjectiveManager.Instance.EndLevelObjectives();
        gameObject.SetActive(true);
        objectivesHeader.animation.Play(objectivesHeaderTransitionIn.name);
        // Invoke looks the method up by its name string, so renaming ShowObjectiveUIElements would
        // silently stop the slots from ever being filled.
        Invoke("ShowObjectiveUIElements", 0.1f);
    }

    public void TransitionOut()
    {
        state = TRANSITIONING_OUT;
        objectivesHeader.animation.Play(objectivesHeaderTransitionOut.name);
        // Only filled slots are animated out. Pooled elements that are not in a slot are left
        // untouched.
        foreach (UI_Gameplay_ObjectiveElement element in sortedObjectiveElements)
        {
            if (element != null)
            {
                element.TransitionOut();
            }
        }
        if (allObjectivesCompletedGO != null)
        {
            allObjectivesCompletedGO.SetActive(false);
        }
        // Listeners of OnSummaryComplete hear about it after a fixed half-second delay, not when
        // the element animations report finishing.
        Invoke("NotifyObjectivesSummaryComplete", 0.5f);
    }

    public void NotifyObjectivesSummaryComplete()
    {
        // The null check skips raising the event when no handler is subscribed.
        if (UI_Gameplay_LevelComplete_ObjectivesSummary.OnSummaryComplete != null)
        {
            UI_Gameplay_LevelComplete_ObjectivesSummary.OnSummaryComplete();
        }
    }

    /// <summary>
    /// Parameterless wrapper so Invoke can call it. It discards the created count.
    /// </summary>
    private void ShowObjectiveUIElements() { CreateObjectiveUIElements(); }

    /// <summary>
    /// Returns how many elements it placed in previously empty slots. AuditObjectiveElements treats
    /// a non-zero result as "wait for these to animate in".
    /// </summary>
    private int CreateObjectiveUIElements()
    {
        if (isFirstBatch)
        {
            displayedObjectives = ObjectiveManager.Instance.ActiveObjectives;
            isFirstBatch = false;
        }
        else
        {
            // Starts from the objectives already on screen and asks for just enough others to
            // reach three. For example, with one slot filled it requests 3 - 1 = 2, skipping
            // everything in objectivesRepresented.
            displayedObjectives = new List<Objective>();
            foreach (UI_Gameplay_ObjectiveElement element in sortedObjectiveElements)
            {
                if (element != null)
                {
                    displayedObjectives.Add(element.objective);
                }
            }
            List<Objective> activeObjectivesWithExclusions = ObjectiveManager.Instance.GetActiveObjectivesWithExclusions(objectivesRepresented, 3 - displayedObjectives.Count);
            foreach (Objective item in activeObjectivesWithExclusions)
            {
                displayedObjectives.Add(item);
                // Each new objective is also registered in the manager's active list, marked
                // inactive and set to NEW before it is shown.
                ObjectiveManager.Instance.ActiveObjectives.Add(item);
                item.Active = false;
                item.State = Objective.NEW;
            }
        }
        // With nothing to show, the screen settles in STEADY_NEXT_OBJECTIVES. The all-completed
        // banner appears only when no slot holds an element either.
        if (displayedObjectives.Count == 0)
        {
            state = STEADY_NEXT_OBJECTIVES;
            if (DisplayedObjectives == 0)
            {
                ShowAllCompleted();
            }
            return 0;
        }
        int createdCount = 0;
        if (objectivePrefab != null)
        {
            // List position j maps directly to slot j. A slot that already holds an element is
            // left as it is, whichever objective it shows.
            for (int j = 0; j < displayedObjectives.Count; j++)
            {
                if (sortedObjectiveElements[j] == null)
                {
                    sortedObjectiveElements[j] = makeOrRecycleObjective(j, displayedObjectives[j]);
                    createdCount++;
                }
                else
                {
                    UI_Gameplay_ObjectiveElement existingElement = sortedObjectiveElements[j].gameObject.GetComponentInChildren<UI_Gameplay_ObjectiveElement>();
                    if (displayedObjectives[j] == existingElement.objective)
                    {
                        continue;
                    }
                }
            }
            // Starts only the first pending animation. The rest follow one by one through
            // ContinueSteps.
            TransitionInObjectives();
        }
        return createdCount;
    }

    /// <summary>
    /// Number of filled slots, from 0 to 3.
    /// </summary>
    public int DisplayedObjectives
    {
        get
        {
            int count = 0;
            foreach (UI_Gameplay_ObjectiveElement element in sortedObjectiveElements)
            {
                if (element != null)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public UI_Gameplay_ObjectiveElement makeOrRecycleObjective(int slotIndex, Objective objective)
    {
        if (objectiveElements.Count < 4)
        {
            return makeObjective(slotIndex, objective);
        }
        return recycleObjective(slotIndex, objective);
    }

    /// <summary>
    /// Places an element in a slot under objectivesParent, stacked downward by slot. For example,
    /// slot 2 with elementVerticalSpacing 60 sits at local y = -120.
    /// </summary>
    public void prepareObjective(int slotIndex, Objective objective, UI_Gameplay_ObjectiveElement element)
    {
        Transform elementTransform = element.gameObject.transform;
        if (objectivesParent != null)
        {
            elementTransform.parent = objectivesParent;
        }
        elementTransform.localScale = Vector3.one;
        elementTransform.localPosition = new Vector3(0f, -1 * slotIndex * elementVerticalSpacing, 0f);
        element.Init(objective);
        if (objectivesRepresented.IndexOf(objective) == -1)
        {
            objectivesRepresented.Add(objective);
        }
    }

    /// <summary>
    /// Returns the first pooled element that does not occupy any slot. If all pooled elements are
    /// in slots, it returns null without preparing anything.
    /// </summary>
    public UI_Gameplay_ObjectiveElement recycleObjective(int slotIndex, Objective objective)
    {
        UI_Gameplay_ObjectiveElement freeElement = null;
        foreach (UI_Gameplay_ObjectiveElement objectiveElement in objectiveElements)
        {
            freeElement = objectiveElement;
            foreach (UI_Gameplay_ObjectiveElement sortedElement in sortedObjectiveElements)
            {
                if (objectiveElement == sortedElement)
                {
                    freeElement = null;
                }
            }
            if (freeElement != null)
            {
                break;
            }
        }
        if (freeElement == null)
        {
            return null;
        }
        prepareObjective(slotIndex, objective, freeElement);
        return freeElement;
    }

    public UI_Gameplay_ObjectiveElement makeObjective(int slotIndex, Objective objective)
    {
        // Instantiating at the parent's position and rotation does not set the parent.
        // prepareObjective reparents the element and resets its local scale and position
        // afterwards.
        Transform instance = Object.Instantiate(objectivePrefab, objectivesParent.position, objectivesParent.rotation) as Transform;
        if (objective.State == Objective.IN_PROGRESS)
        {
            objective.State = Objective.FAILED;
        }
        UI_Gameplay_ObjectiveElement element = instance.gameObject.GetComponentInChildren<UI_Gameplay_ObjectiveElement>();
        prepareObjective(slotIndex, objective, element);
        objectiveElements.Add(element);
        return element;
    }

    /// <summary>
    /// Animates in the first slotted element that has not transitioned in yet. It stops at the
    /// first empty slot.
    /// </summary>
    public void TransitionInObjectives()
    {
        foreach (UI_Gameplay_ObjectiveElement element in sortedObjectiveElements)
        {
            if (element == null)
            {
                break;
            }
            if (!element.TransitionedIn)
            {
                element.TransitionIn();
                break;
            }
        }
    }

    /// <summary>
    /// Unlike TransitionInObjectives, this scans past empty slots for a pending element. Only when
    /// none is pending does it move the state forward.
    /// </summary>
    private void ContinueSteps()
    {
        Debug.Log("ContinueSteps");
        bool found = false;
        foreach (UI_Gameplay_ObjectiveElement element in sortedObjectiveElements)
        {
            if (element != null && !element.TransitionedIn)
            {
                element.TransitionIn();
                found = true;
                break;
            }
        }
        if (found)
        {
            return;
        }
        // After the first batch, the screen pauses in STEADY_COMPLETED_OBJECTIVES if any shown
        // objective is COMPLETE. In that state this method runs no audit. With no completed
        // objective it goes straight to STEADY_NEXT_OBJECTIVES and audits.
        if (state == TRANSITIONING_IN)
        {
            found = false;
            foreach (UI_Gameplay_ObjectiveElement elementToCheck in sortedObjectiveElements)
            {
                if (elementToCheck != null && elementToCheck.objective.State == Objective.COMPLETE)
                {
                    found = true;
                }
            }
            if (found)
            {
                state = STEADY_COMPLETED_OBJECTIVES;
            }
            else
            {
                state = STEADY_NEXT_OBJECTIVES;
            }
        }
        if (state == TRANSITION_ROBOTS || state == STEADY_NEXT_OBJECTIVES)
        {
            Debug.Log("KEEP AUDITING");
            AuditObjectiveElements();
        }
    }

    /// <summary>
    /// Performs one step of the removal loop. It first refills empty slots and, if it created any,
    /// waits for their animations. Otherwise it sends the first completed element out and blocks
    /// exit and skipping until OnCompletedObjectiveTransitionOutComplete runs.
    /// </summary>
    public void AuditObjectiveElements()
    {
        Debug.Log("AuditObjectiveElements");
        int createdCount = CreateObjectiveUIElements();
        if (createdCount > 0)
        {
            return;
        }
        UI_Gameplay_ObjectiveElement nextCompletedObjective = GetNextCompletedObjective();
        if (nextCompletedObjective == null)
        {
            Debug.Log("ALL DONE -- NEXT OBJECTIVES ARE SHOWING!");
            state = STEADY_NEXT_OBJECTIVES;
            return;
        }
        nextCompletedObjective.TransitionOutCompletedObjective();
        canExit = false;
        ObjectiveManager.Instance.canSkip = false;
        finishedObjectives.Add(nextCompletedObjective.objective);
        state = TRANSITION_ROBOTS;
    }

    /// <summary>
    /// Overload with a tween parameter, which it ignores, so the audit can serve as a tween
    /// callback.
    /// </summary>
    private void AuditObjectiveElements(UITweener tween)
    {
        Debug.Log("tween finished audit");
        AuditObjectiveElements();
    }

    /// <summary>
    /// Clears whichever slot held the finished element, then compacts the slots and audits again
    /// through CollapseObjectives.
    /// </summary>
    private void OnCompletedObjectiveTransitionOutComplete(UI_Gameplay_ObjectiveElement element)
    {
        if (element != null)
        {
            for (int i = 0; i < sortedObjectiveElements.Length; i++)
            {
                if (sortedObjectiveElements[i] == element)
                {
                    sortedObjectiveElements[i] = null;
                }
            }
        }
        CollapseObjectives();
        canExit = true;
        ObjectiveManager.Instance.canSkip = true;
    }

    /// <summary>
    /// Shifts filled slots forward over empty ones and tweens each moved element to its new
    /// position over 0.15 seconds. For example, [null, B, C] becomes [B, C, null], with B moving to
    /// y = 0 and C to y = -spacing. The audit that follows starts without waiting for these tweens.
    /// </summary>
    private void CollapseObjectives()
    {
        float longestTween = 0f;
        for (int i = 0; i < sortedObjectiveElements.Length; i++)
        {
            if (sortedObjectiveElements[i] != null)
            {
                continue;
            }
            int shift = 0;
            for (int j = i + 1; j < sortedObjectiveElements.Length; j++)
            {
                if (sortedObjectiveElements[j] == null)
                {
                    continue;
                }
                sortedObjectiveElements[i + shift] = sortedObjectiveElements[j];
                sortedObjectiveElements[j] = null;
                Transform elementTransform = sortedObjectiveElements[i + shift].transform;
                Vector3 localPosition = new Vector3(0f, -1 * (i + shift) * elementVerticalSpacing, 0f);
                TweenPosition tweenPosition = TweenPosition.Begin(elementTransform.gameObject, 0.15f, localPosition);
                longestTween = Mathf.Max(longestTween, 0.15f);
                tweenPosition.method = UITweener.Method.EaseIn;
                shift++;
            }
        }
        AuditObjectiveElements();
    }

    /// <summary>
    /// Returns the first completed element in slot order, or null. It stops at the first empty
    /// slot, which works because the slots are kept compacted.
    /// </summary>
    private UI_Gameplay_ObjectiveElement GetNextCompletedObjective()
    {
        UI_Gameplay_ObjectiveElement result = null;
        foreach (UI_Gameplay_ObjectiveElement element in sortedObjectiveElements)
        {
            if (element == null)
            {
                break;
            }
            if (element.IsCompleted)
            {
                result = element;
                break;
            }
        }
        return result;
    }

    private void ShowAllCompleted()
    {
        Debug.Log("ShowAllCompleted");
        allObjectivesCompletedGO.SetActive(true);
    }
}
