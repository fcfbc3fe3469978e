/*
 * Shows the header by activating it and growing it from zero scale to full size over
 * transitionTime seconds.
 */
using UnityEngine;

public class UI_Gameplay_LevelCompleteHeader : MonoBehaviour
{
    public float transitionTime = 0.3f;

    public void TransitionIn()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        TweenScale.Begin(gameObject, transitionTime, Vector3.one);
    }
}
