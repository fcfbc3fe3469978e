/*
 * Shows one line of the level complete screen. SetData gives its text and whether it was perfect.
 * TransitionIn shows the line and rolls it in over rollTime of real time, which Time.timeScale
 * does not slow, and sets isComplete when the roll ends. Subclasses change what each step of the
 * roll shows.
 */
using System.Collections;
using UnityEngine;

public class LevelComplete_ScoreItem : MonoBehaviour
{
    public UILabel valueLabel;

    public GameObject flavorText;

    public float rollTime = 0.5f;

    [HideInInspector]
    public bool isComplete;

    [HideInInspector]
    public bool showFlavorText;

    [HideInInspector]
    public uint scoreToDate;

    private string text;

    public void SetData(string inText, bool inIsPerfect)
    {
        text = inText;
        showFlavorText = inIsPerfect;
    }

    public void TransitionIn()
    {
        isComplete = false;
        gameObject.SetActive(true);
        flavorText.SetActive(false);
        StartCoroutine(Roll());
    }

    private IEnumerator Roll()
    {
        float start = Time.realtimeSinceStartup;
        float progress = 0f;
        while (progress < 1f)
        {
            // A rollTime of zero or less finishes in one step, and the clamp makes the last step
            // show exactly 1.
            progress = rollTime > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - start) / rollTime) : 1f;
            ShowProgress(progress);
            yield return null;
        }
        isComplete = true;
    }

    protected virtual void ShowProgress(float progress)
    {
        valueLabel.text = text;
    }

    public void DoShowFlavorText()
    {
        flavorText.SetActive(true);
    }
}
