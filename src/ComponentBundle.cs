/*
 * Serializable holder that groups an enemy's FSM with one component per state, so the whole set
 * can be assigned together in the Unity inspector.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ComponentBundle {
    public EnemyFSM enemyFSM;
    
    public ApproachComponent approach;
    /// <summary>
    /// Typed as the base attack, so any attack subclass fits this slot.
    /// </summary>
    public AttackComponent attack;
    public CaptureComponent capture;
    public CompleteComponent complete;
    public DeathComponent death;
    public FleeComponent flee;
    public FrozenComponent frozen;
    public PatrolComponent patrol;
    public RevealComponent reveal;
    public WaitComponent wait;
}
