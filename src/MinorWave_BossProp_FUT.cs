/*
 * Adds five public name strings; SpawnNext simply defers to the base wave behaviour.
 */
using UnityEngine;

public class MinorWave_BossProp_FUT : MinorWave_BossProp {
	
	public string waitName;
	public string revealName;
	public string interactiveInitName;
	public string interactiveRollName;
	public string spawnEnemiesName;
	
	protected override void SpawnNext() {
		base.SpawnNext();
	}
}
