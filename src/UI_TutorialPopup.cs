/*
 * A tutorial popup that grows in from zero scale. On TransitionOut it shrinks back and is
 * destroyed once transitionTime, the tween's length, has passed.
 */
using UnityEngine;

public class UI_TutorialPopup : MonoBehaviour
{
    public float transitionTime = 0.25f;

    public void TransitionIn()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        TweenScale.Begin(gameObject, transitionTime, Vector3.one);
    }

    public void TransitionOut()
    {
        TweenScale.Begin(gameObject, transitionTime, Vector3.zero);
        Destroy(gameObject, transitionTime);
    }
}
