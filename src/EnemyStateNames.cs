/*
 * String constants for enemy state names. ATTACK, CAPTURE, DEATH and COMPLETE match the stateName
 * values the matching components set in Init, and NULL matches the base component's default.
 */
using UnityEngine;

public class EnemyStateNames
{
	public const string NULL = "Null";
	
	public const string ATTACK = "Attack";
    public const string APPROACH = "Approach";
    public const string CAPTURE = "Capture";
    public const string DEATH = "Death";
    public const string FLEE = "Flee";
    public const string FROZEN = "Frozen";
	public const string PATROL = "Patrol";

	public const string COMPLETE = "Complete";
	public const string WAIT = "Wait";
	public const string REVEAL = "Reveal";
	public const string INT_INIT = "InteractiveInit";
	public const string INT_ROLL = "InteractiveRoll";
	public const string SPAWN_ENEMIES = "SpawnEnemies";
	public const string BOSS_HIT = "BossHit";
}
