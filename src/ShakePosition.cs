/*
 * Jitters a transform's position in response to gameplay events. Player damage, player defeat and
 * enemy destruction each set a duration and magnitude and then restart the Shake coroutine, which
 * offsets x and y randomly and fades out near the end.
 */
using UnityEngine;
using System.Collections;

public class ShakePosition : MonoBehaviour
{
	public float duration = 0.5f;
	private float currentDuration = 0.5f;
	public float magnitude = 0.1f;
	private float currentMagnitude = 0.1f;
	public Transform transformToShake;

	public bool test;

	public float enemyHealthMagnitudeWeight = 0.4f;
	public float enemyMagnitudeMax = 1;
	public float enemyShakeDuration = 0.5f;

	private Vector3 originalPosition;

	#region mono
	void Awake()
	{
		// World position captured once; DoShake snaps back to it so an interrupted shake does not
		// become the next shake's starting point.
		originalPosition = transformToShake.position;
	}
	#endregion;

	#region handlers
	void OnEnable()
	{
		currentMagnitude = magnitude;
		transform.localPosition = Vector3.zero;
		
		Hero.OnPlayerDamaged += PlayShake;
		Hero.OnPlayerDefeated += PlayShakeExtended; // player destroyed shake extended

		EnemyBehavior.OnEnemyDestroyed += PlayEnemyShake; // enemy destroyed shake-scale relative to enemy health
	}

	void OnDisable()
	{
		Hero.OnPlayerDamaged -= PlayShake;
		Hero.OnPlayerDefeated -= PlayShakeExtended;

		EnemyBehavior.OnEnemyDestroyed -= PlayEnemyShake;
	}
	#endregion

	public void PlayShake()
	{
		currentMagnitude = magnitude;
		currentDuration = duration;

		DoShake();
	}

	void DoShake()
	{
		// reset
		transformToShake.position = originalPosition;
		
		StopAllCoroutines();
		StartCoroutine("Shake");
	}

	void PlayShakeExtended()
	{
		// The magnitude is not reset here, so the last magnitude used, possibly an enemy-scaled
		// one, carries over.
		currentDuration = duration * 1.5f;
		DoShake();
	}

	void PlayEnemyShake(EnemyBehavior inEnemy)
	{
		currentDuration = enemyShakeDuration;
		// Example: magnitude 0.1, StartHealth 20 and weight 0.4 give 0.8, which is under the
		// default cap of 1.
		currentMagnitude = Mathf.Clamp(magnitude * inEnemy.StartHealth * enemyHealthMagnitudeWeight, 0, enemyMagnitudeMax);
		DoShake();
	}

	void Update()
	{
		// for testing
		if(test && transformToShake != null)
		{
			test = false;
			PlayShake();
		}
	}

	IEnumerator Shake()
	{
		float elapsed = 0.0f;
		
		Vector3 startPosition = transformToShake.position;
		
		while (elapsed < currentDuration)
		{
			elapsed += Time.deltaTime;
			
			float percentComplete = elapsed / currentDuration;         
			// The damper stays 1 for the first 75% of the duration, then falls linearly to 0. At
			// 87.5%, 4*0.875-3 = 0.5, so the damper is 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
			// map value to [-1, 1]
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= currentMagnitude * damper;
			y *= currentMagnitude * damper;
			
			transformToShake.position = new Vector3(startPosition.x + x, startPosition.y + y, startPosition.z);
			
			yield return null;
		}
		
		// Restores the pre-shake position so the last random offset is not left behind.
		transformToShake.position = startPosition;
	}
}
