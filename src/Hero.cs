/*
 * Drives the player truck, which moves by rotating around the world origin. SetSpeed starts the
 * MoveOverTime coroutine, which eases _speed toward a signed target. Each FixedUpdate steps
 * HeroPhysics, ends timed hit, stun and slow effects, and turns the truck by an angle taken from
 * WeightedSpeed and the truck's distance from the origin. It also sets the animation rates and
 * speed-level particles. Setup must run before FixedUpdate or SetAnimRates, because it fills the
 * animation states, equips weapons from PlayerLoadout and applies the skin. The static heroRef
 * exposes the live instance, and static events report hits, defeat and setup to other systems.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Hero:MonoBehaviour{

public float fireSpeedMod = 1.0f;
public float animationSpeedMultiplier = 1.0f;
/// <summary>
/// -1 means no slow is active; any other value is the Time.time when the slow began. FixedUpdate
/// resets it to -1 once SLOW_TIME passes, and SetSlow ignores new slows while it is set.
/// </summary>
private float _timeOfSlow = -1;

/// <summary>
/// Set in Awake and OnEnable, cleared in OnDisable and OnDestroy. IsRocking checks it for null, but
/// GetHeroTransform, TrueNorth and TrueZero read it directly, so they need an enabled hero.
/// </summary>
[SerializeField]
public static Hero heroRef = null;
public HeroSkin heroSkin;
public SkinnedMeshRenderer heroRenderer;
private Transform _heroTransform;
public Weapon currentWeapon;

/// <summary>
/// Index into PlayerLoadout's active weapon list. NextWeapon and PreviousWeapon wrap it around the
/// ends of that list.
/// </summary>
public int currentWeaponIndex;
private HeroPhysics heroPhysics;
public Transform truckRef;
public Transform weaponMount;
private Transform turretTipRef;
public Transform turretBaseRef;

public Transform turretBaseTransform;
public Vector3 turretBaseInitialPosition;
public Transform animationRoot;
public Transform rootJoint;
private AnimationState suspensionAnimationState;
private AnimationState rockingAnimationState;
private AnimationState frontRockAnimationState;
private AnimationState backRockAnimationState;
private AnimationState hitAnimationState;
private AnimationState tireRotate;
/// <summary>
/// Time.time when the stun began. canMove stays false until STUN_TIME (3 seconds) has passed since
/// then.
/// </summary>
private float _timeOfStun;

public ParticleSystem shock;
public ParticleSystem slow;
public ParticleSystem psDamage;
public ParticleSystem psDefeat;
public ParticleSystem psFanfare;


private bool _isMoving = false;
private bool _isStunned = false;
private bool _isCruising = false;
private bool _isFiring = false;
private bool _isFalling = false;
private bool _isGrounded = false;

public bool canMove = true;
public bool Cruising{
	get { return _isCruising; }
	set { _isCruising = value; }
}

public bool Falling{
	get{ return _isFalling; }
}

public bool IsJumping(){
	if(heroPhysics != null){
		return heroPhysics.Jumping;
	}
	return false;
}

/// <summary>
/// True while any of the three layer-2 rocking clips is playing. The states are assigned in Setup,
/// so this needs Setup to have run.
/// </summary>
public static bool IsRocking(){
	if(heroRef == null){ return false; }
	return heroRef.animationRoot.animation.IsPlaying(heroRef.rockingAnimationState.name) ||
			heroRef.animationRoot.animation.IsPlaying(heroRef.backRockAnimationState.name) ||
			heroRef.animationRoot.animation.IsPlaying(heroRef.frontRockAnimationState.name);
}

/// <summary>
/// While true, OnPlayerHit plays the damage sound and then returns. ShowPlayerHit sets it, and
/// FixedUpdate clears it after HITCOOLDOWNTIME (2 seconds).
/// </summary>
private bool doHitCooldown = false;
float hitStartTime;
public float prevY = 0;
public float currY = 0;
/// <summary>
/// Multiplies _speed in WeightedSpeed. SetSlow sets it to SLOW_WEIGHT times initialSpeedWeight, and
/// FixedUpdate restores it.
/// </summary>
public float _speedWeight = 1.0f;
/// <summary>
/// Signed speed: SetSpeed makes it negative for MoveDirection.Right and positive otherwise.
/// </summary>
public float _speed = 0;
private float initialSpeedWeight;
public float dashSpeedWeight = 2.0f;
public float dashHoldTime = 0.5f;
public float dashDecayRate = 0.98f;
private float dashRefillTime = 2.5f;
private float dashFinishedTime;
private bool _isDashing = false;
public bool Dashing{
	get {return _isDashing;}
}
/// <summary>
/// The setter logs each assignment; MoveOverTime and FixedUpdate write _speed directly and skip the
/// log.
/// </summary>
public float Speed{
	get{ return _speed; }
	set{
            Debug.Log("Something is setting speed to " + value);
        _speed = value;
    }
}

/// <summary>
/// Example: _speed 0.8 while slowed with weight 0.5 gives 0.4.
/// </summary>
public float WeightedSpeed{
	get {return _speed*_speedWeight;}
}

public MoveDirection moveDirection = MoveDirection.Idle;

public float maxSpeed = 1.0f;
public ParticleSystem pSys_Slow;
public ParticleSystem pSys_Medium;
public ParticleSystem pSys_Fast_R;
public ParticleSystem pSys_Fast_L;
public enum MoveDirection{
	Left,
	Right,
	Idle
}

public static event JumpCompleteHandler OnJumpComplete;

public const string JUMP_COMPLETE = "__jumpComplete";
private const float STUN_TIME = 3f;
private const float SLOW_TIME = 3f;
private const float SLOW_WEIGHT = 0.5f;
private const float HITCOOLDOWNTIME = 2f;
private const float FRICTION_MODIFIER = 0.9f;
private const float SPEED_LOWBOUNDS = 0.06f;
/// <summary>
/// Holds the obstacle face only while the truck is driving into it; otherwise None.
/// </summary>
private PRINORIAObstacle.CollisionFace _collisionFace = PRINORIAObstacle.CollisionFace.None;

/// <summary>
/// Records the starting speed weight before any slow can change it, so the slow effect has a value
/// to restore. It also finds HeroPhysics here, so OnEnable can subscribe to its trigger event.
/// </summary>
void Awake(){

	_heroTransform = transform;
	heroRef = this;
	_isFalling = true;
	heroPhysics = GetComponentInChildren<HeroPhysics>();
	initialSpeedWeight = _speedWeight;
}

/// <summary>
/// Setup may already have been called directly by other code; isSetup stops it from running twice.
/// </summary>
void Start(){
        if(!IsSetup()){
            Setup();
        }
}

bool isSetup = false;
private List<PlayerEquippable> equippables;
public CoinMultiplier coinDoubler;
public HeroFireworks fireworks;

public void OnEnable(){
	heroRef = this;

	// The physics child forwards its trigger hits to OnTriggerEnter, so Stun, Slow and Damage
	// colliders touching the child are handled here.
	if(heroPhysics != null)
	{
		heroPhysics.OnHeroPhysicsTriggerEnter += OnTriggerEnter;
	}
	if(psFanfare != null)
	{
		psFanfare.Stop(true);
		psFanfare.gameObject.SetActive(false);
	}
	if(psDamage != null)
	{
		psDamage.Stop(true);
	}
	if(psDefeat != null)
	{
		psDefeat.Stop(true);
	}

	Debug.Log("REGISTER THE SHOWFANFARE METHOD");
	PRINORIA_GameplayUIManager.OnShowLevelComplete += ShowFanfare;
	Hazard.OnPlayerEnteredHazard += OnPlayerHit;
}

/// <summary>
/// Undoes every subscription made in OnEnable.
/// </summary>
public void OnDisable(){
	heroRef = null;
	if(currentWeapon)
	{
		currentWeapon.DeactivateWeapon();
		currentWeapon = null;
	}
	if(heroPhysics != null)
	{
		heroPhysics.OnHeroPhysicsTriggerEnter -= OnTriggerEnter;
	}
	PRINORIA_GameplayUIManager.OnShowLevelComplete -= ShowFanfare;
	Hazard.OnPlayerEnteredHazard -= OnPlayerHit;
	// Clears references and isSetup, so Setup has to run again before the truck is used.
	truckRef = null;
	turretBaseRef = null;
	equippables = null;
	isSetup = false;
	StopAllCoroutines();

}

/// <summary>
/// Order matters: the animated child is found first, then its clip states are fetched and
/// configured, and weapons and skin are set up. OnHeroSetup is raised last, after isSetup is true.
/// </summary>
public void Setup(){

	GameSettings.Instance.Setup();
	// Found by child name. Every clip lookup below needs it to exist.
	animationRoot = transform.Find("animatedTruck");
	if(heroPhysics && rootJoint){
		heroPhysics.Init(rootJoint);
	}
	// Each AddMixingTransform limits its clip to the named bone and that bone's children, so
	// suspension, rocking and hit animations can play on different parts of the truck at the same
	// time.
	suspensionAnimationState = animationRoot.animation["suspension"];
	suspensionAnimationState.AddMixingTransform(SearchHierarchyForBone(animationRoot, "suspension"));
			
	rockingAnimationState = animationRoot.animation["rocking"];
	rockingAnimationState.AddMixingTransform(SearchHierarchyForBone(animationRoot, "rockerJoint"));			

	frontRockAnimationState = animationRoot.animation["frontStop"];
	frontRockAnimationState.AddMixingTransform(SearchHierarchyForBone(animationRoot, "rockerJoint"));

	backRockAnimationState = animationRoot.animation["backStop"];
	backRockAnimationState.AddMixingTransform(SearchHierarchyForBone(animationRoot, "rockerJoint"));
	
	hitAnimationState = animationRoot.animation["hit"];
	hitAnimationState.AddMixingTransform(rootJoint);

	// Suspension sits on layer 3, above the rocking clips on layer 2, so the two looping clips
	// started below can blend together.
	suspensionAnimationState.blendMode = AnimationBlendMode.Blend;
	suspensionAnimationState.wrapMode = WrapMode.Loop;
	suspensionAnimationState.layer = 3;

	rockingAnimationState.wrapMode = WrapMode.PingPong;
	rockingAnimationState.blendMode = frontRockAnimationState.blendMode = backRockAnimationState.blendMode = AnimationBlendMode.Blend;
	backRockAnimationState.layer = frontRockAnimationState.layer = rockingAnimationState.layer = 2;

	animationRoot.animation.Play(rockingAnimationState.name);
	animationRoot.animation.Play(suspensionAnimationState.name);
	// Speed 0 freezes both looping clips until the truck moves. It also selects speed level 0, so
	// the later ShowSpeedLevel(0) call returns early.
	SetAnimRates(0.0f);

	SetupHeroWeapons();

	SetupSkin();

	// Makes FireWeapon's raycast hit only colliders on layer 8.
	_gameTouchLayerMask = 1 << 8;

	ShowSpeedLevel(0);

	// Restores the coin multiplier if the saved data says the player owns it.
	if(GameDataManager.GetHasCoinDoubler() &&
		coinDoubler != null)
	{ coinDoubler.Equip(); }
	isSetup = true;

	// Listeners receive the truck transform that FixedUpdate rotates.
	if(OnHeroSetup != null){ OnHeroSetup(truckRef);}
}

public bool IsSetup(){
    return isSetup;
}

/// <summary>
/// If nothing is equipped, it equips the default weapon and re-reads the list. Each weapon is
/// parented under weaponMount. The first weapon becomes current and is activated; the others have
/// their GameObjects switched off.
/// </summary>
private void SetupHeroWeapons(){
        PlayerLoadout.Instance.SetEquippedWeapons();
	List<Weapon> activeWeapons = PlayerLoadout.Instance.GetActiveWeapons();
	if(activeWeapons.Count == 0){
		PlayerLoadout.Instance.EquipDefaultWeapon();
		activeWeapons = PlayerLoadout.Instance.GetActiveWeapons();
	}

	foreach (Weapon w in activeWeapons) {
		w.transform.position = weaponMount.position;
		w.transform.parent = weaponMount; 
		if(activeWeapons.IndexOf(w) == 0){
			currentWeapon = w;
			currentWeapon.ActivateWeapon(_heroTransform);	
			currentWeaponIndex = 0;
		} else {
			w.gameObject.SetActive(false);
		}
	}

}

private void SetupSkin()
{
	if(heroSkin != null)
	{
		heroSkin.Activate();
		heroRenderer.material = heroSkin.GetSkinMaterial();	
	}
}

/// <summary>
/// Moves forward and wraps. Example: with 3 weapons, index 2 becomes 0. With exactly one weapon,
/// nothing changes.
/// </summary>
public void NextWeapon(){

	List<Weapon> activeWeapons = PlayerLoadout.Instance.GetActiveWeapons();

	if(activeWeapons.Count == 1){
		return;
	} else if (currentWeaponIndex + 1 == activeWeapons.Count){
		currentWeaponIndex = 0;
	} else {
		currentWeaponIndex++;
	}
	
	ChangeOutWeapon();
}

/// <summary>
/// Moves backward and wraps. Example: with 3 weapons, index 0 becomes 2.
/// </summary>
public void PreviousWeapon(){

	List<Weapon> activeWeapons = PlayerLoadout.Instance.GetActiveWeapons();

	if(activeWeapons.Count == 1){
		return;
	} else if (currentWeaponIndex - 1 < 0) {
		currentWeaponIndex = activeWeapons.Count - 1;
	} else {
		currentWeaponIndex--;
	}

	ChangeOutWeapon();
}

/// <summary>
/// Deactivates the old weapon before activating the one at currentWeaponIndex. Unlike ChangeWeapon,
/// it does not change the GameObjects' active state itself.
/// </summary>
private void ChangeOutWeapon () {
	Debug.Log("currentWeaponIndex: " + currentWeaponIndex);
	List<Weapon> activeWeapons = PlayerLoadout.Instance.GetActiveWeapons();
	currentWeapon.DeactivateWeapon();
	currentWeapon = activeWeapons[currentWeaponIndex];
	Debug.Log("new current weapon is going to be: " + currentWeapon);
	currentWeapon.ActivateWeapon(_heroTransform);
}

/// <summary>
/// Subscribed to the level-complete UI event in OnEnable. It uses fireworks only when psFanfare is
/// assigned.
/// </summary>
public void ShowFanfare(){
	Debug.Log("ShowFanfare");
	if(psFanfare != null){

		psFanfare.gameObject.SetActive(true);
		psFanfare.Play(true);

		fireworks.BeginFireworks();
	}
}

private bool isHittingSideObstacle;
public Transform rearTransform;
public Transform frontTransform;
public RaycastHit rearRaycastHit;
public RaycastHit frontRaycastHit;
public Vector3 upVector;
private void OnObstacleCollisionTopHitEnd(){
	
}

/// <summary>
/// Counts the hit only when the truck is moving into the face: negative speed with the Left face,
/// or positive speed with the Right face.
/// </summary>
private void OnObstacleCollisionSideHitBegin(PRINORIAObstacle.CollisionFace inCollisionFace){
	
	Debug.LogWarning("BEGIN hitting the side PRINORIAObstacle.CollisionFace == " + inCollisionFace);
	Debug.Log("_speed == " + _speed);
	if((_speed < 0 && inCollisionFace == PRINORIAObstacle.CollisionFace.Left)
		||
		(_speed > 0 && inCollisionFace == PRINORIAObstacle.CollisionFace.Right))
	{
		isHittingSideObstacle = true;
		_collisionFace = inCollisionFace;
	}
}

private void OnObstacleCollisionSideHitEnd(PRINORIAObstacle.CollisionFace inCollisionFace){
	
	Debug.Log("END hitting the side PRINORIAObstacle.CollisionFace == " + inCollisionFace);
		isHittingSideObstacle = false;
		_collisionFace = PRINORIAObstacle.CollisionFace.None;
	
}

public static Transform GetHeroTransform(){
	return heroRef.transform;
}

public Vector3 GetCurvePositionAtTime(WelralinAnimationCurve inCurve, float inTimeSignature){
	return inCurve.SimulateCurvePosAtTime(inTimeSignature);
}
public Rigidbody hRigidbody{
	get {
		return truckRef.rigidbody;
	}
}

/// <summary>
/// Runs in order. First it ends the hit cooldown, then the stun. The slow check is an else branch,
/// so it waits a step whenever a stun ends. Next it steps the physics and rotates the truck.
/// Finally it samples the ground under the front and rear, and returns the weighted speed.
/// </summary>
public float FixedUpdate(){

	if(doHitCooldown && (Time.time - hitStartTime) > HITCOOLDOWNTIME){
		EndHitCoolDown();
	}

	if(!canMove && (Time.time - _timeOfStun) > STUN_TIME){
		canMove = true;
		if(shock != null) { shock.Stop(true); }
		_isStunned = false;
	} else if (_timeOfSlow != -1.0f && (Time.time - _timeOfSlow > SLOW_TIME)) {
		Debug.Log("slow");
		// Ends the slow: the weight goes back to the value captured in Awake, and the slow
		// particles are paused and cleared.
		_timeOfSlow = -1.0f;
		_speedWeight = initialSpeedWeight;
		if(slow != null) 
		{ 
			slow.Pause(true);
			slow.Clear(true);
		}
	}

	// HeroPhysics receives the unweighted speed; only the rotation below uses the slow weight.
	heroPhysics.Step(_speed);

	if(_speed != 0){
		// With no input holding the throttle and no cruise, speed drops straight to zero.
		if(_speed != 0 && !_isMoving && !_isCruising){
			_speed = 0;
			if((_speed > 0 && _speed < SPEED_LOWBOUNDS) || (_speed < 0 && _speed > -SPEED_LOWBOUNDS)){
				_speed = 0;
				ShowSpeedLevel(0);
			}
		} 

		SetAnimRates(_speed);
		// If the physics reports contact on the side the truck is heading toward, it returns 0
		// without rotating, so the truck stops against the obstacle.
		if((_speed > 0 && heroPhysics.Right !=0) || (_speed < 0 && heroPhysics.Left != 0)){
			return 0;
		} 

		// Divides by the distance from the origin, so the turn per step gets smaller as that
		// distance grows. Example: fixedDeltaTime 0.02, WeightedSpeed 1 and distance 10 give
		// 0.002, which RotateAround takes as degrees about -Z.
		float angle = Time.fixedDeltaTime*(WeightedSpeed/ Vector3.Distance(truckRef.position, Vector3.zero));
		truckRef.transform.RotateAround(Vector3.zero, Vector3.back, angle);
	}
		// Each ray starts one unit below its wheel point along the truck's up axis and reaches 1.5
		// units further in the same direction.
		Physics.Raycast(rearTransform.position - truckRef.transform.up, -truckRef.transform.up, out rearRaycastHit, 1.5f);
		Physics.Raycast(frontTransform.position - truckRef.transform.up, -truckRef.transform.up, out frontRaycastHit, 1.5f);
		// Cross product of the two hit points, each shifted down by Vector3.up, normalized.
		upVector = Vector3.Cross(rearRaycastHit.point - Vector3.up, frontRaycastHit.point - Vector3.up).normalized;
		
		if(rearRaycastHit.transform != null)
		{
			Debug.DrawRay(rearRaycastHit.point, rearRaycastHit.transform.up);
		}

		if(frontRaycastHit.transform != null)
		{
			Debug.DrawRay(frontRaycastHit.point, frontRaycastHit.transform.up);	
		}

	return WeightedSpeed;
}

private void DrawAngle(){
	
	Debug.DrawRay(Vector3.zero, truckRef.position*3.0f, Color.red);
}

public float moveToSpeedTime = 0.5f;
public float moveToSpeedTimeWeight = 0.1f;
/// <summary>
/// Eases _speed from its current value to _targetSpeed. The duration grows with the size of the
/// change. SetSpeed and ReleaseSpeed stop it by name.
/// </summary>
protected IEnumerator MoveOverTime(float t){
	
	float index = 0;
	
	float startSpeed = Speed;
	float endSpeed = _targetSpeed;
	// Example with the defaults: going from 0 to -1 takes 0.5 + 0.1 × 1 = 0.6 seconds, so index
	// rises by about 1.67 per second.
	float time = moveToSpeedTime + (moveToSpeedTimeWeight*(Mathf.Abs(endSpeed-startSpeed)/1f));
	float rate = 1.0f/time;
	while(index < 1){
		index += rate*Time.deltaTime;
		// Lerp clamps index at 1, so the last frame cannot pass the target. The line after the
		// loop then sets the exact value.
		_speed = Mathf.Lerp(startSpeed, endSpeed, index);
		yield return null;
	}
	_speed = _targetSpeed;
}

public bool doScreenToViewport;
public bool doScreenToWorld = true;
private float lerpSpeed;
private int _gameTouchLayerMask;
public float xAngle = 0f;
public float yAngle = 180f;
public float zAngle = 0f;
public float angleToOffsetTurret = 0f;

/// <summary>
/// Depth-first search in child order, checking the starting transform first. It returns the first
/// match, or null if nothing has that name.
/// </summary>
public Transform SearchHierarchyForBone(Transform current, string name){

	if(current.name == name){
		return current;
	}
	
	for (int i = 0 ; i < current.GetChildCount() ; i++){
		
		Transform found = SearchHierarchyForBone(current.GetChild(i), name);
		
		if (found != null){
			return found;
		}
	}

		return null;
}

/// <summary>
/// Jumps straight to an index. It switches the GameObjects off and on around deactivation and
/// activation, then plays the switch sound.
/// </summary>
public void ChangeWeapon(int inWeaponIndex){
	currentWeapon.gameObject.SetActive(false);
	currentWeapon.DeactivateWeapon();
	currentWeapon = PlayerLoadout.Instance.GetActiveWeaponAtIndex(inWeaponIndex);
	currentWeaponIndex = inWeaponIndex;
	currentWeapon.gameObject.SetActive(true);
	currentWeapon.ActivateWeapon(_heroTransform);
	AudioManager.PlayAudio(AudioManager.AudioState.Truck_SwitchWeapons, string.Empty);
}

/// <summary>
/// Maps the size of the speed to a particle level and scales the looping clips by it. Example: -0.5
/// has size 0.5, which is at least 0.4 and below 0.88, so level 2 is chosen.
/// </summary>
public void SetAnimRates(float speed){

	float absSpeed = Mathf.Abs(speed);
		
	if(absSpeed == 0f)
	{
		ShowSpeedLevel(0);
	} else if(absSpeed < 0.4f)
	{
		ShowSpeedLevel(1);
	} else if(absSpeed< 0.88f) {
		ShowSpeedLevel(2);
	} else {
		ShowSpeedLevel(3);
	}

	suspensionAnimationState.speed = absSpeed * animationSpeedMultiplier;
	rockingAnimationState.speed = absSpeed * animationSpeedMultiplier;
}

/// <summary>
/// Aims with the current mouse position, not with inTargetPosition. Input below screen y 214, or
/// during a stun, is ignored. The method returns false on every path.
/// </summary>
public bool FireWeapon(Vector2 inTargetPosition){

	Debug.Log("FireWeapon");
	if(Input.mousePosition.y < 214 || _isStunned)
	{
		return false;
	}

	Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	RaycastHit hit;
	if(Physics.Raycast(ray, out hit, 100f, _gameTouchLayerMask)){

		_isFiring = true;
		
		Vector3 worldPosToScreenPos = Camera.main.WorldToScreenPoint(turretBaseTransform.position);

		bool shouldInvert = false;

		// Clicks left of the turret on screen tilt the other way.
		if(Input.mousePosition.x < worldPosToScreenPos.x)
		{
			shouldInvert = true;
		}

		// Sides of the triangle formed by the origin, the turret base and the hit point: a runs
		// origin to base, b runs origin to hit, c runs base to hit.
		float c = (hit.point - turretBaseTransform.position).magnitude;
		float b = hit.point.magnitude;
		float a = turretBaseTransform.position.magnitude;

		// The law of cosines gives the angle at the turret base, and 180 minus it is the tilt.
		// Example: base (0,10), hit (0,20): a=10, b=20, c=10, the cosine is (400-100-100)/(-200) =
		// -1, acos gives 180, so the tilt is 0 for a target straight out from the origin.
		float tiltAngle = 180f-(Mathf.Acos((Mathf.Pow(b,2) - Mathf.Pow(c,2) - Mathf.Pow(a,2))/(-2*c*a)))*Mathf.Rad2Deg;
		if(shouldInvert)
		{
			tiltAngle *=-1;
		}
	
		turretBaseTransform.localRotation = Quaternion.Euler(0, 0, tiltAngle);	
	}

	return false;
}

public void OnCollisionEnter(){

	Debug.Log("Hero is reporting a collision... this is good!");
}

public void ContinueFireWeapon(Vector2 touchPos){
}

public void StopWeaponFire(Vector2 touchPos){
	
	_isFiring = false;
	currentWeapon.StopFiring();
}

public void FireWeapon(List<EnemyBehavior> markedTargets){
}

/// <summary>
/// Points turretBaseRef at the world position, using Vector3.up scaled by angleToOffsetTurret as
/// the up hint, and returns true.
/// </summary>
public bool RotateTurretTo(Vector3 inWorldPos) {
	
	Vector2 heroPosition = new Vector2(0,0);
	Vector2 targetPosition = new Vector2(0,0);
	float heroAngle = Mathf.Deg2Rad*_heroTransform.rotation.eulerAngles.z;// / 180.0f * Mathf.PI;
	float y = Mathf.Sqrt(Mathf.Pow(turretBaseRef.position.x, 2) + Mathf.Pow(turretBaseRef.position.y, 2));
	targetPosition.y = heroPosition.y + (int)Mathf.Round(y*Mathf.Sin(heroAngle));
	targetPosition.x = heroPosition.x + (int)Mathf.Round(y*Mathf.Cos(heroAngle));
	
	float scale = 1.0f;
	if(angleToOffsetTurret != 0){
		scale *= angleToOffsetTurret;
	}


	Debug.Log("inWorldPos == " + inWorldPos);
	turretBaseRef.LookAt(inWorldPos, Vector3.up*angleToOffsetTurret);

	return true;
}

public void ShowHero(){
}

public void HideHero(){
}

private float _targetSpeed;
private bool _hasTargetSpeed = false;

/// <summary>
/// Sets a signed target and restarts easing from the current speed. It marks the truck as moving,
/// so FixedUpdate keeps the speed.
/// </summary>
public void SetSpeed(float inFullSpeedPercent, MoveDirection inDirection){

	// Example: maxSpeed 1 and 0.6 gives 0.6, which becomes -0.6 for Right.
	_targetSpeed = Mathf.Clamp(maxSpeed*inFullSpeedPercent, 0f, maxSpeed*inFullSpeedPercent);

	if(inDirection == MoveDirection.Right){
		_targetSpeed *= -1;
	}

	_hasTargetSpeed = true;		
	// Stops any easing in progress so two coroutines never write _speed at once.
	StopCoroutine("MoveOverTime");
	StartCoroutine("MoveOverTime", 1.0f);
	
	_isCruising = false;
	_isMoving = true;
	moveDirection = inDirection;
}

/// <summary>
/// Leaves _speed where the easing stopped; FixedUpdate then zeroes it on the next step because the
/// truck is neither moving nor cruising.
/// </summary>
public void ReleaseSpeed(){

	_isCruising = false;
	_isMoving = false;
	_hasTargetSpeed = false;
	StopCoroutine("MoveOverTime");
	ChooseStopAnimation();
}

public void PerformDash(MoveDirection inDirection){
}

/// <summary>
/// Negative speed plays frontStop. Zero or positive speed plays backStop.
/// </summary>
public void ChooseStopAnimation(){
	if(_speed < 0.0f){
		animationRoot.animation.Play(frontRockAnimationState.name);
	} else {
		animationRoot.animation.Play(backRockAnimationState.name);
	}
}

/// <summary>
/// Each stun restarts the timer from now. FixedUpdate lifts the stun after STUN_TIME.
/// </summary>
private void SetStun(){

	if(OnForceThrottleUpdate != null){
		OnForceThrottleUpdate();
	}

	canMove = false;
	_isStunned = true;
	_timeOfStun = Time.time;
	ReleaseSpeed();

	if(shock != null) { shock.Play(true); }

}

private void SetSlow(){

	// A slow that is already active is neither stacked nor extended.
	if(_timeOfSlow != -1.0f){ return;}
	if(OnHeroHitWithScramblesBomb != null)
		OnHeroHitWithScramblesBomb();

	// Based on initialSpeedWeight rather than the current weight, so the result is 0.5 times the
	// start value.
	_speedWeight = SLOW_WEIGHT*initialSpeedWeight;
	_timeOfSlow = Time.time;
	if(slow !=null){ slow.Play(true); }
}

public static event OnHeroHitHandler OnHeroHit;
public static event OnHeroHitWithScramblesBombHandler OnHeroHitWithScramblesBomb;
public static event OnHeroHitWithPunkRocketHandler OnHeroHitWithPunkRocket;
public static event OnPlayerEventHandler OnPlayerDefeated;
public static event OnPlayerEventHandler OnPlayerDamaged;
/// <summary>
/// Called from Hazard events and from Damage triggers with a null hazard. The damage sound plays
/// even during the hit cooldown.
/// </summary>
private void OnPlayerHit(Hazard hazardHit){
	
	AudioManager.PlayAudio(AudioManager.AudioState.Truck_Damage, string.Empty);

	if(doHitCooldown) { return; }
	
	// A null hazard is not a ScramblesBallBomb, so Damage triggers go through the health path.
	if(OnHeroHit != null && !(hazardHit is ScramblesBallBomb))
	{
		// Listeners return the remaining health. With several subscribers, the value from the last
		// one is used.
		int remainingHealth = OnHeroHit();


		// Negative health is ignored. Positive health shows the hit and starts the cooldown.
		// Exactly zero shows defeat and raises OnPlayerDefeated.
		if(remainingHealth >= 0)
		{
			if(OnPlayerDamaged != null){ OnPlayerDamaged(); }
		
			if(remainingHealth > 0)
			{
				ShowPlayerHit();
			} else if (remainingHealth == 0)
			{
				ShowPlayerDefeated();
				if(OnPlayerDefeated != null) { OnPlayerDefeated(); }
			}
		}
	} else if (hazardHit is ScramblesBallBomb) {
		// Bomb hazards deal no health damage here; they only raise the bomb event.
		if(OnHeroHitWithScramblesBomb != null)
		{
			OnHeroHitWithScramblesBomb();
		}
	}
}
/// <summary>
/// Starts the cooldown that FixedUpdate ends after HITCOOLDOWNTIME.
/// </summary>
private void ShowPlayerHit(){
	doHitCooldown = true;
	hitStartTime = Time.time;
			
	animationRoot.animation.Play(hitAnimationState.name);
	if(psDamage)
	 psDamage.Play();
}

private void ShowPlayerDefeated(){
	if(psDefeat)
		psDefeat.Play(true);
	if(psDamage)
		psDamage.Play(true);
}

private int _currentSpeedLevel = -1;
/// <summary>
/// Caches the level so effects restart only when it changes. The starting value -1 makes the first
/// call always apply.
/// </summary>
private void ShowSpeedLevel(int speedLevel){

	if(_currentSpeedLevel == speedLevel){ return; }
	_currentSpeedLevel = speedLevel;
	switch(_currentSpeedLevel){
		//Stop
		case 0:
			pSys_Slow.Stop(true);
			pSys_Medium.Stop(true);
			pSys_Fast_R.Stop(true);
			pSys_Fast_L.Stop(true);
			break;
		//Slow
		case 1:
			pSys_Slow.Clear(true);
			pSys_Slow.Play(true);
			pSys_Medium.Stop(true);
			pSys_Fast_R.Stop(true);
			pSys_Fast_L.Stop(true);
			break;
		//MEDIUM
		case 2:
			pSys_Medium.Clear(true);
			pSys_Medium.Play(true);
			pSys_Slow.Stop(true);
			pSys_Fast_R.Stop(true);
			pSys_Fast_L.Stop(true);
			break;
		//FAST
		case 3:
			
			// Positive speed shows the left-side fast effect; zero or negative speed shows the
			// right-side one.
			if(_speed > 0)
			{
				pSys_Fast_L.Clear(true);
				pSys_Fast_L.Play(true);
				pSys_Fast_R.Clear(true);
				pSys_Fast_R.Stop(true);
				
			} else {
				pSys_Fast_R.Clear(true);
				pSys_Fast_R.Play(true);
				pSys_Fast_L.Clear(true);
				pSys_Fast_L.Stop(true);
			}
			
			pSys_Slow.Stop(true);
			pSys_Medium.Stop(true);
			break;
	}
}
 
private void EndHitCoolDown(){
	
	doHitCooldown = false;

}

	/// <summary>
	/// Dispatches by collider tag. Other tags are ignored.
	/// </summary>
	public void OnTriggerEnter(Collider other){
		
		switch(other.tag)
		{
			case "Stun":
				SetStun();
				break;
			case "Slow":
				SetSlow();
				break;
			// Raises the rocket event, then applies damage with no hazard object.
			case "Damage":
				Debug.Log("++++++++++++++++++++++++++ COLLIDED WITH A DAMAGE COLLIDER");
				if(OnHeroHitWithPunkRocket != null){
					Debug.Log ("******************************************************** HIT BY PUNK MISSLE");
					OnHeroHitWithPunkRocket();
				}
				OnPlayerHit(null);
				break;
		}
	}

	void OnDestroy(){
		heroRef = null;
	}

	/// <summary>
	/// A point 100 units from the origin in the truck's direction. Example: truck at (0,5,0) gives
	/// (0,100,0).
	/// </summary>
	public static Vector3 TrueNorth{
		get{ return heroRef.truckRef.position.normalized*100; }
	}

	public static Quaternion TrueZero{
		get {return heroRef.truckRef.rotation; } 
	}

	private float Angle{
		get {return Mathf.Tan(truckRef.position.y/truckRef.position.x) * 180/Mathf.PI; }
	}
	#region DELEGATES

		public delegate void JumpCompleteHandler();
		/// <summary>
		/// Returns the hero's remaining health after the hit.
		/// </summary>
		public delegate int OnHeroHitHandler();
		public delegate void OnHeroHitWithScramblesBombHandler();
		public delegate void OnHeroHitWithPunkRocketHandler();
		public delegate void OnPlayerEventHandler();
		/// <summary>
		/// Receives truckRef once Setup finishes.
		/// </summary>
		public delegate void OnHeroSetupHandler(Transform truckTransform);
		public delegate void OnForceThrottleUpdateEventHandler();

		public static event OnForceThrottleUpdateEventHandler OnForceThrottleUpdate;

		public static event OnHeroSetupHandler OnHeroSetup;

	#endregion
}
