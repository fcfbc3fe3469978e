using UnityEngine;
using System.Collections;

public class BaseComponent : MonoBehaviour
{
	protected EnemyBehavior _eb; // should each have access to enemy behavior
	protected Transform _ebTransform;
	public string stateName;
	protected float ebCreationTime;

	// ### injecting params
	protected Hashtable _compHash;
	public Hashtable CompHash {
		get {return _compHash;}
	}

	protected bool didInitBefore;
	protected bool hasInitd;

	public static string STATE_FINISHED = "stateFinished";

    protected virtual void Awake() {
        _compHash = new Hashtable();
        PopulateParams();
    }
	
	
	// called when the state is transitioned to
	public virtual void Init(EnemyBehavior inEB) {
		if (hasInitd)
			return;
		_eb = inEB;
		_ebTransform = _eb.transform;
		stateName = "Null";
		ebCreationTime = _eb.CreationTime;
		hasInitd = true;
	}

	public virtual void Init(EnemyBehavior inEB, string inStateName) {
		_eb = inEB;
		_ebTransform = _eb.transform;
		ebCreationTime = _eb.CreationTime;
		hasInitd = true;
		stateName = inStateName;
	}

	public virtual void InjectParams(Hashtable hashtable) {
		
	}

	protected virtual void PopulateParams() {

	}
		
	// each state behaving, and state changes determined at step entrances and exits
	public virtual void Step() {
		Translate(_eb.speed);
		UpdatePositionRotation();
	}

	// called from step
	protected virtual void Translate(float x) {
	}

	// called from step
	protected virtual void UpdatePositionRotation() {
		transform.localPosition = _eb.heading * Vector3.up * _eb.yPos;
		
		try {
			Quaternion startQ = _ebTransform.rotation;
			startQ.SetLookRotation(Vector3.forward, new Vector3(_ebTransform.localPosition.x, _ebTransform.localPosition.y, 0));
			_ebTransform.rotation = _eb.heading * Quaternion.LookRotation(Vector3.forward, new Vector3(0,0, 0));
		} catch {
			
		}
	}


	
	// called when the state "ends"
	public virtual void Finish(bool didDie) {
		StopAllCoroutines();
		_ebTransform = null;
		ebCreationTime = 0f;
		hasInitd = false;
	}
}
