/*
 * Terminal state that only runs the base setup and labels itself "Complete". Its Step is the
 * inherited base movement.
 */
using UnityEngine;

public class CompleteComponent: BaseComponent
{
    
    public override void Init(EnemyBehavior inEB) {
        
        Debug.Log("CompleteComponent :: Init(EnemyBehavior)");
        base.Init(inEB);
        stateName = "Complete";
    }
}
