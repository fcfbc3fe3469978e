/*
 * Prototype boss that runs a chain of three attacks once it gains line of sight: Punk Rock IT
 * missiles, then Scrambles bombs, then a sweeping ray beam, with each coroutine starting the next.
 * OnEnable hooks the line-of-sight event, the FSM and the shield-defeat event, and OnDisable
 * unhooks the first and last of these. isFiring stays true from the first attack until the beam's
 * descent ends, so line-of-sight events during a cycle only trigger the FSM transition. Death
 * stops every coroutine and shuts off the beam.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyBehavior_Boss_TEST : EnemyBehavior
{
	//////////////////////////////////
	#region Variables
	//////////////////////////////////

	private LOS_Liason los;
	
	private ShieldTargets targetCollision;

	#region Punk Rock IT
	public GameObject punkRockITRootGO;
	public Transform punkProjectilePrefab;
	public Transform punkLaunchPointL;
	public Transform punkLaunchPointR;
	#endregion

	#region Scrambles
	public GameObject scramblesRootGO;
	public Transform scramblesProjectilePrefab;
	public Transform scramblesLaunchPointL;
	public Transform scramblesLaunchPointR;
	#endregion

	#region Ray Beam
	public GameObject rayRootGO;
	public Transform rayProjectilePrefab;
	public Transform rayLaunchPoint;
	private bool hasRayBeamProjectile;
	private EnemyProjectile_RayBeam rayBeamRay;
	private bool headLeft;
	#endregion

	private bool isFiring;
	
	#endregion /Variables

	
	///////////////////////////////////////
	#region Run-time Functions
	///////////////////////////////////////
	private void OnEnable()
	{
		los = GetComponentInChildren<LOS_Liason>();
		
		if(los != null)
		{
			los.OnLOSBegin += HandleOnLOSBegin;
		}
		
		enemyFSM = GetComponent<PrototypeBoss_EnemyFSM>();
		if(enemyFSM != null)
		{
			enemyFSM.Init(OnStateChangedHandler);
		}
		
		ShieldTargets.OnTargetsDefeated += OnTargetsDefeated;
	}
	
	private void OnStateChangedHandler(EnemyFSM.FSMState currentState)
	{
		switch(currentState)
		{
		case EnemyFSM.FSMState.Attack:
			break;
		}
	}
	
	
	private void OnDisable()
	{
		if(los != null)
		{
			los.OnLOSBegin -= HandleOnLOSBegin;
		}
		
		ShieldTargets.OnTargetsDefeated -= OnTargetsDefeated;
	}

	#region Unity Lifecycle
	protected override void Awake()
	{
		// Each attack's prop root stays hidden until that attack shows it.
		punkRockITRootGO.SetActive(false);
		scramblesRootGO.SetActive(false);
		rayRootGO.SetActive(false);
		
		// The shield lookup expects a child at prototypeBoss/shield; without that child, Find
		// returns null and the GetComponent call throws.
		targetCollision = transform.Find("prototypeBoss/shield").gameObject.GetComponent<ShieldTargets>();
		Debug.Log("targetCollision: " + targetCollision);

		startHealth = health;
	}
	

	private void Start()
	{
		StartCoroutine("TestTargets", 3f);
	}
	#endregion
	
	private IEnumerator TestTargets()
	{
		Debug.Log("TestTargets");
		
		if(targetCollision != null)
		{
			targetCollision.ShowTargets();
		}		

		yield return new WaitForSeconds(4f);

		// The boss steps down 0.3 per physics step and snaps currentHeight to 60 once it is within
		// 0.7, because the stepped value may never equal 60 exactly. The loop ends only if the
		// movement changes currentHeight. The same pattern repeats in each attack.
		while(currentHeight != 60)
		{
			
			UpdateEntityPosition(new Vector2(0, -0.3f));
			
			if(Mathf.Abs(currentHeight - 60) < 0.7f)
			{
				currentHeight = 60;
			}
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	
	public override bool Step ()
	{
		UpdateEntityPosition(new Vector2(0.0f, 0f));
		
		return true;
	}
	#endregion /Run-time Functions

	///////////////////////////////////////
	#region Private Functions
	///////////////////////////////////////
	private void HandleOnLOSBegin()
	{
		Debug.Log("hit the hero pew pew!");

		// The FSM transition runs on every line-of-sight event, even while an attack chain is
		// already running.
		enemyFSM.DoTransition(EnemyFSM.StateTransition.Has_LOS);

		if(!isFiring)
		{
			isFiring = true;
			StartCoroutine("FirePunkMissiles");
		}
	}

	#region Punk Rock IT Attack
	private IEnumerator FirePunkMissiles()
	{
		while(currentHeight != 60)
		{
			
			UpdateEntityPosition(new Vector2(0, -0.3f));
			
			if(Mathf.Abs(currentHeight - 60) < 0.7f)
			{
				currentHeight = 60;
			}
			
			yield return new WaitForFixedUpdate();
		}
		
		punkRockITRootGO.SetActive(true);
		
		yield return new WaitForSeconds(0.8f);
		
		Transform leftMissile = PoolManager.Pools["EnemyProjectiles"].Spawn(punkProjectilePrefab, punkLaunchPointL.position, punkLaunchPointL.rotation);
		PunkMissile leftPunkMissile = leftMissile.GetComponent<PunkMissile>();
		// Uses PunkRockIT's angle offset, added for the left missile and subtracted for the right.
		leftPunkMissile.SetSide(PunkMissile.MissileSide.LEFT, transform.rotation.eulerAngles.z + EnemyBehavior_Attack_PunkRockIT.WEAPON_ANGLE_OFFSET);
		
		Transform rightMissile = PoolManager.Pools["EnemyProjectiles"].Spawn(punkProjectilePrefab, punkLaunchPointR.position, punkLaunchPointR.rotation);
		// The right missile is turned 180 degrees about its own Y axis so it mirrors the left one.
		rightMissile.Rotate(new Vector3(0, 180, 0), Space.Self);
		PunkMissile rightPunkMissile = rightMissile.GetComponent<PunkMissile>();
		rightPunkMissile.SetSide(PunkMissile.MissileSide.RIGHT, transform.rotation.eulerAngles.z - EnemyBehavior_Attack_PunkRockIT.WEAPON_ANGLE_OFFSET);
		
		yield return new WaitForSeconds(1f);
		
		punkRockITRootGO.SetActive(false);
		
		yield return new WaitForSeconds(2f);

		// Go to next attack
		StartCoroutine("FireScramblesBombs");
	}
	#endregion

	#region Scrambles Bomb Attack
	private IEnumerator FireScramblesBombs()
	{
		// Move into position
		while(currentHeight != 60)
		{
			
			UpdateEntityPosition(new Vector2(0, -0.3f));
			
			if(Mathf.Abs(currentHeight - 60) < 0.7f)
			{
				currentHeight = 60;
			}
			
			yield return new WaitForFixedUpdate();
		}

		scramblesRootGO.SetActive(true);

		// Delay Attack 1
		yield return new WaitForSeconds(1f);

		Transform leftBomb = PoolManager.Pools["EnemyProjectiles"].Spawn(scramblesProjectilePrefab, scramblesLaunchPointL.position, scramblesLaunchPointL.rotation);
		ScramblesBallBomb leftScramblesBomb = leftBomb.GetComponent<ScramblesBallBomb>();
		// With the Scrambles offset of 4 and z = 10, the left bomb gets 14 and the right gets 6.
		leftScramblesBomb.Init(ScramblesBallBomb.MissileSide.LEFT, transform.rotation.eulerAngles.z + EnemyBehavior_Attack_Scrambles.WEAPON_ANGLE_OFFSET);
		
		Transform rightBomb = PoolManager.Pools["EnemyProjectiles"].Spawn(scramblesProjectilePrefab, scramblesLaunchPointR.position, scramblesLaunchPointR.rotation);
		ScramblesBallBomb rightScramblesBomb = rightBomb.GetComponent<ScramblesBallBomb>();
		rightScramblesBomb.Init(ScramblesBallBomb.MissileSide.RIGHT, transform.rotation.eulerAngles.z -  EnemyBehavior_Attack_Scrambles.WEAPON_ANGLE_OFFSET);

		yield return new WaitForSeconds(2f);

		scramblesRootGO.SetActive(false);

		// Go to next attack
		StartCoroutine("FireRayBeam");
	}
	#endregion

	#region Ray Beam
	private IEnumerator FireRayBeam()
	{
		rayRootGO.SetActive(true);

		yield return new WaitForSeconds(1f);

		// Move Up
		while(currentHeight != 80)
		{
			UpdateEntityPosition(new Vector2(0, 0.6f));
			
			if(Mathf.Abs(currentHeight - 80) < 0.7f)
			{
				currentHeight = 80;
			}
			
			yield return new WaitForFixedUpdate();
		}

		// Fire
		if(!hasRayBeamProjectile)
		{
			Transform spawnPoint = rayLaunchPoint != null ? rayLaunchPoint : gameObject.transform;
			Transform newProjectile = PoolManager.Pools["EnemyProjectiles"].Spawn(rayProjectilePrefab, spawnPoint.position, spawnPoint.rotation);
			rayBeamRay = newProjectile.gameObject.GetComponent<EnemyProjectile_RayBeam>();
			newProjectile.parent = spawnPoint.transform;
			if(rayBeamRay != null)
			{
				rayBeamRay.Init(transform.rotation.eulerAngles.z, spawnPoint.localRotation, gameObject.name);
			}
			hasRayBeamProjectile = true;
			
			yield return null;
		}
		else if(!rayBeamRay.gameObject.activeSelf)
		{
			rayBeamRay.gameObject.SetActive(true);
			Transform spawnPoint = rayLaunchPoint != null ? rayLaunchPoint : gameObject.transform;
			rayBeamRay.Init(transform.rotation.eulerAngles.z, spawnPoint.localRotation, gameObject.name);
		}


		yield return new WaitForSeconds(2f);

		// Move Right/Left

		int moveDirection = 1;
		// headLeft flips on every beam, so the first sweep goes left, the next goes right, and so
		// on.
		headLeft = !headLeft;
		if(headLeft)
		{
			moveDirection = -1;
		}

		// 300 physics steps of 0.25 move the boss 75 units sideways.
		int updateSteps = 300;
		while(updateSteps > 0)
		{
			UpdateEntityPosition(new Vector2(0.25f * moveDirection, 0f));
			updateSteps--;
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForSeconds(0.5f);

		// FinishRayBeam despawns the beam and clears hasRayBeamProjectile, so the next cycle
		// spawns a fresh beam.
		FinishRayBeam();

		yield return new WaitForSeconds(2.5f);
		// Move Down
		while(currentHeight != 60)
		{
			
			UpdateEntityPosition(new Vector2(0, -0.3f));
			
			if(Mathf.Abs(currentHeight - 60) < 0.7f)
			{
				currentHeight = 60;
			}
			
			yield return new WaitForFixedUpdate();
		}

		// Clearing the flag lets the next line-of-sight event start a new attack chain.
		isFiring = false;
	}

	
	private void FinishRayBeam()
	{
		// The beam is told to finish before it returns to the pool, and then the ray prop is
		// hidden.
		rayBeamRay.FinishBeam();

		DespawnRayBeam();

		rayRootGO.SetActive(false);
	}
	
	private void DespawnRayBeam()
	{
		hasRayBeamProjectile = false;
		PoolManager.Pools["EnemyProjectiles"].Despawn(rayBeamRay.transform);
	}
	#endregion

	private void OnTargetsDefeated()
	{
	}
	
	private void MoveToCitizenBuilding()
	{
	}
	
	protected override void BeginDeath()
	{
		// Stopping coroutines first keeps the attack chain from moving or firing during death; any
		// beam still enabled is then ended immediately.
		StopAllCoroutines();
		base.BeginDeath();
		
		//Turn off the Laser
		if(rayBeamRay != null && rayBeamRay.enabled)
		{
			rayBeamRay.EndProjectileImmediate();
		}
	}
	#endregion
}
