/*
 * Passes TransitionIn on to its single heart element.
 */
using UnityEngine;

public class UI_HealthHeartContainer : MonoBehaviour
{
    public UI_HealthHeartElement heart;

    public void TransitionIn()
    {
        heart.TransitionIn();
    }
}
