/*
 * Drives a capture step in which an enemy takes a citizen out of a building and pulls it to its
 * own position. Begin looks up the building by the VO's buildingId, takes a citizen from it,
 * activates capture FX, and raises begin events. It then starts MoveOverTime, which moves the
 * citizen for captureTime scaled by the VO modifier and raises the success events at the end.
 * TidyStep stops that movement and settles the citizen with the building. On death the citizen
 * goes back to the building; otherwise it is checked out. Static events report to any listener;
 * the per-instance delegates report to owners of this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class AnimationStep_Capture : AnimationStep
{
	protected float captureVelocity = 0.0f;
	protected Building targetedBuilding;
	public Citizen targetedCitizen;
	protected Transform citizenTransform;
	private Transform enemyTransform;

	#region capture events
	public delegate void OnEnemyCaptureEventHandler(string enemyName);
	public static event OnEnemyCaptureEventHandler OnEnemyCaptureBegin, OnEnemyCaptureEnd, OnEnemyCaptureSuccess;

	public delegate void OnEnemyCaptureStepEventHandler();
	public static event OnEnemyCaptureStepEventHandler OnEnemyCaptureStepBegin;

	public delegate void OnThisEnemyCaptureEventHandler();
	#endregion

	[SerializeField]
	public AnimationStepCaptureVO animationStepCaptureVO;

	public OnThisEnemyCaptureEventHandler CaptureBeginDelegate,CaptureEndDelegate,CaptureSuccessDelegate;

	/// <summary>
	/// This is read from the static once, when the component is created, so changing CAPTURE_TIME
	/// later only affects components created afterwards.
	/// </summary>
	protected float captureTime = CAPTURE_TIME;
	public static float CAPTURE_TIME = 10.0f;

	#region mono
	/// <summary>
	/// This does not call base.Awake; it only makes sure the capture VO exists and is the object
	/// the base class sees as animationStepVO.
	/// </summary>
	protected override void Awake()
	{
		if(animationStepCaptureVO == null)
		{
			animationStepCaptureVO = new AnimationStepCaptureVO();
			animationStepVO = animationStepCaptureVO;
		}
		else
		{
			animationStepVO = animationStepCaptureVO;
		}
	}
	#endregion


	public static AnimationStep DuplicateAnimationStep(AnimationStep stepToDuplicate, GameObject targetGO)
	{
		AnimationStep_Capture newStep = targetGO.AddComponent<AnimationStep_Capture>();
		newStep = (AnimationStep_Capture)AnimationStep.DuplicateAnimationStep(stepToDuplicate, targetGO, newStep);
		
		if(stepToDuplicate is AnimationStep_Capture)
		{
			//additional members
			(newStep.animationStepVO as AnimationStepCaptureVO).captureTimingModifier
				= (stepToDuplicate.animationStepVO as AnimationStepCaptureVO).captureTimingModifier;

			(newStep.animationStepVO as AnimationStepCaptureVO).buildingId
				= (stepToDuplicate.animationStepVO as AnimationStepCaptureVO).buildingId;		
		}
		
		return newStep;
	}

	public override void Init(int inEntityId)
	{
		base.Init(inEntityId);

		// The enemy's own transform is cached once and used as the end point of the citizen's
		// movement.
		if(enemyTransform == null)
		{
			enemyTransform = transform;
		}

	}

	Building AcquireBuildingTarget()
	{
		// This local shadows the field; Begin stores the result. The result is null when no
		// BuildingManager instance exists.
		Building targetedBuilding = null;
		
		if(BuildingManager.Instance != null)
		{
			targetedBuilding = BuildingManager.Instance.GetBuildingById(animationStepCaptureVO.buildingId);
		}
		
		return targetedBuilding;
	}

	public override void Begin ()
	{
		base.Begin();

		targetedBuilding = AcquireBuildingTarget();

		// CaptureCitizenFromTargetBuilding uses BuildingManager.Instance without a null check.
		// That is safe here only because a non-null building implies the manager existed.
		if(targetedBuilding != null)
		{
			if(CaptureCitizenFromTargetBuilding())
			{
				//play anim fx
				EnemyBehavior enemyBehavior = gameObject.GetComponent<EnemyBehavior>();
				if(enemyBehavior != null)
				{
					List<WelralinFX> fxList = enemyBehavior.fxList;
					if(fxList.Count > 0)
					{
						for(int i=0;i<fxList.Count;++i)
						{
							WelralinFX fx = fxList[i];
							if(fx is SpinstonCaptureFX)
							{
								(fx as SpinstonCaptureFX).Activate(this);	
							}
						}
					}
				}			

				// The repeat count is held at -1 while the capture runs and set to 0 when
				// MoveOverTime completes.
				animationStepCaptureVO.repeatCount = -1;
				
				DispatchCaptureEvents();
				StartCoroutine("MoveOverTime", captureTime * animationStepCaptureVO.captureTimingModifier);
			}
		}
	}

	protected bool CaptureCitizenFromTargetBuilding()
	{
		BuildingManager buildingMan = BuildingManager.Instance;

		// find a citizen in this building
		targetedCitizen = buildingMan.TakeCitizenFromBuilding(targetedBuilding);
		
		if(targetedCitizen != null)
		{
			targetedCitizen.gameObject.SetActive(true);
			targetedCitizen.StartCapture();
			citizenTransform = targetedCitizen.transform;
			return true;
		}

		return false;
	}

	public void Stop()
	{
		EnemyBehavior enemyBehavior = gameObject.GetComponent<EnemyBehavior>();
		if(enemyBehavior != null)
		{
			List<WelralinFX> fxList = enemyBehavior.fxList;
			if(fxList.Count > 0)
			{
				for(int i=0;i<fxList.Count;++i)
				{
					WelralinFX fx = fxList[i];
					if(fx is SpinstonCaptureFX)
					{
						(fx as SpinstonCaptureFX).Deactivate();
					}
				}
			}
		}	
		
		// FX are turned off first, then the step is tidied as a death, so the citizen is returned
		// to its building.
		TidyStep(true);
	}
	
	protected void DispatchCaptureEvents()
	{
		// events
		if(OnEnemyCaptureBegin != null)
			OnEnemyCaptureBegin(gameObject.name);
		
		if(CaptureBeginDelegate != null)
			CaptureBeginDelegate();
	}
	
	protected IEnumerator MoveOverTime(float t)
	{
		if (OnEnemyCaptureStepBegin != null)
			OnEnemyCaptureStepBegin();
		
		// Example: captureTime 10 with modifier 0.5 gives t = 5, so index grows by 0.2 per second
		// and the move takes about 300 frames at 60 fps. If the modifier is 0, the rate is
		// infinite and the loop ends after one frame.
		float rate = (1.0f / t);
		float index = 0;
		
		Vector3 startPosition = citizenTransform.position;
		// The end point is taken once, so the citizen heads to where the enemy stood when the move
		// began.
		Vector3 endPosition = enemyTransform.position;

		Vector3 lastPosition = startPosition;
		Vector3 newPosition = Vector3.zero;

		while (index < 1.0f) 
		{
			index += rate * Time.deltaTime;
			
			newPosition = Vector3.Lerp(startPosition, endPosition, index);

			// The step is Translate by the difference from the last position, not a direct
			// assignment. Any displacement applied to the citizen by other code between frames is
			// therefore kept until the final snap.
			citizenTransform.Translate(newPosition-lastPosition, Space.World);
			
			lastPosition = citizenTransform.position;	

			yield return null;
		}
		
		// force to final position
		citizenTransform.position = endPosition;
		
		if (OnEnemyCaptureSuccess != null)
			OnEnemyCaptureSuccess(gameObject.name);
		
		if(CaptureSuccessDelegate != null)
			CaptureSuccessDelegate();
		
		// remove citizen
		targetedCitizen.MarkCaptured();
		
		animationStepCaptureVO.repeatCount = 0;
	}
	
	public override void EndStep ()
	{
		base.EndStep();
	}
			
	public override void TidyStep (bool isDead = false)
	{
		AudioManager.StopAudio(name);

		StopCoroutine("MoveOverTime");
		captureVelocity = 0;
		
		// Building bookkeeping runs only if a citizen was actually taken. CaptureEndDelegate still
		// fires even when none was taken.
		if(targetedCitizen != null && targetedBuilding != null)
		{
			if(isDead)
			{
				targetedBuilding.ReturnCitizen();
				
				// callbacks and events
				if(OnEnemyCaptureEnd != null)
					OnEnemyCaptureEnd(gameObject.name);
			}
			else
			{
				EnemyBehavior eb = gameObject.GetComponent<EnemyBehavior>();
				if (eb != null) {
					AudioManager.PlayAudio (AudioManager.AudioState.Enemy_Exit, eb.enemyType, gameObject.name);
				}
				targetedBuilding.CheckOutCitizen(targetedCitizen);
			}
		}
				
		if(CaptureEndDelegate != null)
			CaptureEndDelegate();

		targetedCitizen = null;
		targetedBuilding = null;
		
		base.TidyStep(isDead);		
	}
}
