/*
 * Capture state that starts the pull as soon as it has a building and stops it when the state
 * finishes, so an interrupted capture never reaches its success step.
 */
using UnityEngine;

public class CaptureSimple : CaptureComponent
{
    public override void Init(EnemyBehavior inEB) {
        base.Init(inEB);
    }

    public override void Init(EnemyBehavior inEB, Building inBuilding) {
        base.Init(inEB, inBuilding);

        // Started by name with one argument, so the StopCoroutine("MoveOverTime") call in Finish
        // can find and stop it.
        StartCoroutine("MoveOverTime", captureTime);
    }

    // called when the state "ends"
    public override void Finish(bool didDie) {
        StopCoroutine ("MoveOverTime");
        base.Finish(didDie);
    }

}
