using UnityEngine;

public class CaptureSimple : CaptureComponent
{
    public override void Init(EnemyBehavior inEB) {
        base.Init(inEB);

        StartCoroutine("MoveOverTime", captureTime);
    }

    public override void Init(EnemyBehavior inEB, Building inBuilding) {
        base.Init(inEB, inBuilding);
    }

    // called when the state "ends"
    public override void Finish(bool didDie) {
        StopCoroutine ("MoveOverTime");
        base.Finish(didDie);
    }

}
