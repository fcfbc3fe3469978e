/*
 * Attack for an enemy with two arm launchers, run as a three-step firing cycle. Init finds the
 * child mesh and arm transforms by path and sets animation layers: idle on 1, a blended fire pose
 * on 3, and reload plus three fire_N clips on 11, limited to the head cap. Each Step, once
 * waitDelay seconds have passed since the last volley, plays the next fire_N clip and starts
 * DoFire. DoFire, after timed waits, spawns one missile per arm from the pool and then ends the
 * Attack state, and the third step also plays the reload clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FUT_PunkRockIT_Attack : AttackComponent
{
    /// <summary>
    /// Must equal the number of fire_N clips, named fire_1 to fire_3.
    /// </summary>
    private const int FIRING_STEPS = 3;
    /// <summary>
    /// Added for the left missile and subtracted for the right. At a Z angle of 90 they get 95 and
    /// 85, a 10 degree spread.
    /// </summary>
    public const float WEAPON_ANGLE_OFFSET= 5f;

    private int fireStep = 0;

    public Transform weaponPoint_L;
    public Transform weaponPoint_R;

    private AnimationState fireAnimState;
    private AnimationState idle;
    private AnimationState reloadState;
    private Transform childMesh;
    private Transform heroTransform;

    /// <summary>
    /// Starts at 0 and Init leaves it alone, so the first volley waits until Time.time reaches
    /// waitDelay. This class paces itself with lastFire and waitDelay, not firingRate.
    /// </summary>
    private float lastFire = 0;

    public Transform projectileGO;
    
    private List<AnimationState> firingStates = new List<AnimationState>();

    private float waitDelay = 3f;

    private int fireCount = 0;
    private bool stillTesting = true;

    public override void Init(EnemyBehavior inEB) {
        base.Init (inEB);

        heroTransform = Hero.GetHeroTransform();
        
        childMesh = transform.Find("PunkRockIT_A");
        weaponPoint_L = childMesh.transform.Find("root/shoulderL/arm1");
        weaponPoint_R = childMesh.transform.Find("root/shoulderR/arm");
        
        idle = childMesh.animation["idle"];
        idle.blendMode = AnimationBlendMode.Blend;
        idle.layer = 1;
        childMesh.animation.Play("idle");
        
        fireAnimState = childMesh.animation["fire"];
        fireAnimState.blendMode = AnimationBlendMode.Blend;
        fireAnimState.layer = 3;
        
        reloadState = childMesh.animation["reload"];
        Transform mixingT1 = childMesh.transform.Find("root/headcap");
        // Limiting the clip to the head cap lets it play on layer 11 over the idle and fire poses
        // without taking the whole body.
        reloadState.AddMixingTransform(mixingT1);
        reloadState.layer = 11;
        
        for (int i=0; i<FIRING_STEPS; ++i)
        {
            AnimationState fireState = childMesh.animation["fire_" + (i+1)];
            Transform tempMixingT = childMesh.transform.Find("root/headcap");
            fireState.AddMixingTransform(tempMixingT);
            fireState.layer = 11;
            
            firingStates.Add(fireState);
        }
        
        fireCount = 0;

    }

    override public void Step()
    {
        // DoFire raises fireCount before its first wait, inside the Step that starts it, so a
        // non-repeating enemy stops after one volley.
        if ( (repeatingFire == false && fireCount>0) ||
             Time.time - lastFire < waitDelay )
            return;
        
        
        lastFire = Time.time;
        
        string firingStateName = firingStates[fireStep].name;
        childMesh.animation.Play(firingStateName);
        
        // fireStep cycles 0, 1, 2. The third call reaches 3, wraps to 0 and asks DoFire to reload.
        fireStep++;

        if (fireStep >= FIRING_STEPS) {
            fireStep = 0;
            StartCoroutine("DoFire", true);
        }
        else{
            StartCoroutine("DoFire", false);
        }
        
    }

    /// <summary>
    /// Timeline: wait 0.8 s, blend in the fire pose, wait 1.24 s, spawn both missiles, reload if
    /// asked, wait 2 s, then end the state, about 4.04 s in all.
    /// </summary>
    IEnumerator DoFire(bool doReload)
    {
        fireCount++;

        yield return new WaitForSeconds(0.8f);

        childMesh.animation.Blend(fireAnimState.name, 0.9f);

        yield return new WaitForSeconds(1.24f);

        Transform leftMissile = PoolManager.Pools["EnemyProjectiles"].Spawn(projectileGO, 
            weaponPoint_L.position, weaponPoint_L.parent.rotation);

        PunkMissile leftPunkMissile = leftMissile.GetComponent<PunkMissile> ();
        leftPunkMissile.SetSide ( PunkMissile.MissileSide.LEFT, this.transform.rotation.eulerAngles.z 
            + WEAPON_ANGLE_OFFSET);

        Transform rightMissile = PoolManager.Pools["EnemyProjectiles"].Spawn(projectileGO, 
            weaponPoint_R.position, weaponPoint_R.parent.rotation);
        // Only the right missile is turned 180 degrees about its own Y axis.
        rightMissile.Rotate(new Vector3(0,180,0), Space.Self);

        PunkMissile rightPunkMissile = rightMissile.GetComponent<PunkMissile> ();
        rightPunkMissile.SetSide ( PunkMissile.MissileSide.RIGHT, this.transform.rotation.eulerAngles.z 
            - WEAPON_ANGLE_OFFSET);

        if (doReload) {
            childMesh.animation.Play (reloadState.name);

        }
        yield return new WaitForSeconds(2);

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
