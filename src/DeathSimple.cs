/*
 * Death state that shakes the enemy in local space for deathTime seconds and plays its death
 * animation. It then requests Death_Complete and marks the enemy for destruction.
 */
using UnityEngine;
using System.Collections;

public class DeathSimple : DeathComponent
{
    public float shakeMagnitude = 2.0f;
    public float deathTime = 0.5f;
	
	public override void Init(EnemyBehavior inEB) {
		base.Init(inEB);
		
        // iTween starts the shake at once, and the coroutine then waits out the same deathTime
        // before finishing.
        StartCoroutine(DeathKnell());
		_eb.PlayAnimation("death");
	}
	
	private IEnumerator DeathKnell()
	{
		iTween.ShakePosition (_eb.gameObject, iTween.Hash ("x", shakeMagnitude, "y", shakeMagnitude, "z", shakeMagnitude, "time", deathTime, "islocal", true));
		
		yield return new WaitForSeconds(deathTime);
		
		
		DeathCompleted();
		// The transition is requested before the enemy is marked for destruction.
		_eb.MarkForDestroy(true, false);
	}
	

	// injecting params
	public override void InjectParams(Hashtable hashtable) {
		base.InjectParams(hashtable);
		
		// The keys match PopulateParams, and both values must be stored as float to unbox.
		shakeMagnitude = (float)hashtable["shakeMagnitude"];
		deathTime = (float)hashtable["deathTime"];
	}
	
	protected override void PopulateParams() {
		base.PopulateParams();
		
		_compHash.Add("shakeMagnitude", shakeMagnitude);
		_compHash.Add("deathTime", deathTime);
	}
	
}
