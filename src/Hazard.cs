/*
 * Base for hazard triggers. Subclasses call NotifyPlayerHit to raise the static
 * OnPlayerEnteredHazard event with the hazard itself as argument. canUpdate gates the trigger
 * handler, and EndProjectile clears it, after which OnTriggerEnter returns at once.
 */
using UnityEngine;

public class Hazard : MonoBehaviour
{
    protected bool canUpdate;

    public delegate void OnPlayerEnteredHazardHandler(Hazard thisHazard);
    public static event OnPlayerEnteredHazardHandler OnPlayerEnteredHazard; // event which gets fired when player enters hazard

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (!canUpdate)
            return;

    }

    protected virtual void NotifyPlayerHit()
    {
        if (OnPlayerEnteredHazard != null)
        {
            OnPlayerEnteredHazard(this);
        }
    }

    protected virtual bool ProjectileCanContinue()
    {
        return false;
    }

    public virtual void EndProjectile()
    {
        canUpdate = false;
    }
}
