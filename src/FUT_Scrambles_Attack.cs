/*
 * Attack for an enemy with four turret points that fires alternating two-bomb volleys. Init finds
 * the turrets under the enemy's child mesh and sets idle on layer 1 and two fire poses on layer 3,
 * limited to the turret base. Step asks CanFire and starts DoCoroutineFire. That coroutine picks a
 * pose and turret pair by volley parity, spawns one bomb, spawns another 0.8 seconds later, waits
 * two seconds, restarts the cooldown and ends the Attack state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FUT_Scrambles_Attack : AttackComponent
{
    private const int FIRING_STEPS = 2;
    public const float WEAPON_ANGLE_OFFSET = 5f;

    public Transform weaponPoint_1;
    public Transform weaponPoint_2;
    public Transform weaponPoint_3;
    public Transform weaponPoint_4;

    public Transform weaponPoint_L;
    public Transform weaponPoint_R;

    protected AnimationState fireAnimState0;
    protected AnimationState fireAnimState1;
    protected AnimationState idle;
    protected Transform childMesh;
    protected Transform heroTransform;

    // injectable params
    public Transform projectileGO;
    
    protected int fireCount = 0;
    private bool stillTesting = true;

    protected List<AnimationState> firingStates = new List<AnimationState>();

    public override void Init(EnemyBehavior inEB) {
        base.Init (inEB);
        
        heroTransform = Hero.GetHeroTransform();
        
        childMesh = _eb.childMesh;
        weaponPoint_1 = childMesh.transform.Find("root/basePivot/turret1");
        weaponPoint_2 = childMesh.transform.Find("root/basePivot/turret2");
        weaponPoint_3 = childMesh.transform.Find("root/basePivot/turret3");
        weaponPoint_4 = childMesh.transform.Find("root/basePivot/turret4");

        idle = childMesh.animation["idle"];

        idle.blendMode = AnimationBlendMode.Blend;
        idle.layer = 1;
        childMesh.animation.Play("idle");

        fireAnimState0 = childMesh.animation["fire_0"];
        Transform mixingT = childMesh.transform.Find("root/basePivot");
        fireAnimState0.AddMixingTransform(mixingT);
        fireAnimState0.blendMode = AnimationBlendMode.Blend;
        fireAnimState0.layer = 3;

        fireAnimState1 = childMesh.animation["fire_1"];
        fireAnimState1.AddMixingTransform(mixingT);
        fireAnimState1.blendMode = AnimationBlendMode.Blend;
        fireAnimState1.layer = 3;
        
        fireCount = 0;
        
    }

    /// <summary>
    /// Adds a one-volley limit for non-repeating enemies to the cooldown. While a volley runs,
    /// lastFiringTime is Infinity, so the elapsed time is negative infinity and the check fails.
    /// </summary>
    protected override bool CanFire() {

        // if not repeating && we've fired at least once -or- we haven't hit our interval yet ...
        if ( (repeatingFire == false && fireCount>0) ||
             Time.time - lastFiringTime < firingRate )
            return false;

        return true;
    }

    public override void Step()
    {
        if(CanFire()) {
            StartCoroutine("DoCoroutineFire");
        }
    }

    IEnumerator DoCoroutineFire() {

        Debug.Log("Scrambles DoFire");

        string animName = string.Empty;
        // Even volleys use fire_0 with turrets 3 and 1, and odd volleys use fire_1 with turrets 2
        // and 4, so volleys 0, 1, 2 alternate.
        if (fireCount % 2 == 0) 
        {
            animName = fireAnimState0.name;

            weaponPoint_L = weaponPoint_3;
            weaponPoint_R = weaponPoint_1;
        }
        else 
        {
            animName = fireAnimState1.name;

            weaponPoint_L = weaponPoint_2;
            weaponPoint_R = weaponPoint_4;
        }
        
        // Both updates run before the first yield, inside the Step that started the coroutine, so
        // CanFire sees them on the next frame.
        fireCount++;
        lastFiringTime = Mathf.Infinity; // no other volley starts until this one ends
        
        childMesh.animation.Blend(animName, 0.9f);
        
        yield return new WaitForSeconds(0.8f);
        
        Transform leftBomb = PoolManager.Pools["EnemyProjectiles"].Spawn(projectileGO, 
                                                                                      weaponPoint_L.position, 
                                                                                      weaponPoint_L.parent.rotation);
        
        ScramblesBallBomb leftScramblesBomb = leftBomb.GetComponent<ScramblesBallBomb> ();
        
        yield return new WaitForSeconds(0.8f);
        
        Transform rightBomb = PoolManager.Pools["EnemyProjectiles"].Spawn(projectileGO, 
                                                                                       weaponPoint_R.position, 
                                                                                       weaponPoint_R.parent.rotation);
        
        ScramblesBallBomb rightScramblesBomb = rightBomb.GetComponent<ScramblesBallBomb> ();
        
        yield return new WaitForSeconds(2);

        // The cooldown is counted from the end of the volley, about 3.6 s after it began.
        lastFiringTime = Time.time;
        AttackCompleted();
    }

    // injecting params
    public override void InjectParams(Hashtable hashtable) {
        base.InjectParams(hashtable);
        // The stored value must be a Transform, matching what PopulateParams writes.
        projectileGO = (Transform)hashtable["projectileGO"];
    }
    
    protected override void PopulateParams() {
        base.PopulateParams();
        _compHash.Add("projectileGO", projectileGO);
    }
}
