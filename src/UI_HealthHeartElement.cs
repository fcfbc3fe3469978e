/*
 * Shows the heart by activating it and growing it from zero scale to full size over
 * transitionTime.
 */
using UnityEngine;

public class UI_HealthHeartElement : MonoBehaviour
{
    public float transitionTime = 0.2f;

    public void TransitionIn()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        TweenScale.Begin(gameObject, transitionTime, Vector3.one);
    }
}
