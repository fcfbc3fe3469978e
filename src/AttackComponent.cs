/*
 * Base for enemy attack states. Init fills the ammo and backdates the last shot so the cooldown is
 * already spent, subclasses override Step and DoFire to spawn shots, and AttackCompleted asks the
 * enemy's FSM to leave the state. The tuning values go out and come back through the shared
 * hashtable: PopulateParams writes them at Awake and InjectParams reads them back under the same
 * keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackComponent : BaseComponent
{
    [SerializeField]
    public float firingRate = 1.0f;
    protected int currentAmmo;
    public int ammoMax;
    protected float lastFiringTime;
    public bool repeatingFire;

    protected bool _canFire;

    public string firingAnimationName;
    public string firingAnimationGO;
    public List<string> firingPoints;


    public override void Init(EnemyBehavior inEB) {
        base.Init(inEB);
        // Set after base.Init, which labels the component "Null" on a first initialisation.
        stateName = "Attack";
        currentAmmo = ammoMax;

        // With firingRate 1 and Time.time 10, lastFiringTime becomes 9. The elapsed time then
        // equals firingRate exactly, so CanFire's strict comparison passes as soon as Time.time
        // moves forward.
        lastFiringTime = Time.time - firingRate; // this allows you to fire immediately.
        _canFire = true;
    }

    protected virtual void DoFire() {
    
    }

    #region Helper / Utility
    protected virtual bool CanFire() {
        // Strictly greater: with firingRate 1, a shot at 5.0 allows the next at any time after
        // 6.0, but not at 6.0 itself.
        if ((Time.time - lastFiringTime) > firingRate) {
            return true;
        }
        else {
            Debug.Log("(Time.time - lastFiringTime): " + ((Time.time - lastFiringTime)) + ", firingRate: " + firingRate);
            return false;
        }
    }
    #endregion


    // injecting params
    public override void InjectParams(Hashtable hashtable) {
        base.InjectParams(hashtable);

        // Unboxing needs the stored value to be exactly this type. A boxed double read as float
        // throws, and a missing key yields null, which throws when unboxed.
        ammoMax = (int)hashtable["ammoMax"];
        firingRate = (float)hashtable["firingRate"];
        repeatingFire = (bool)hashtable["repeatingFire"];
    }

    protected override void PopulateParams() {
        base.PopulateParams();

        // Hashtable.Add throws on a key that is already present, so each subclass must use keys
        // that no base class has added.
        _compHash.Add("ammoMax", ammoMax);
        _compHash.Add("firingRate", firingRate);
        _compHash.Add("repeatingFire", repeatingFire);
    }

    protected void AttackCompleted() {
        // Hands control back to the enemy's state machine, which picks the next state.
        _eb.DoTransition(EnemyFSM.StateTransition.Attack_Complete);

    }
}
