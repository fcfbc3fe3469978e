using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MinorWave : MonoBehaviour
{
	#region

	public delegate void EnemyDeployedEventHandler(EnemyBehavior enemyBehavior);
	public delegate void EnemyEventHandler(EnemyBehavior.EnemyType enemyType);

	public static event EnemyDeployedEventHandler OnEnemyDeployed;
	public static event EnemyDeployedEventHandler OnCaptureEnemyDeployed;
	public static event EnemyEventHandler OnNewEnemyFound;

	#endregion

	#region public members

	public AnimationStepSequence animationSequence;

	public bool waveComplete;

	#endregion

	#region protected members

	protected List<EnemyBehavior> activeEnemyList = new List<EnemyBehavior>();

	protected int minorWaveListId = -1;
	protected int minorWaveId = -1;

	protected int totalUnitsSpawned;

	protected float lastSpawnedTime;

	protected bool allUnitsDeployed;

	#endregion
	
	#region inspector editable members

	public Transform enemyTransform;

	public float startHeadingAngle = 0;
	public float spawnXOffset = 0;
	public float spawnYOffset = 0;

	public float initialDelay = 0;

	public int totalUnitsToSpawn = 1;
	public float spawnRate = 1;
	public float startHeight = 60;
	public bool activeInGame = false;
	
	#endregion
	
	#region private members

	EnemyFSM _enemyFSM;
	
	string enemyMinorWaveName = string.Empty;
	
	bool isNewEnemyType = false;
	EnemyBehavior.EnemyType enemyType;

	#endregion

	#region class methods
	
	public virtual void Begin(int inMinorWaveListId, int inMinorWaveId)
	{
		minorWaveListId = inMinorWaveListId;
		minorWaveId = inMinorWaveId;

		enemyMinorWaveName = gameObject.name;

		Begin();
	}
	
	public virtual void Begin()
	{
		waveComplete = false;
		
		// Point to the AnimationStepSequence to base position
		EnemyBehavior eb = enemyTransform.GetComponent<EnemyBehavior>();
		enemyType = eb.enemyType;
		isNewEnemyType = EnemyCatalog.Instance.GetIsNewType(enemyType);
		
		AnimationStepSequence mainSteps = gameObject.GetComponent<AnimationStepSequence>();
		animationSequence = mainSteps;
		
		BeginSpawn();
	}

	void BeginSpawn()
	{
		if(totalUnitsToSpawn > 0)
		{
			if(initialDelay == 0)
			{
				if(spawnRate == 0)
				{
					// Instead, spawn all the enemies
					SpawnAllImmediate();
				}
				else
				{
					// Spawn the first one if we're not doing immediate spawn
					SpawnNext();
					
					// Set up spawning after the first one
					if(totalUnitsToSpawn > 1)
					{
						InvokeRepeating("SpawnNext", spawnRate, spawnRate);
					}
				}
			}
			else
			{
				if(spawnRate == 0)
				{
					Invoke("SpawnAllImmediate", initialDelay);
				}
				else
				{
					InvokeRepeating("SpawnNext", initialDelay, spawnRate);
				}
			}
		}

		activeInGame = true;
	}

	void SpawnAllImmediate()
	{
		while(totalUnitsSpawned < totalUnitsToSpawn)
		{
			SpawnNext();
		}
	}

	IEnumerator BeginSpawnCountdown()
	{
		if(initialDelay != 0)
			yield return new WaitForSeconds(initialDelay);

		while(totalUnitsSpawned < totalUnitsToSpawn)
		{
			SpawnNext();
			
			yield return new WaitForSeconds(spawnRate);
		}

		activeInGame = true;
	}

	void StartSpawning()
	{
		if(totalUnitsSpawned < totalUnitsToSpawn)
		{
			InvokeRepeating("SpawnNext", initialDelay, spawnRate);
		}
		else
		{
			Debug.LogError("Number of units exceeded for this wave.");
		}

		activeInGame = true;
	}

	public virtual void SetIds(int inMinorWaveListId, int inMinorWaveId)
	{
		minorWaveListId = inMinorWaveListId;
		minorWaveId = inMinorWaveId;
	}

	/// <summary>
	/// Steps all the activeEnemies for this instance of a MinorWave.
	/// I looks at the stepped through enemies and increments another list
	/// of iterable enemies now stepped.
	/// </summary>
	/// <returns><c>true</c>, if wave is still in process, <c>false</c> otherwise.</returns>
	public bool Step()
	{
		int stillAlive = 0;
		
		List<EnemyBehavior> deadList = new List<EnemyBehavior>();
		
		EnemyBehavior eb;

		// Step through all the enemies we've instantiated
		for(int i = 0; i < activeEnemyList.Count; i++)
		{
			eb = activeEnemyList[i];
			
			// Step the real active enemy stepped list
			if(eb.Step())
			{
				stillAlive++;
			}
			else
			{
				deadList.Add(eb);
			}
		}

		// Iterate through the enemies flagged for destruction and destroy them
		for(int i = 0; i < deadList.Count; i++)
		{
			eb = deadList[i];
			
			// Remove from list that we just iterated through
			activeEnemyList.Remove(eb);
			
			eb.DestroyNow();
		}

		if(allUnitsDeployed && stillAlive == 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	public void OnEnemyComplete(EnemyBehavior completeEnemy)
	{
		completeEnemy.sequence.ClearSteps();
		
		// Make sure to kill any events that belonged to this enemy
		// SUPER make sure that any events that get setup in the future
		// are within the scope of an EnemyBehavior object
		completeEnemy.OnEnemyComplete -= OnEnemyComplete;
		
		// Check to see if this enemy was the last in the wave list
		if(activeEnemyList.Contains(completeEnemy))
		{
			activeEnemyList.Remove(completeEnemy);
			
			if(activeEnemyList.Count == 0)
			{
				waveComplete = true;
			}
		}
		
		HandleCasualty(completeEnemy);
	}

	protected virtual void SpawnNext()
	{
		Transform tempT = (Transform)PoolManager.Pools["EnemyPool"].Spawn(enemyTransform, Vector3.zero, Quaternion.identity);
		EnemyBehavior tempEnemyBehavior = tempT.gameObject.GetComponent<EnemyBehavior>();

		tempEnemyBehavior.OnEnemyComplete += OnEnemyComplete;

		float tempHeading = startHeadingAngle + (totalUnitsSpawned * spawnXOffset);
		float tempSpawnHeight = startHeight + (totalUnitsSpawned * spawnYOffset);
		
		// Duplicate the animation sequence so that EnemyBehavior can step through a reusable steps list for this instance of enemy, ONCE
		AnimationStepSequence duplicate = AnimationStepSequence.DuplicateAnimationStepSequenceOnTarget(animationSequence, tempEnemyBehavior.gameObject);
		
		tempEnemyBehavior.SetProps(totalUnitsSpawned, duplicate, tempHeading, tempSpawnHeight, minorWaveListId, minorWaveId, enemyMinorWaveName, isNewEnemyType);
		tempEnemyBehavior.SetFleeCallback(OnEnemyFleed);
		
		tempEnemyBehavior.OnNewEnemyType += OnNewEnemyType;

		// Add the enemy to the list, now that it should be ready to go
		activeEnemyList.Add(tempEnemyBehavior);

		if(totalUnitsSpawned == 0)
		{
			// We'll play the entry audio here
			AudioManager.PlayAudio(AudioManager.AudioState.Enemy_Entry, tempEnemyBehavior.enemyType, tempEnemyBehavior.name);
		}

		totalUnitsSpawned++;

		if(tempEnemyBehavior.tag == "Capture" && OnCaptureEnemyDeployed != null)
		{
			OnCaptureEnemyDeployed(tempEnemyBehavior);
		}
		else
		{
			if(OnEnemyDeployed != null)
				OnEnemyDeployed(tempEnemyBehavior);
		}

		if(totalUnitsSpawned >= totalUnitsToSpawn)
		{
			CancelInvoke("SpawnNext");
			
			allUnitsDeployed = true;
		}
	}

	public virtual bool HandleCasualty(EnemyBehavior enemy)
	{
		Transform tempT = enemy.transform;
		tempT.position = Vector3.zero;

		PoolManager.Pools["EnemyPool"].Despawn(tempT, 0.3f);

		if(!allUnitsDeployed || activeEnemyList.Count > 0)
		{
			return true;
		}
		else
		{
			activeInGame = false;
			StopAllCoroutines();

			return false;
		}
	}

	void OnEnemyFleed()
	{
		Debug.Log("NOTED AN ENEMY FLEEING IN MINORWAVE");
	}

	void OnNewEnemyType()
	{
		isNewEnemyType = false;

		if(OnNewEnemyFound != null)
			OnNewEnemyFound(enemyType);

		// Deregister all enemies
		for(int i = 0; i < activeEnemyList.Count; ++i)
			activeEnemyList[i].DeregisterFoundEvent();
	}

	void OnEnemyHome()
	{
	}

	public void SetEnemyTypeUnknown(EnemyBehavior.EnemyType inEnemyType)
	{
		if(enemyType == inEnemyType)
		{
			isNewEnemyType = true;

			for(int i = 0; i < activeEnemyList.Count; ++i)
				activeEnemyList[i].DeregisterFoundEvent();
		}
	}

	#endregion
}
