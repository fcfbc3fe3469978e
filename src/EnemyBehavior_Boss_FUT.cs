/*
 * Runs the wheel minigame for this boss. Start wires two one-shot triggers and registers the
 * scene's drop targets. A projectile on the start trigger arms the stop trigger, and one on the
 * stop trigger tweens the wheel's texture offset to a quarter; AssessGameShowResult then requests
 * an enemy spawn or colours the indicators and targets. Once three targets matching the winning
 * colour are hit, a projectile on the boss costs one health and releases any captured citizen,
 * whom Step otherwise pulls toward the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBehavior_Boss_FUT : EnemyBehavior_Boss {
	
		private const float GAMEWHEEL_STARTFPS = 60;
		private const float GAMEWHEEL_STOPFPS = 0;
		private const float GAMEWHEEL_STOP_TWEENTIME = 4f;
		private const float CAPTURE_TIME = 12f;
	
		private const int NUM_CORRECTREQUIRED = 3;
	
		public EnemyBehavior_BossProp_FUT_DTarget futureTarget;
	
		public FUT_BossTrigger startTrigger;
		public FUT_BossTrigger stopTrigger;
	
		[HideInInspector] public int materialIndex;
		public float uvAnimationTimestep = 0.1f;
		private Vector2 uvAnimationRate = new Vector2(0.25f, 0);
		
		public GameObject gameWheel;
	
		[HideInInspector] public string textureName = "_MainTex";
		public Material gameWheelMaterial;

		public UVRangeSelector indicator1;
		public UVRangeSelector indicator2;
		public UVRangeSelector indicator3;
	
		private Vector2 uvOffset = Vector2.zero;
	
		
		public GameObject gameWheelGO;
		public Renderer gameShowObjectRenderer;
	
		public Vector3 initialRotation;
	
		public List<MeshRenderer> bodyParts = new List<MeshRenderer>();
		
		private Transform _heroRef;
		
		public float revealTime = 3f;
		public float captureTime = 20f;
		private float captureVelocity;
	
		private int _targetNeededCount = NUM_CORRECTREQUIRED;
	
		/// <summary>
		/// Holds the winning quarter offset from the wheel; targets are compared against it by
		/// exact equality.
		/// </summary>
		[HideInInspector] private float _gameshowColor;
	
		// used to see if we are correct
		private int numCorrectAnswers; 
		
		private List<EnemyBehavior_BossProp_FUT_DTarget> _targetList = new List<EnemyBehavior_BossProp_FUT_DTarget>();
		
		private bool _hasConfiguredTargets = false;
	
		private bool wasWheelHit = false;
		
		private float texOffset = 0.1f;
	
		protected Building _buildingRef;
	
		public Citizen citizenRef;
		
		private float spinSpeed = 4f;
		
		/// <summary>
		/// Holds the wheel's four quarter offsets. The 0.75 quarter is the enemy-spawn result and
		/// is never handed out as a wrong colour, because after removing a winner of 0, 0.25 or 0.5
		/// it sits at index 2, which patterns never select.
		/// </summary>
		private List<float> uvQuarters = new List<float> (new float[]{0f,0.25f,0.5f,0.75f});
	
		private List<ArcRenderer> arcRenderers = new List<ArcRenderer>();
	
		///////////////////////////////////
		/////--- Override Functions ---/////
		///////////////////////////////////

		protected override void Awake () {
			startHealth = health;
		}
	
		public void Start () {
			_heroRef = Hero.heroRef.transform;
			enemyFSM = GetComponent<EnemyFSM>();
			startTrigger.Init(OnStartTriggerEnter);
			stopTrigger.Init(OnStopTriggerEnter);
			startTrigger.EnableTrigger();
			// Registration order follows FindObjectsOfType and fixes each target's heading slot
			// and its pattern slot.
			foreach (EnemyBehavior_BossProp_FUT_DTarget target in FindObjectsOfType(typeof(EnemyBehavior_BossProp_FUT_DTarget))) HandleTargetRegister(target);
			
			// The argument is written straight into the x offset, so this resets the wheel texture
			// to offset 0.
			SetSpinRate(0);
		}

		#region STEP FUNCTIONS
		public override bool Step() {
			if (citizenRef) {
				citizenRef.transform.position = Vector3.MoveTowards(citizenRef.transform.position, transform.position, Time.deltaTime * captureVelocity);
			}
			
			return true;
		}
	
		private void CheckForLOS() {
			float deltaOrientation = AngleDifference(heading.eulerAngles.z, _heroRef.rotation.eulerAngles.z);
			// Taking the absolute value means the hero counts as in line of sight within 30
			// degrees either side.
			deltaOrientation = (deltaOrientation < 0)? -deltaOrientation: deltaOrientation;
			if( deltaOrientation < 30 ) {
				enemyFSM.DoTransition(EnemyFSM.StateTransition.Has_LOS);
			}
		}
	
	
		private IEnumerator DoReveal() {
			foreach (MeshRenderer mR in bodyParts) {
				mR.enabled = true;	
			}
			
			yield return new WaitForSeconds(revealTime);
			
			enemyFSM.DoTransition(EnemyFSM.StateTransition.Reveal_Complete);
		}


		private void DoHide() {
			foreach (MeshRenderer mR in bodyParts) {
				mR.enabled = false;	
			}
			
			enemyFSM.DoTransition(EnemyFSM.StateTransition.Flee_Complete);
		}
	
	
		/**
		 * Trigger 
		 **/
		protected override void OnTriggerEnter(Collider other) {
			// If we are hit 
			if (other.tag == "Projectile" && numCorrectAnswers == NUM_CORRECTREQUIRED) {
				// This branch is reached only by a projectile after exactly three correct target
				// hits. Zeroing the count means every further point of damage needs another full
				// round.
				numCorrectAnswers = 0;
				health--;
				ReleaseCitizen();
				
				// This is an exact zero check, so death runs only when health drops from 1 to 0.
				if( health == 0 ) {
					enemyFSM.DoTransition(EnemyFSM.StateTransition.Was_Destroyed);
					BeginDeath();
				} else {
					enemyFSM.DoTransition(EnemyFSM.StateTransition.Was_Damaged);
				}
			}
		}	
		#endregion
	
		////////////////////////////////////
		/////--- Interaction Events ---/////
		////////////////////////////////////
	
		public void OnStartTriggerEnter(Collider interactiveTriggerCollider) {
			InitializeGameShow();
			
			enemyFSM.DoTransition(EnemyFSM.StateTransition.Interactive_Hit);
		}
		
		public void OnStopTriggerEnter(Collider interactiveTriggerCollider) {
			wasWheelHit = true;
			
			// C# % keeps the dividend's sign, so a negative offset snaps to 0. For example, 1.6
			// gives 0.6, which snaps to 0.5.
			float fResult = uvOffset.x % 1.0f;
			
			float toUVOffset = 0.0f;
			
			if (fResult < 1.0f/4.0f) 
				toUVOffset = 0;
			else if (fResult < 2.0f/4.0f) 
				toUVOffset = 1.0f/4.0f;
			else if (fResult < 3.0f/4.0f) 
				toUVOffset = 2.0f/4.0f;
			else 
				toUVOffset = 3.0f/4.0f;
	
			Debug.Log ("fResult == " + fResult + ", toUVOffset == " + toUVOffset);
	
			// Tweens the offset from -spinSpeed (-4) to the snapped quarter over 4 seconds with
			// ease-out. iTween calls SetSpinRate with each value and AssessGameShowResult at the
			// end, both by name on this GameObject.
			iTween.ValueTo(gameObject, iTween.Hash("from", -spinSpeed, "to", toUVOffset, "time", GAMEWHEEL_STOP_TWEENTIME, "easetype", iTween.EaseType.easeOutExpo, "onupdate", "SetSpinRate", "oncomplete", "AssessGameShowResult", "oncompletetarget", gameObject));
		}
	
		private void SetSpinRate(float inNewRate) {
			Debug.Log(inNewRate + " _ " + uvOffset.x);
			//spin
			uvOffset = new Vector2(inNewRate, uvOffset.y);
			UpdateUV();
		}
	
		public void InitializeGameShow() {
			// disable the trigger 
			startTrigger.DisableTrigger();
			stopTrigger.EnableTrigger();
			
			uvAnimationRate = new Vector2(0.15f, 0);
			
			wasWheelHit = false;
		}
	
		private void UpdateUV() {
			gameWheelMaterial.SetTextureOffset("_MainTex", uvOffset);	
		}
	
		private void AssessGameShowResult() {
			// The exact comparisons below match only when the tween has left the offset on one of
			// the quarter values.
			float fResult = uvOffset.x % 1.0f;
			
			Debug.LogError("uvOffset == " + uvOffset + ", result == " + fResult);
	
			_gameshowColor = fResult;
			
			// confgure indicator
			indicator1.SetColor(_gameshowColor);
			indicator2.SetColor(_gameshowColor);
			indicator3.SetColor(_gameshowColor);
			
			// configure targets
			if (fResult == 0.75f) {
				Debug.Log ("enemies");
				enemyFSM.DoTransition(EnemyFSM.StateTransition.Spawn_Enemies);
				return;
			} 
			
			int[] result = TargetPatterns.GetTargetPattern();
			
			List<float> quartersCopy = new List<float>(uvQuarters);
			
			// Removes the winning quarter so the rest serve as wrong colours; if no entry matches
			// exactly, all four stay.
			for (int i = 0; i < quartersCopy.Count; i++) {
				if (quartersCopy[i] == _gameshowColor) {
					quartersCopy.RemoveAt(i);
					break;
				}
			}
			
			EnemyBehavior_BossProp_FUT_DTarget curTarget;
			for (int i = 0; i < _targetList.Count; i++) {
				curTarget = _targetList[i];
				// Pattern value 1 gives the winning colour, and 2 or 3 picks index 0 or 1 of the
				// remaining quarters. For example, with a winner of 0.25, quartersCopy is {0, 0.5,
				// 0.75}, so 2 gives 0 and 3 gives 0.5.
				if (result[i] == 1)
					curTarget.SetTargetColor(_gameshowColor);
				else
					curTarget.SetTargetColor(quartersCopy[result[i] - 2]);
			}
		}
	
		private void BeginCapture() {
			_targetNeededCount = NUM_CORRECTREQUIRED;
			
			citizenRef = BuildingManager.Instance.TakeCitizenFromBuilding(_buildingRef);
	
			float distance = Vector3.Distance(citizenRef.transform.position, transform.position);
			// Sets a speed that covers the starting distance in captureTime seconds: 10 units with
			// captureTime 20 gives 0.5 units per second.
			captureVelocity = distance/captureTime;
		}
		
		private void ConfigureDropTargets() {
			
			float myHeading = heading.eulerAngles.z;
			// The boss's own heading takes one of Count+1 equal slots. With six targets each step
			// is 360/7, about 51.4 degrees, and target i sits (i+1) steps past the boss.
			float eachHeading = 360f/(_targetList.Count+1);
			for (int i = 0, iCount = _targetList.Count; i < iCount; ++i) {
				_targetList[i].heading = Quaternion.Euler(0, 0, ((i+1)*eachHeading) + myHeading);
				_targetList[i].ForceUpdate();
			}
		}
		
		private void HandleTargetRegister(EnemyBehavior_BossProp_FUT_DTarget inTarget) {
			_targetList.Add(inTarget);
			
			// Headings are set once, when the sixth target registers; any later registrations are
			// added without being placed.
			if (_targetList.Count == 6) { 
				Debug.Log("Registered all targets, setting their headings now");
				ConfigureDropTargets();
			}
		}
	
		private void HandleTargetHit(EnemyBehavior_BossProp_FUT_DTarget inTarget) {
	
			// A hit counts only if the target's quarter equals the winning offset exactly, and
			// indicators go out one per correct hit.
			if (inTarget.UVQuarterOffset == _gameshowColor) {	
	
				inTarget.ShowCorrect();
				
				numCorrectAnswers++;
				
				switch (numCorrectAnswers) {
					case 1:
						indicator1.TurnOff();
						break;
					case 2:
						indicator2.TurnOff();
						break;
					case 3:
						indicator3.TurnOff();
						break;
				}
				
				if (numCorrectAnswers == NUM_CORRECTREQUIRED) {
					// After the third match every target is deactivated, which leaves the boss
					// open to the projectile damage in OnTriggerEnter.
					DeactivateDropTargets();
				}
			} else {
				inTarget.ShowIncorrect();
			}
			
		}
		
		private void DeactivateDropTargets() {
			for (int i = 0; i < _targetList.Count; ++i) {
				EnemyBehavior_BossProp_FUT_DTarget target = _targetList[i];
				target.DeactiveTarget(); 
			}
		}
		
		void ReleaseCitizen() {
			// The citizen is returned to its building only if one is held, and both references are
			// cleared either way.
			if (citizenRef != null)
				BuildingManager.Instance.ReturnCitizen(_buildingRef);
			
			citizenRef = null;
			_buildingRef = null;
		}
		
		public override void DestroyNow() {
			base.DestroyNow();
		}
	}
