/*
 * String constants naming enemy component events: approach and line of sight, reloading and
 * destruction, death, capture and flee results, damage and hit display, reveal, interactive hits,
 * roll steps and enemies being defeated. Each constant's value equals its name.
 */
using UnityEngine;

public class EnemyComponent_Events {
    public const string APPROACH_COMPLETE = "APPROACH_COMPLETE";
    public const string HAS_LOS = "HAS_LOS";
    public const string RELOADING = "RELOADING";
    public const string WAS_DESTROYED = "WAS_DESTROYED";

    public const string DEATH_FINISHED = "DEATH_FINISHED";
    public const string CAPTURE_COMPLETE = "CAPTURE_COMPLETE";
    public const string FLEE_FORCEINVOKE = "FLEE_FORCEINVOKE";
    public const string FLEE_COMPLETE = "FLEE_COMPLETE";
    public const string ENEMY_DAMAGED = "ENEMY_DAMAGED";
    public const string SHOWHIT_COMPLETE = "SHOWHIT_COMPLETE";

	public const string REVEAL_COMPLETE = "REVEAL_COMPLETE";

    public const string INTERACTIVE_HIT = "INTERACTIVE_HIT";

	public const string ROLL_COLORSELECTED = "ROLL_COLORSELECTED";
	public const string ROLL_SPAWNENEMIES = "ROLL_SPAWNENEMIES";

	public const string ENEMIES_DEFEATED = "ENEMIES_DEFEATED";
}
