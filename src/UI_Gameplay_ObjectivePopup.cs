/*
 * Shows the active objectives when gameplay starts. While enabled it listens for OnGameplayStart,
 * fills and transitions in one element per objective, and hides the rest. After showTime seconds,
 * or on an earlier call to HideObjectivePopup, every element transitions out.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Gameplay_ObjectivePopup : MonoBehaviour
{
    public List<UI_Gameplay_ObjectiveElement> elements = new List<UI_Gameplay_ObjectiveElement>();

    public float showTime = 4f;

    private void OnEnable()
    {
        PRINORIA_GameController.OnGameplayStart += ShowObjectivePopup;
    }

    private void OnDisable()
    {
        PRINORIA_GameController.OnGameplayStart -= ShowObjectivePopup;
    }

    private void ShowObjectivePopup()
    {
        List<Objective> objectives = ObjectiveManager.Instance.ActiveObjectives;
        for (int i = 0; i < elements.Count; i++)
        {
            // Elements beyond the number of objectives are deactivated; objectives beyond the
            // number of elements are not shown.
            elements[i].gameObject.SetActive(i < objectives.Count);
            if (i < objectives.Count)
            {
                elements[i].Init(objectives[i]);
                elements[i].TransitionIn();
            }
        }
        Invoke("HideObjectivePopup", showTime);
    }

    public void HideObjectivePopup()
    {
        CancelInvoke("HideObjectivePopup");
        foreach (UI_Gameplay_ObjectiveElement element in elements)
        {
            element.TransitionOut();
        }
    }
}
