/*
 * Minor wave whose Begin only records ids and spawns nothing. Spawning starts when
 * SpawnInvokedWave is called and repeats every spawnRate seconds. A wave that empties after full
 * deployment resets its counters, so it can be invoked again.
 */
using UnityEngine;

public class MinorWave_Invoked : MinorWave
{
	#region class methods

	public override void Begin(int inMinorWaveListId, int inMinorWaveId)
	{
		minorWaveListId = inMinorWaveListId;
		minorWaveId = inMinorWaveId;

		Debug.Log("MinorWave_Invoked :: Begin");
		
		Debug.LogError("Begin in MinorWave_Invoked");
	}

	public void SpawnInvokedWave()
	{
		if(totalUnitsSpawned < totalUnitsToSpawn)
		{		
			InvokeRepeating("SpawnNext", spawnRate, spawnRate);
		}
		else
		{
			Debug.LogError("Number of units exceeded for this wave.");
		}
	}

	public void Reset()
	{

	}

	public override bool HandleCasualty(EnemyBehavior inEB)
	{
		// Handle inEnemyBehavior Casualty
		activeEnemyList.Remove(inEB);
		
		if(!allUnitsDeployed || activeEnemyList.Count > 0)
		{
			return true;
		}
		else
		{
			// This now resets the effect that this wave had before.
			this.activeInGame = false;
			allUnitsDeployed = false;
			totalUnitsSpawned = 0;
			
			return false;
		}
	}

	#endregion
}
