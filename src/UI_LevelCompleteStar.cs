/*
 * Reveals the earned star by activating it and scaling it from zero to full size over
 * transitionTime seconds.
 */
using UnityEngine;

public class UI_LevelCompleteStar : MonoBehaviour
{
    public GameObject earnedStar;

    public float transitionTime = 0.3f;

    public void TransitionIn()
    {
        earnedStar.SetActive(true);
        earnedStar.transform.localScale = Vector3.zero;
        TweenScale.Begin(earnedStar, transitionTime, Vector3.one);
    }
}
