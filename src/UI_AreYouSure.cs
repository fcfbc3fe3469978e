/*
 * A yes/no dialog: Ask shows the question and keeps the action. Either button hides the dialog,
 * and yes then runs the kept action, if any.
 */
using System;
using UnityEngine;

public class UI_AreYouSure : MonoBehaviour
{
    public UILabel questionLabel;

    private Action onYes;

    public void Ask(string question, Action inOnYes)
    {
        questionLabel.text = question;
        onYes = inOnYes;
        gameObject.SetActive(true);
    }

    public void OnYesClicked()
    {
        gameObject.SetActive(false);
        if (onYes != null)
        {
            onYes();
        }
    }

    public void OnNoClicked()
    {
        gameObject.SetActive(false);
    }
}
