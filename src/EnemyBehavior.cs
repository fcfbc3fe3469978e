/*
 * Runs one enemy on a planetary entity: it takes damage from objects tagged "Projectile", plays
 * its death, and reports each stage through static and per-instance events. A pooled enemy is
 * reset by SetProps, which restores health, point value, wave ids and idle animation and turns on
 * per-step movement. The owner then calls Step each frame. Dying runs BeginDeath, then the
 * DeathKnell coroutine, then MarkForDestroy, and DestroyNow runs on the following Step. A finished
 * movement sequence goes straight to MarkForDestroy as an escape. The flags doDestroyOnNextStep,
 * preparingToDie and stopped decide what Step does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyBehavior : PRINORIA_PlanetaryEntity {
	#region DEFINITIONS

	/// <summary>
	/// Passed to AudioManager with hit, death and capture sounds.
	/// </summary>
	public enum EnemyType { LilChip, LilChip2, Scrambles, Spinston, Spinston2, Peaboty, Peaboty2, PunkRockit, Ray, Zippy };
	
	public delegate void EnemyDestroyedHandler(EnemyBehavior inEnemy);
	public delegate void EnemyHitHandler(EnemyBehavior inEnemy);
	public delegate void EnemyAwardScoreHandler(EnemyBehavior inEB);
    public delegate void EnemyDefeatedHandler();

	/// <summary>
	/// Step ignores the bool this returns.
	/// </summary>
	private delegate bool OnStepHandler();

	#endregion


	#region VARIABLES - PUBLIC
	
	/// <summary>
	/// Static events fire for every enemy instance and pass the enemy itself, so one subscriber
	/// such as EnemyManager hears all enemies.
	/// </summary>
	public static event EnemyDestroyedHandler	OnEnemyDestroyed;
    public static event EnemyDefeatedHandler	EnemyDefeated;

	public delegate void OnEnemyCompleteHandler(EnemyBehavior thisEnemy);
	public delegate void OnEnemyFleedHandler();
	public delegate void OnNewEnemyTypeHandler();
		
	/// <summary>
	/// Per-instance counterpart of the static OnEnemyCompleted; MarkForDestroy raises both, this
	/// one first.
	/// </summary>
	public event OnEnemyCompleteHandler			OnEnemyComplete;
    public static event OnEnemyCompleteHandler			OnEnemyCompleted;
    public static event EnemyHitHandler			OnEnemyHit;
    public static event EnemyAwardScoreHandler	OnEnemyAwardScore;
    protected event OnEnemyFleedHandler OnEnemyFleed;
    public event OnNewEnemyTypeHandler OnNewEnemyType;

	public EnemyType	enemyType;
	/// <summary>
	/// Cleared the first time the enemy becomes visible, so OnNewEnemyType fires at most once until
	/// SetProps sets it again from its argument.
	/// </summary>
	protected bool		isNewEnemyType = true;

    /// <summary>
    /// Stays -1 until SetProps assigns the wave ids.
    /// </summary>
    [HideInInspector]
    public int waveListId = -1;

    [HideInInspector]
    public int minorWaveId = -1;

    public float speed = 1.0f;
    public float health = 1.0f;
    public int pointValue = 100;
	public int skAwarded = 1;
	public float yPos = 1.0f;
	public string minorWaveName = string.Empty;

	public List<WelralinFX> fxList = new List<WelralinFX>();

	[HideInInspector]
	public static Vector3 direction = Vector3.up;
	public static Vector3 perpendicular = new Vector3(0, 0, -1);

	protected EnemyFSM enemyFSM;

	/// <summary>
	/// These three flags gate Step; IsDying is true while any of them is set.
	/// </summary>
	protected bool doDestroyOnNextStep;
	protected bool preparingToDie;
	protected bool stopped;

	/// <summary>
	/// Set by SetProps only when pointValue &gt; 0, overwritten by MarkForDestroy and cleared by
	/// DestroyNow; AwardPoints raises the score event only while it is true.
	/// </summary>
	protected bool _awardPoints;
	protected bool _didEscape;
    protected float _creationTime;
    /// <summary>
    /// Captured from the inspector health in Awake, so SetProps can refill a reused enemy, for
    /// example back to 3 after it was killed at -0.5.
    /// </summary>
    protected float startHealth;

	/// <summary>
	/// Reset to pointValue by SetProps; ApplyPointMultiplier truncates, so 100 × 1.5 gives 150 and
	/// 100 × 0.333 gives 33.
	/// </summary>
	public int		currentPointValue;

    protected float initialXPos;

	protected AnimationState idleState;

	/// <summary>
	/// The child mesh for the auto rotation.
	/// </summary>
	public Transform childMesh;

	/// <summary>
	/// The collision radius.
	/// </summary>
	public float collisionRadius = 0.0f;

	private AnimationState _deathState;

    public EnemySMesh_Liason eRenderLiason;
    private OnStepHandler stepHandler;

    /// <summary>
    /// Keyed by projectile id so one projectile damages this enemy only once until its entry ages
    /// out in MaintainProjectileLog; DestroyNow nulls it and SetProps recreates it.
    /// </summary>
    protected Dictionary<int, EnemyProjectileEntry> projectilesCollidedWith = new Dictionary<int, EnemyProjectileEntry>();

    protected bool hasSpawnedBefore;
    public bool wasChanged;

    public bool IsDying {
        get{ return (doDestroyOnNextStep || preparingToDie || stopped); }
    }

    public bool DestroyOnNextStep {
        get { return doDestroyOnNextStep; }
    }

    public bool PreparingToDie {
        get { return preparingToDie; }
    }

    public bool Stopped {
        get { return stopped; }
    }

    public bool DidEscape {
        get { return _didEscape; }
    }

    public float CreationTime {
        get { return _creationTime; }
    }

    public float StartHealth {
        get { return startHealth; }
    }
    
    protected bool _visible;
    public bool Visible {
        // Reading Visible clears wasChanged, so a poller sees each visibility change from the
        // liaison callbacks once.
        get { wasChanged = false; return _visible; }
    }
    #endregion

    /// <summary>
    /// Assumes childMesh is assigned, since childMesh.animation is read without a null check. Death
    /// goes on layer 21, above the idle layer 1 set in SetProps, so the death clip overrides idle.
    /// </summary>
    protected virtual void Awake() {

        if (childMesh.animation) {
            _deathState = childMesh.animation["death"];
            if (_deathState) {
                _deathState.layer = 21;
            } else {
                Debug.LogWarning(string.Format("Unable to find \"death\" animation on {0}", gameObject.name));
            }
        }

		SetTag(); 

        eRenderLiason = GetComponentInChildren<EnemySMesh_Liason>();

        if (eRenderLiason) {
            eRenderLiason.OnEnemyBecameVisible += OnEnemyBecameVisible;
            eRenderLiason.OnEnemyBecameInvisible += OnEnemyBecameInvisible;
        }

        // Taken before any SetProps call, so it is the inspector value that every reuse restores.
        startHealth = health;
    }

	protected virtual void SetTag() {
		tag = "Enemy";
	}

    void OnEnemyBecameInvisible() {
        _visible = false;
        wasChanged = true;
    }

    void OnEnemyBecameVisible() {
        _visible = true;
        wasChanged = true;
        
        // The flag is cleared before the event is raised, so the event fires at most once until
        // SetProps sets the flag again.
        if (isNewEnemyType && OnNewEnemyType != null) {
            isNewEnemyType = false;
            OnNewEnemyType();
        }
    }
	
	
	public void Init(Transform targetTransform, AnimationStepSequence inSequence, Vector2 startingPosition) {
		targetTransform = transform;
		_creationTime = Time.time;
		Init(inSequence, startingPosition);
	}
	
	
	/// <summary>
	/// Returns a despawned enemy to a neutral state: identity rotation, collider on, escape flag
	/// off. StopCoroutine by name only affects coroutines started by name, as BeginDeath does.
	/// </summary>
	public void OnDisable() {
		transform.rotation = Quaternion.identity;
		
		// re-activate collider on despawn
		if (collider != null) {
			collider.enabled = true;
		}

		_didEscape = false;
		StopCoroutine("DeathKnell");
	}
	
	/// <summary>
	/// Returns false once the enemy is dying. On the first Step after MarkForDestroy it calls
	/// DestroyNow, which clears the flag, so that call happens once. A stopped enemy returns true
	/// but neither moves nor ages its projectile log.
	/// </summary>
	public override bool Step() {
		if (doDestroyOnNextStep || preparingToDie) {
			if (doDestroyOnNextStep) {
				DestroyNow();
			}

			return false;
		}

        if (stopped) {
            return true;
        }

        if (stepHandler != null) {
            stepHandler();
        }
        
        MaintainProjectileLog();

		return true;
	}

	/// <summary>
	/// Turning this off freezes movement along the sequence while Step still runs its other checks.
	/// </summary>
	protected void SetStepHandler(bool stepOn) {
		if (stepOn) {
			stepHandler = StepHandler;
		} else {
			stepHandler = null;
		}
	}

	private bool StepHandler() {
		base.Step();
		return true;
	}
	
	public void Stop() {
		stopped = true;

		SetStepHandler(false);
		
		if (childMesh != null && childMesh.animation != null) {
			childMesh.animation.Stop();
		}
	}
	
	/// <summary>
	/// A zero time skips the freeze and goes straight to death. Otherwise the enemy freezes and
	/// UnStop runs after inTimeToStop seconds, unless DestroyNow's CancelInvoke removes it first.
	/// </summary>
	public void StopForTimeThenDestroy(float inTimeToStop) {
        if (inTimeToStop == 0.0f) {
            UnStop();
        }
        else {

		    Stop();
		    Invoke("UnStop", inTimeToStop);
        }
	}
	
	public void ApplyPointMultiplier(float inMultiplier) {
		currentPointValue = (int)(currentPointValue * inMultiplier);
	}

	public void UnStop() {
		// Cleared before BeginDeath because BeginDeath returns early while stopped.
		stopped = false;
		BeginDeath();
	}
	
	// inherited method fires on new position calulation in animate step
	protected override void UpdatePositionRotation() {
		// Move Relative to the heading
		targetTransform.localPosition = heading * Vector3.up * currentHeight; // Calculate the new local position
		
		// Keep the HP Bar billboarded
		Quaternion lookRotation = targetTransform.rotation;
        lookRotation.SetLookRotation(Vector3.forward, new Vector3(targetTransform.localPosition.x, targetTransform.localPosition.y, 0.0f));
        targetTransform.rotation = heading * Quaternion.LookRotation(Vector3.forward, Vector3.zero); //Rotate the object to face the direction we are going
	}

	public virtual void LastStep() {
		heading = Quaternion.identity;
		sequence = null;
		yPos = 0.0f;
	}
	
	/// <summary>
	/// Applies a zero translation and then rewrites the transform from heading and height.
	/// </summary>
	public virtual void ForceUpdate(){
		Translate(Vector2.zero);
		UpdatePositionRotation();
	}
	
	
	protected virtual void OnTriggerEnter(Collider other) {
		// Ignores contacts once health is spent, so hits during the death animation cannot call
		// BeginDeath again.
		if (health <= 0) return;
		
		if (other.tag == "Projectile") {

			// Both sounds play before the duplicate check, so a projectile already in the log
			// still makes sound.
			AudioManager.PlayAudio(
				AudioManager.AudioState.WeaponImpact, 
				string.Empty
			);

			AudioManager.PlayAudio(
				AudioManager.AudioState.Enemy_Hit, 
				enemyType, 
				name
			);

			WelralinProjectile proj = other.gameObject.GetComponent<WelralinProjectile>();
			
			// A new projectile id subtracts its damage. For example, health 1 with three hits of
			// 0.4 each gives 0.6 (hit event), then 0.2 (hit event), then -0.2 (BeginDeath).
			if (!projectilesCollidedWith.ContainsKey(proj.id)) {
				EnemyProjectileEntry epe = new EnemyProjectileEntry( Time.time, proj );
				projectilesCollidedWith.Add(proj.id, epe);
				
				health -= proj.Damage(this);
				proj.DestroyProjectileImmediateEnemy(this);

				if (health <= 0){
					BeginDeath();
				}
				else {
					if(OnEnemyHit != null) OnEnemyHit(this);
				}
			
			
			}

		}
	}
	
	/// <summary>
	/// Maintains the projectile log. This performs a periodic clean up routine that removes old entries.
	/// This allows further damage from projectiles that didn't detonate upon contact resulting in another pass
	/// through the trigger collision
	/// </summary>
	protected virtual void MaintainProjectileLog() {
		// clean up the dictionary
		if ( projectilesCollidedWith == null || projectilesCollidedWith.Count == 0 ) return;
		
		// Keys are collected first and removed after the loop, because a Dictionary cannot be
		// changed while it is being enumerated; the list is only allocated when something has
		// expired.
		List<int> oldKeys = null;
		float curTime = Time.time;
		
		foreach (KeyValuePair<int, EnemyProjectileEntry> kvp in projectilesCollidedWith) {
			if (kvp.Value == null || kvp.Value.IsOld(curTime)) {
				if ( oldKeys == null ) {
					oldKeys = new List<int>();
				}
				oldKeys.Add(kvp.Key);
			}
		}
		
		if (oldKeys == null) return;
		for (int i = 0; i < oldKeys.Count; ++i) {
			projectilesCollidedWith.Remove(oldKeys[i]);
		}
	}
	
	protected virtual void LogProjectile(WelralinProjectile projectile) {
	}
	
	/// <summary>
	/// Death sound and movement stop happen even while stopped. preparingToDie is set only after
	/// the stopped check, so UnStop can run this again later. Points are awarded at once, before
	/// the destruction that follows.
	/// </summary>
	protected virtual void BeginDeath() {
        AudioManager.PlayAudio(AudioManager.AudioState.Enemy_Death, enemyType, name);
        AudioManager.StopAudio(name);
        SetStepHandler(false);

		if (stopped) return;
		
		preparingToDie = true;
		PlayAnimation("death");

		// The coroutine starts only while the object is active, since Unity cannot start
		// coroutines on inactive objects.
		if (active) {
			StartCoroutine("DeathKnell");
		}

        AwardPoints();
	}

	IEnumerator DeathKnell() {

		// The position is saved before the 0.3 s shake starts and written back after the sequence
		// shuts down. The 0.35 s wait outlasts the shake before MarkForDestroy(true).
		Vector3 position = transform.position;

		iTween.ShakePosition(
            gameObject, 
			iTween.Hash(
				"x", .4f,
				"y", .4f, 
				"z", .4f,
				"time", 0.3f, 
				"islocal", false
			)
        );

		if (sequence != null) sequence.ShutDownSequence();
		transform.position = position;

		yield return new WaitForSeconds(0.35f);

		MarkForDestroy(true);
	}
	
	/// <summary>
	/// Needs enemyFSM to be assigned by a subclass before any transition is sent.
	/// </summary>
	public virtual void DoTransition(EnemyFSM.StateTransition inTransition) {
		enemyFSM.DoTransition(inTransition);
	}
	
	/// <summary>
	/// Reinitialises a pooled enemy for a new spawn. It refills health, resets speed and world
	/// position, and stores the wave ids. Init is called with the sequence when there is one, and
	/// with the start position only when there is none. Finally it turns movement on and starts a
	/// fresh projectile log.
	/// </summary>
	public virtual void SetProps(int inEnemyId, AnimationStepSequence inSequence, float angleHeading, float inHeight, int inMinorWaveListId, int inMinorWaveId, string inMinorWaveName, bool inIsNewEnemyType) {
		entityId = inEnemyId;
		health = startHealth;
		
		// do not reset these, the MinorWave sets them initially
		
		speed = 1.0f;
        transform.position = Vector3.zero;
        
        initialXPos = angleHeading;
		waveListId = inMinorWaveListId;
		minorWaveId = inMinorWaveId;
		minorWaveName = inMinorWaveName;

		// When pointValue is 0 or less, currentPointValue and _awardPoints keep their earlier
		// values.
		if (pointValue > 0) {
			currentPointValue = pointValue;
			_awardPoints = true;
		}

        _creationTime = Time.time;

        childMesh.transform.rotation = Quaternion.identity;

        if (childMesh.animation) {

            idleState = childMesh.animation["idle"];

            if ( idleState != null ) {
                idleState.layer = 1;
                idleState.blendMode = AnimationBlendMode.Blend;
            }
        }

		if (inSequence != null) {
        	Init(inSequence, new Vector2(angleHeading, inHeight));
		}
		else {
			Init(new Vector2(angleHeading, inHeight));
		}

        doDestroyOnNextStep = false;

		SetStepHandler(true);

        projectilesCollidedWith = new Dictionary<int, EnemyProjectileEntry>();
        isNewEnemyType = inIsNewEnemyType;
    }

    /// <summary>
    /// Both of these methods clear the flag, so OnNewEnemyType will not fire for this enemy.
    /// </summary>
    public void RegisterFoundEvent() {
        isNewEnemyType = false;
    }

    public void DeregisterFoundEvent() { 
        isNewEnemyType = false;
    }

	/// <summary>
	/// Uses the child mesh's animation when there is one and does nothing if the clip is missing
	/// there. Only without a child animation does it fall back to this object's animation and log a
	/// warning.
	/// </summary>
	public virtual void PlayAnimation(string inAnimationName) {
        if (childMesh != null && childMesh.animation != null) {
            if (childMesh.animation[inAnimationName]) {
                childMesh.animation.Play(inAnimationName);
            } 
        } else if (animation != null && animation[inAnimationName]) {
			animation.Play(inAnimationName);
            Debug.LogWarning("No childMesh specified");
        }
	}

    protected override void OnSequenceEnded() {
        base.OnSequenceEnded();
        // The end of the sequence counts as an escape: no points, and EnemyManager spawns no
        // explosion for it.
        MarkForDestroy(false, true);
    }

	/// <summary>
	/// Clearing preparingToDie while setting doDestroyOnNextStep makes the next Step call
	/// DestroyNow. The events are raised in order: per-instance complete, static completed, then
	/// EnemyDefeated.
	/// </summary>
	public virtual void MarkForDestroy(bool inAwardPoints, bool didEscape = false) {
        
        doDestroyOnNextStep = true;
		preparingToDie = false;
		
        SetStepHandler(false);

        _awardPoints = inAwardPoints;
		_didEscape = didEscape;

		if(OnEnemyComplete != null) OnEnemyComplete(this);
        if (OnEnemyCompleted != null) OnEnemyCompleted(this);
        if (EnemyDefeated != null) EnemyDefeated();
        AudioManager.StopAudio(name);
	}
	
	/// <summary>
	/// Health 0 blocks later trigger damage, and CancelInvoke removes a pending UnStop.
	/// OnEnemyDestroyed is raised while _didEscape still holds its value, which EnemyManager reads,
	/// and the flag is cleared afterwards.
	/// </summary>
	public virtual void DestroyNow() {
		
		_awardPoints = false;

		health = 0;
		heading = Quaternion.identity;
		doDestroyOnNextStep = false;

        SetStepHandler(false);

		CancelInvoke();

        projectilesCollidedWith = null;

		if(OnEnemyDestroyed != null) {
			OnEnemyDestroyed(this);
		}

		_didEscape = false;
	}
	
	public void AwardPoints() {
		if (_awardPoints && OnEnemyAwardScore != null) {
			OnEnemyAwardScore(this);
		}
	}
	
	/// <summary>
	/// Wraps the difference once into -180..180. For example, 350 to 10 gives -340, then +20; 10 to
	/// 350 gives 340, then -20. Differences beyond ±540 stay outside that range.
	/// </summary>
	public float AngleDifference(float inHeading, float targetHeading){
		float difference = targetHeading - inHeading;
		difference = (difference > 180) ? difference - 360 : (difference < -180) ? difference + 360 : difference;
		return difference;
	}
    
    public void SetFleeCallback(OnEnemyFleedHandler inFleedHandler)
    {
        // Replaces any earlier callback rather than adding to it.
        OnEnemyFleed = inFleedHandler;
    }
}
