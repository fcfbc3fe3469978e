/*
 * Runs the ordered list of major waves and answers enemy events with pooled effects. BeginAttack
 * loads and begins wave 0, and Step forwards each frame to the current wave. When a wave completes
 * it is ended and the next is loaded, and OnWaveCompleteEvent says whether that was the last.
 * Hits, destructions and score awards spawn damage particles, explosions and pickups in
 * "EnemyPool". The manager subscribes to enemy and wave events only while enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {

	#region DEFINITIONS

	public delegate void WaveStartHandler(MajorWaveBase inWave);
	public delegate void WaveCompleteHandler(bool isLastWave);
	public delegate void PoolFilledHandler();
	public delegate void EnemiesDepletedHandler();

	#endregion



	#region VARIABLES
    
	public static string POOL_FILLED = "__poolFilled";
	
	public static event WaveStartHandler			OnWaveStart;
	public static event WaveCompleteHandler			OnWaveCompleteEvent;
    public static event PoolFilledHandler			OnEnemyPoolFilled;
	public static event EnemiesDepletedHandler		OnEnemiesDepleted;

	
	/// <summary>
	/// Starts at -1 so the first LoadNextMajorWave lands on index 0.
	/// </summary>
	private int 		currentMajorWaveIndex = -1;

	public MajorWaveBase currentMajorWave;

	private float		currentMajorWaveStartTime;

	public List<MajorWaveBase> waves = new List<MajorWaveBase>();
	public List<EnemyBehavior.EnemyType> enemyTypes = new List<EnemyBehavior.EnemyType>();

	public ParticleSystem explosionPrefab;	
	public ParticleSystem enemyDamagePrefab;
	private Transform sprinkletoniumPrefab;
	
	#endregion



	#region INITIALIZATION

	void Start(){
		// Pickups are spawned only if this lookup in the "SK" pool finds the prefab.
		sprinkletoniumPrefab = PoolManager.Pools["SK"].prefabs["Sprinkletonium_Small_PFB"];
	}
	
	void OnEnable() {
		MajorWaveBase.OnMajorWaveComplete += OnMajorWaveComplete;
		EnemyBehavior.OnEnemyHit += OnEnemyHit;
		EnemyBehavior.OnEnemyDestroyed += OnEnemyDestroyed;
		EnemyBehavior.OnEnemyAwardScore += OnEnemyAwardScore;
	}

	void OnDisable() {
		MajorWaveBase.OnMajorWaveComplete -= OnMajorWaveComplete;
		EnemyBehavior.OnEnemyHit -= OnEnemyHit;
		EnemyBehavior.OnEnemyDestroyed -= OnEnemyDestroyed;
		EnemyBehavior.OnEnemyAwardScore -= OnEnemyAwardScore;
	}

	public void BeginAttack() {
		if (!LoadNextMajorWave()) {
			Debug.LogError("EnemyManager :: BeginAttack() - No waves present... what now?");
		}
	}


	public void PoolEnemies() 
	{
        if (OnEnemyPoolFilled != null) {
			OnEnemyPoolFilled();
		}
	}


	public bool LoadNextMajorWave(){
		
		currentMajorWaveIndex++;
		// Past the end, on an empty list or on a null entry, it returns false and clears
		// currentMajorWave. The index keeps rising on every call.
		if (waves.Count > 0 && currentMajorWaveIndex < waves.Count && waves[currentMajorWaveIndex] != null) {
			currentMajorWave = waves[currentMajorWaveIndex];
            // Only the first wave is begun here; a later wave loaded from OnMajorWaveComplete
            // needs BeginMajorWave called separately.
            if (currentMajorWaveIndex == 0) {
                BeginMajorWave();
            }
			return true;
		} else {
			Debug.Log("All MajorWaves exhausted. Time for a boss fight!");
			currentMajorWave = null;
            return false;
		}
	}
	
	private void OnEnemyHit(EnemyBehavior inEB) {
		Vector3 spawnPoint = inEB.transform.position;
		
		// Spawned 4 units further along z than the enemy, using the enemy's rotation.
		ParticleSystem damagePS = PoolManager.Pools["EnemyPool"].Spawn(enemyDamagePrefab, new Vector3(spawnPoint.x, spawnPoint.y, spawnPoint.z + 4.0f), inEB.transform.rotation);
		damagePS.Play(true);
	}
	
	public void BeginMajorWave() {
        currentMajorWave.Begin(currentMajorWaveIndex);
        currentMajorWaveStartTime = Time.time;

        if(OnWaveStart != null) OnWaveStart(currentMajorWave);
	}
    
    public void Step() {
        // Waves whose majorWaveId is -1 are not stepped.
        if (currentMajorWave == null || currentMajorWave.majorWaveId == -1) return;
        currentMajorWave.Step();
    }

	void OnMajorWaveComplete() {
		
		bool isLastMajorWave = false;
		// Ends the finished wave before the next one replaces currentMajorWave.
		currentMajorWave.End();
		
		if(!LoadNextMajorWave()){ //No more waves left, we're done
			Debug.Log("All Waves are completed");
			isLastMajorWave = true;
		}
		
		if(OnWaveCompleteEvent != null) OnWaveCompleteEvent(isLastMajorWave);
	}

	private void OnEnemyDestroyed(EnemyBehavior inEnemy) {
		// Escaped enemies get no explosion.
		if (!inEnemy.DidEscape) PoolManager.Pools["EnemyPool"].Spawn(explosionPrefab, inEnemy.transform.position, inEnemy.transform.rotation);
	}

	private void OnEnemyAwardScore(EnemyBehavior inEnemy) {

		if (sprinkletoniumPrefab != null) {
			// The multiplier is cast to int before multiplying, so skAwarded 2 with a multiplier
			// of 1.5 spawns 2 pickups, and 0 or less spawns none.
			int numSk = inEnemy.skAwarded * (int)ScoreManager.CurrencyMultiplier;
			for (int i = 0; i < numSk; i++) {
				PoolManager.Pools["EnemyPool"].Spawn(
					sprinkletoniumPrefab, 
					inEnemy.transform.position,
					inEnemy.transform.rotation
				);
			}
		}
	}
	#endregion
}
