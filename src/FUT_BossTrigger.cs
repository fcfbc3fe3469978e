/*
 * After Init the trigger starts disabled. Once enabled, it fires its delegate for one projectile
 * contact and then disables itself until EnableTrigger is called again.
 */
using UnityEngine;

// wraps the event trigger for use in FUT boss
public class FUT_BossTrigger : ProjectileCollider
{	
	public delegate void TriggerDelegate(Collider other);
		private TriggerDelegate myDelegate;
	
	public bool triggerActive;
	
	public FUT_BossTrigger() {}
	
	public void Init(TriggerDelegate inDelegate) { 
		myDelegate = inDelegate;
		collider.enabled = false;
	}		

	public void EnableTrigger() {
		collider.enabled = true;
		triggerActive = true;
	}
	
	public void DisableTrigger() {
		collider.enabled = false;	
		triggerActive = false;
	}
	
	protected override void OnTriggerEnter(Collider other) {
		// The base handler runs before the active check, so it sees every contact.
		base.OnTriggerEnter(other);
		
		if (!triggerActive)
			return;
		
		if (myDelegate != null && (other.tag == "Projectile")) {
			DisableTrigger();
			// Passes this trigger's own collider, not the projectile's.
			myDelegate(collider);
		}
	}

}
