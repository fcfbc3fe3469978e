/*
 * Plays a separate Animation for each tick of the game controller's gameplay countdown: ticks 3, 2
 * and 1 play their numbers, and tick 0 plays the final step.
 */
using UnityEngine;

public class UI_GameplayCountdown : MonoBehaviour
{
    public Animation number3;
    public Animation number2;
    public Animation number1;
    public Animation stepFinal;


    private void OnEnable()
    {
        PRINORIA_GameController.OnGameplayCountdownTick += HandleGameControllerOnGameplayCountdownTick;
    }


    /// <summary>
    /// Removing the handler here pairs with the subscription in OnEnable, so the static event does
    /// not keep calling into a disabled or destroyed component.
    /// </summary>
    private void OnDisable()
    {
        PRINORIA_GameController.OnGameplayCountdownTick -= HandleGameControllerOnGameplayCountdownTick;
    }


    /// <summary>
    /// Tick values outside 3 to 0 match no case and are ignored. An Animation field left unassigned
    /// tests false and is skipped rather than played.
    /// </summary>
    private void HandleGameControllerOnGameplayCountdownTick(int tickNum)
    {
        switch (tickNum)
        {
            case 3:
                if (number3)
                {
                    number3.Play();
                }
                break;
            case 2:
                if (number2)
                {
                    number2.Play();
                }
                break;
            case 1:
                if (number1)
                {
                    number1.Play();
                }
                break;
            case 0:
                if (stepFinal)
                {
                    stepFinal.Play();
                }
                break;
        }
    }
}
