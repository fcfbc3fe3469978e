/*
 * Raisable drop target for the FUT boss fight. SetTargetColor assigns a color offset once and
 * raises the target, and the target enables its mesh collider when the tween ends. A touch
 * disables that collider and reports this target to the boss through HandleTargetHit.
 * DeactiveTarget lowers the target and clears the offset so it can be assigned again.
 */
using UnityEngine;

public class EnemyBehavior_BossProp_FUT_DTarget : EnemyBehavior 
{
	//////////////////////////////////
	#region Variables
	//////////////////////////////////
	
	
	public static string BOSSPROPTARGET_REGISTER = "__bossPropTarget_Register";
	public static string BOSSPROPTARGET_HIT = "__bossPropTarget_Hit";
	public GameObject childGO;
	public FUT_DropTargetMesh meshClassRef;
	public UVRangeSelector indicator;
	public Transform rightDropTarget;
	public Transform leftDropTarget;
	public float offset = -1f;

	/// <summary>
	/// -1 marks that no color is assigned; SetTargetColor only acts while the field holds -1.
	/// </summary>
	private float _uvQuarterOffset = -1f;
	public float UVQuarterOffset
	{
		get{return _uvQuarterOffset;}
	}
	#endregion /Variables
	
	
	///////////////////////////////////////
	#region Run-time Functions
	///////////////////////////////////////
	#region Unity Lifecycle
	protected override void Awake()
	{
		childGO.collider.enabled = false;
	}

	private void Start()
	{
		if(meshClassRef != null)
		{
			meshClassRef.TouchDelegate = OnTriggerEnter;
		}
	}
	#endregion

	public void SetTargetColor(float inValue)
	{
		Debug.Log("SetTargetColor inFrame == " + inValue);
		
		if(_uvQuarterOffset == -1)
		{
			_uvQuarterOffset = inValue;

			float yOffset = 0;

			iTween.MoveTo(childGO, iTween.Hash("y", 46f, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "ActivateTarget", "oncompletetarget", gameObject));

			// An offset of .25 maps to .166 and .5 maps to .33; any other value, such as 0, leaves
			// yOffset at 0.
			if(inValue == .25f)
			{
				yOffset = .166f;
			}
			else if(inValue == .5f)
			{
				yOffset = .33f;
			}
			
			indicator.SetColor(yOffset);
		}
	}

	public void ActivateTarget()
	{
		meshClassRef.collider.enabled = true;
	}

	public void DeactiveTarget()
	{
		iTween.MoveTo(childGO, iTween.Hash("y", 0f, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "OnDeactivateTargetComplete", "oncompletetarget", gameObject));
	}
	
	private void OnDeactivateTargetComplete()
	{
		_uvQuarterOffset = -1;
	}
	
	public void Ascend()
	{
		// Ascend and Descend move the child by 46 relative to its current position, unlike the
		// absolute local heights used by SetTargetColor and DeactiveTarget.
		iTween.MoveBy(childGO.gameObject, iTween.Hash("y", 46f, "time", 1.5f, "easetype", iTween.EaseType.easeOutQuart));
	}

	public void Descend()
	{
		iTween.MoveBy(childGO.gameObject, iTween.Hash("y", -46f, "time", 1.5f, "easetype", iTween.EaseType.easeOutQuart));
	}

	
	public void ShowCorrect()
	{
		Debug.Log("I'm correct!, my offset was " + indicator.GetColorOffset());
		indicator.SetColor(.663f);
	}

	public void ShowIncorrect()
	{
		Debug.Log("I'm incorrect!, my offset was " + indicator.GetColorOffset());
		indicator.SetColor(.83f);
	}

	protected override void OnTriggerEnter(Collider other) 
	{
		// Turning the collider off first stops one raise from reporting more than one hit; the
		// next ActivateTarget turns it back on.
		meshClassRef.collider.enabled = false;
		((Component)FindObjectOfType(typeof(EnemyBehavior_Boss_FUT))).SendMessage("HandleTargetHit", this);
	}
	#endregion /Run-time Functions
}
