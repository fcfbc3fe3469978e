/*
 * Base weapon component that turns touch events into pooled projectile shots and refills ammo over
 * time. On Awake it registers the projectile prefab in the shared "WeaponProjectiles" pool.
 * ActivateWeapon subscribes the chosen input handlers, and DeactivateWeapon removes them. Every
 * shot path goes through DecrementAmmo, which checks the reload gap (unless useTime is false) and
 * the remaining ammo, stamps lastFire, raises OnWeaponFired and spends a round; SpawnNewProjectile
 * then takes an instance from the pool. Update adds rounds back once reloadTime has passed since
 * the last shot, and hooks such as AimWeapon and PlayFireSound are left empty for subclasses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Weapon : MonoBehaviour 
{
	//The section below should be applicable to all weapon types
	#region GLOBAL VARIABLES
	public int tier = 1;
	[HideInInspector] public string weaponName = "WEAPON_NAME";
	
	protected bool isActive = false;
	/// <summary>
	/// Capacity. ChangeAmmo clamps currentAmmo to 0..totalAmmo, and CreateProjectilePool preloads
	/// totalAmmo + 2 projectiles.
	/// </summary>
	public int totalAmmo = 3;
	public int currentAmmo = 3;
	public Transform launchPoint;
	public SkinnedMeshRenderer weaponMesh;
	public Material activeMaterial,inactiveMaterial;
	public Transform weaponPivot;
	
	public Animation animationRoot;
	public string firingAnimationName;
	private AnimationState fireAnimation;
	
	/// <summary>
	/// Minimum gap in seconds between shots, and also the delay before Update starts refilling.
	/// With 0.1, a shot at 2.0s allows the next one only after 2.1s.
	/// </summary>
	public float reloadTime = 0.1f;
	/// <summary>
	/// Time.time of the last spent round. It starts at 0, so the first shot needs Time.time above
	/// reloadTime.
	/// </summary>
	protected float lastFire;
	public WelralinProjectile projectileType;
	protected WelralinParticleManager pManRef;

	// Which events will this weapon listen to
	public bool onTap = false;
	public bool onFingerDown = false;
	public bool onFingerDrag = false;
	public bool onFingerStationary = false;
	protected Transform worldTrans;
	/// <summary>
	/// Set only when the pool was created. SpawnNewProjectile spawns nothing and returns null while
	/// it is false.
	/// </summary>
	protected bool projectilePoolCreated = false;
	/// <summary>
	/// Guards RegisterEvents and DeRegisterEvents, so handlers are added at most once and removed
	/// only when they were added.
	/// </summary>
	protected bool hasEvents = false;
	protected bool isFiring;//whether or not we're currently sending off a projectile
	public bool isMaxTier = false;
	
	/// <summary>
	/// Counts spawned projectiles since Start, so OnFirstShotFired is raised once, on the first
	/// spawn.
	/// </summary>
	protected int numShotsFired = 0;
	#endregion
	

	#region EVENT DRIVEN METHODS
	//-----------------
	//	AWAKE
	//-----------------			
	// Use this for initialization
	protected virtual void Awake () 
	{
		hasEvents = false;
		CreateProjectilePool();
	}
	
	public delegate void OnWeaponDefaultEvent();
	
	public static event OnWeaponDefaultEvent OnWeaponTouchCapableActivated;
	public delegate void OnWeaponFiredHandler(string weaponName);
	/// <summary>
	/// Static events, so handlers outlive any single weapon and listeners must remove themselves.
	/// OnWeaponFired receives the GameObject name, while OnFirstShotFired receives weaponName.
	/// </summary>
	public static event OnWeaponFiredHandler OnWeaponFired;
	public delegate void OnWeaponFirstFiredHandler (string weapon);

    public static event OnWeaponFirstFiredHandler OnFirstShotFired;

	protected virtual void CreateProjectilePool () 
	{
		if (projectileType)
		{
			PrefabPool projectilePool = new PrefabPool(projectileType.transform);
			// Preloads two more than the clip: with totalAmmo 3, five instances are created.
			// limitInstances false lets the pool grow past that.
			projectilePool.preloadAmount = GetPooledAmmoQuantity();
			projectilePool.limitInstances = false;
			// If the pool call throws, the exception is swallowed and projectilePoolCreated stays
			// false, so later shots spawn nothing.
			try {
				PoolManager.Pools["WeaponProjectiles"].CreatePrefabPool(projectilePool);
				projectilePoolCreated = true;
			} catch {
				
			}
			
			currentAmmo = totalAmmo;
		}
		else
		{
			Debug.LogWarning("No projectileType specified");
		}
	}
	
	protected virtual int GetPooledAmmoQuantity ()
	{
		return totalAmmo + 2;
	}
	
	// Use this for initialization
	protected virtual void Start () 
	{
		pManRef = WelralinParticleManager.Instance;
		if (animationRoot)
		{
			// Falls back to a clip named "fire" when none is set, and plays that state at seven
			// times normal speed.
			if (firingAnimationName == string.Empty)
			{
				firingAnimationName = "fire";
			}
			fireAnimation = animationRoot[firingAnimationName];
			if (fireAnimation != null)
			{
				fireAnimation.speed = 7f;
			}
		}
		numShotsFired = 0;
	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{
		// Adds one round per frame once reloadTime has passed since the last shot. With totalAmmo
		// 3, an empty weapon is full three frames after the gap elapses.
		if (currentAmmo < totalAmmo && (Time.time - lastFire) > reloadTime)
		{
			ChangeAmmo();
		}
		
		UpdateWeaponRotation();
	}
	
	protected virtual void UpdateWeaponRotation () 
	{
		// While Hero reports rocking, the pivot is held at Hero.TrueZero every frame.
		if (Hero.IsRocking())
		{
			weaponPivot.rotation = Hero.TrueZero;
		}
	}
	
	protected virtual void LateUpdate () 
	{
		// Runs after all Updates, so isFiring is true only within the frame in which a shot was
		// spent.
		isFiring = false;
	}
	
	#endregion
	
	
	#region EVENT REGISTRATION
	
	//-----------------
	//	ACTIVATE WEAPON
	//-----------------	
	public virtual void ActivateWeapon()
	{
		// Repeated calls do nothing until DeactivateWeapon clears isActive.
		if ( isActive ) return;
		RegisterEvents();
		this.gameObject.SetActive(true);
		isActive = true;
	}
	
	public virtual void ActivateWeapon ( Transform inHeroTransform )
	{
		ActivateWeapon();
	}
	
	//-----------------
	//	DEACTIVATE WEAPON
	//-----------------
	public virtual void DeactivateWeapon()
	{
		isActive = false;
		DeRegisterEvents();
		// SetActive(false) triggers OnDisable, which calls this method again. The nested call
		// finds hasEvents false, so it only repeats the deactivation.
		this.gameObject.SetActive(false);
	}
	
	//-----------------
	//	REGISTER EVENTS
	//-----------------
	public virtual void RegisterEvents ()
	{
		// The on* flags must not change between registering and deregistering, or the matching
		// handler stays attached to the static UI events.
		if ( hasEvents ) return;
		
		//Do not yet know how to assign delegates in the inspector
		//so doing this until that's figured out.
		if( onTap ) PRINORIA_GameplayUIManager.OnTapDefault_Weapon += new PRINORIA_GameplayUIManager.OnTapDefault_WeaponDelegateHandler(DischargeWeapon);
		
		if( onFingerDown ) RegisterFingerDownWeaponEvents();
		
		if ( onFingerDrag )
		{
			PRINORIA_GameplayUIManager.OnDragMove_Weapon += new PRINORIA_GameplayUIManager.OnDragMove_WeaponDelegateHandler(DischargeWeapon);
			// Dragging off the weapon area ends any hold-to-fire loop through
			// HandleFocusOut_Weapon.
			PRINORIA_GameplayUIManager.OnFingerDragOut_Weapon += new PRINORIA_GameplayUIManager.OnFingerUpDefault_WeaponDelegateHandler(HandleFocusOut_Weapon);
		}
		
		if( onFingerStationary ) PRINORIA_GameplayUIManager.OnFingerStationary_Weapon += new PRINORIA_GameplayUIManager.OnFingerStationary_WeaponDelegateHandler(DischargeWeapon);
		
		WelralinProjectile.OnProjectileDestroyed += new WelralinProjectile.OnProjectileEventHandler(HandleOnProjectileDestroyed);
		hasEvents = true;
	}
	
	public virtual void DeRegisterEvents ()
	{
		if ( !hasEvents ) return;
		
		// Removing a newly built delegate works because delegates compare equal by target and
		// method.
		if( onTap ) PRINORIA_GameplayUIManager.OnTapDefault_Weapon -= new PRINORIA_GameplayUIManager.OnTapDefault_WeaponDelegateHandler(DischargeWeapon);
		
		if( onFingerDown ) DeRegisterFingerDownWeaponEvents();
		
		if ( onFingerDrag )
		{
			PRINORIA_GameplayUIManager.OnDragMove_Weapon -= new PRINORIA_GameplayUIManager.OnDragMove_WeaponDelegateHandler(DischargeWeapon);
			PRINORIA_GameplayUIManager.OnFingerDragOut_Weapon -= new PRINORIA_GameplayUIManager.OnFingerUpDefault_WeaponDelegateHandler(HandleFocusOut_Weapon);
		}
		
		if( onFingerStationary ) PRINORIA_GameplayUIManager.OnFingerStationary_Weapon -= new PRINORIA_GameplayUIManager.OnFingerStationary_WeaponDelegateHandler(DischargeWeapon);
		
		WelralinProjectile.OnProjectileDestroyed -= new WelralinProjectile.OnProjectileEventHandler(HandleOnProjectileDestroyed);
		hasEvents = false;
	}
	
	public virtual void RegisterFingerDownWeaponEvents ()
	{
		// Finger down starts the continuous-fire coroutine, and finger up stops it.
		PRINORIA_GameplayUIManager.OnFingerDownDefault_Weapon += new PRINORIA_GameplayUIManager.OnFingerDownDefault_WeaponDelegateHandler(BeginDischargeWeaponContinuous);
		PRINORIA_GameplayUIManager.OnFingerUpDefault_Weapon += new PRINORIA_GameplayUIManager.OnFingerUpDefault_WeaponDelegateHandler(EndDischargeWeaponContinuous);
	}
	
	public virtual void DeRegisterFingerDownWeaponEvents ()
	{
		PRINORIA_GameplayUIManager.OnFingerDownDefault_Weapon -= new PRINORIA_GameplayUIManager.OnFingerDownDefault_WeaponDelegateHandler(BeginDischargeWeaponContinuous);
		PRINORIA_GameplayUIManager.OnFingerUpDefault_Weapon -= new PRINORIA_GameplayUIManager.OnFingerUpDefault_WeaponDelegateHandler(EndDischargeWeaponContinuous);
	}
	
	#endregion
	
	
	#region MONOBEHAVIOUR METHODS
	
	//----------------
	//	ON ENABLE
	//----------------
	public virtual void OnEnable()
	{
		if ( World.Instance != null ) worldTrans = World.Instance.transform;
	}
	
	//----------------
	//	ON DISABLE
	//----------------
	public virtual void OnDisable()
	{
		DeactivateWeapon();
		// Ends any hold-to-fire loop along with the event unsubscription.
		StopCoroutine("ContinuousFire");
	}
	
	//----------------
	//	ON DESTROY
	//----------------
	public virtual void OnDestroy()
	{
		DeactivateWeapon();
	}
	
	#endregion
	

	#region FIRING LOGIC
	
	public virtual void SetLaunchTransform ( Transform inTransform )
	{
		launchPoint = inTransform;
	}
	
	public virtual void OnWeaponStartFire ( Vector3 inWorldPos )
	{
		DischargeWeapon ( inWorldPos );
	}
	
	public virtual void DischargeWeapon()
	{
		// This overload aims at Hero.TrueNorth and spawns from the launch point with no target
		// position and no fire animation.
		AimWeapon(Hero.TrueNorth);
		if(DecrementAmmo(true))
		{
			isFiring = true;
			SpawnNewProjectile();
		}
		
	}
	
	public virtual void DischargeWeapon ( Vector3 tapPosition )
	{
		if( DecrementAmmo(true) )
		{	
			Debug.Log("DischargeWeapon");
			AimWeapon(tapPosition);
			SpawnNewProjectile(tapPosition);
			isFiring = true;
			PlayFire();
		}
		
	}
	
	protected virtual void HandleFocusOut_Weapon ()
	{
		EndDischargeWeaponContinuous();
	}
	
	protected virtual void PlayFire ()
	{
		// The clip is looked up by name each time, so a missing clip skips the animation but the
		// sound hook still runs.
		if (animationRoot && animationRoot[firingAnimationName] != null)
		{
			animationRoot.Play(firingAnimationName);
		}
		PlayFireSound();
	}
	
	protected virtual void PlayFireSound ()
	{
		
	}
	
	public virtual void BeginDischargeWeaponContinuous ()
	{
		// Stopping first keeps only one loop running when finger down arrives twice. The string
		// overloads are used because StopCoroutine by name stops only coroutines started by name.
		StopCoroutine("ContinuousFire");
		StartCoroutine("ContinuousFire");
	}
	
	public virtual void EndDischargeWeaponContinuous ()
	{
		StopCoroutine("ContinuousFire");
	}
	
	protected virtual IEnumerator ContinuousFire ()
	{
		while(true)
		{
			// Tries a shot at each frame end, with reloadTime and ammo gating the real rate. With
			// reloadTime 0.1 it fires at most about ten times a second until the clip runs dry.
			if(DecrementAmmo(true))
			{
				SpawnNewProjectile();
				PlayFire();
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	public virtual void AimWeapon ( Vector3 inWorldPos )
	{
		
	}
	
	
	public virtual bool DischargeWeapon ( RaycastHit inHit )
	{
		if ( DecrementAmmo(true) )
		{
			SpawnNewProjectile(inHit.point);
			return true;
		}
		
		return false;
	}
	
	public virtual bool DischargeWeapon ( List<EnemyBehavior> markedTargets )
	{
		if ( DecrementAmmo(true) )
		{
			return true;
		}
		return false;
	}

    public virtual bool DischargeWeapon(TargetPro.TargetList targetList)
    {
        // Tries one shot per marked target and reports true whatever the ammo.
        foreach (TargetPro.Target markedTarget in targetList)
        {
            if (DecrementAmmo(false))
            {
                SpawnNewProjectile(markedTarget.transform.position);
            }
        }
        return true;
    }

	public virtual void StopFiring ()
	{
	
	}
	
	//returns true / false on whether or not we were able to decrement our weapon's ammo
	protected virtual bool DecrementAmmo (bool useTime = true)
	{
		// Order matters: lastFire is stamped before the round is spent, which also holds back
		// Update's refill by reloadTime.
		if(CanDecrementAmmo(useTime))
		{
            SetLastFireTime();
			DispatchEvents();
			ChangeAmmo(-1);
			
			return true;
		}
		return false;
	}
	
	protected virtual void SetLastFireTime ()
	{
		lastFire = Time.time;
	}
	
	protected virtual bool CanDecrementAmmo ( bool useTime = true )
	{
		return (!useTime || HasHitReloadTime()) && HasAmmo();
	}
	
	protected virtual bool HasAmmo ()
	{
		return currentAmmo > 0;
	}
	
	protected virtual bool HasHitReloadTime ()
	{
		return (Time.time - lastFire) > reloadTime;
	}

	public virtual WelralinProjectile SpawnNewProjectile ()
	{
		WelralinProjectile newProjectile = null;
		// Needs Start to have run for pManRef and OnEnable for worldTrans. Without a world, the
		// projectile is not reparented.
		if(projectilePoolCreated)
		{
			GameObject go = SpawnFromPool();
			
			SetTransform(go.transform);
			
			newProjectile = go.GetComponent<WelralinProjectile>();
			
			if ( newProjectile != null )
			{
				newProjectile.id = WelralinProjectile.GetUniqueIdForProjectile();
				InitializeNewProjectile ( newProjectile );
			}
			else
			{
				Debug.LogError("Unable to find WelralinProjectile component.");
			}
			
			// Counted even when the spawned object lacks a WelralinProjectile, so OnFirstShotFired
			// follows the first spawn.
			numShotsFired++;
			
			if (numShotsFired == 1 && OnFirstShotFired != null)
			{
				OnFirstShotFired(weaponName);
			}
			
		}
		
		return newProjectile;
	}

	protected virtual void SetTransform ( Transform newProjectileTransform )
	{
		if ( worldTrans != null ) newProjectileTransform.parent = worldTrans;
	}

	protected virtual void InitializeNewProjectile( WelralinProjectile newProjectile )
	{
		newProjectile.Init();
	}

    public virtual WelralinProjectile SpawnNewProjectile(Vector3 targetPosition)
    {
        WelralinProjectile newProjectile = SpawnNewProjectile();
        // Targeted projectiles get a second Init with the target point and particle manager after
        // the base Init. A null from the base call fails the type test and is returned as is.
        if (newProjectile is TargetedProjectile)
        {
            (newProjectile as TargetedProjectile).Init(targetPosition, pManRef);
        }
        return newProjectile;
    }
	
	public WelralinProjectile GetProjectileType ()
	{
		return projectileType;
	}
	
	#endregion

	#region AMMUNITION

	public virtual void ChangeAmmo()
	{
		ChangeAmmo(1);
	}
	
	public virtual void ChangeAmmo ( int amountToReload )
	{
		//never go below zero and never go above total
		currentAmmo = Mathf.Clamp(currentAmmo + amountToReload, 0, totalAmmo);
	}

	#endregion
	
	protected virtual void HandleOnProjectileDestroyed ( WelralinProjectile thisProjectile ) 
	{
		
	}
	
	protected void DispatchEvents()
	{
		if(OnWeaponFired != null)
		{
			OnWeaponFired(this.name);
		}
		
	}
	
	protected virtual GameObject SpawnFromPool()
	{
		// Spawns at the launch point with Hero.TrueZero rotation, so launchPoint must be assigned.
		return PoolManager.Pools["WeaponProjectiles"].Spawn ( projectileType.transform, launchPoint.position, Hero.TrueZero).gameObject;
	}
}
