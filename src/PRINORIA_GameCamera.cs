using UnityEngine;

public class PRINORIA_GameCamera : MonoBehaviour
{

/******************************
 * MEMBERS
 * ****************************/

	public delegate void OnBreakConnectionsHandler();
	public static event OnBreakConnectionsHandler OnBreakConnections;

	public Transform ParentTrans { get { return _parentTrans; } }
	public MonoBehaviour _bloomEffect;
	public bool disableBloomOverride;
	
	//--for effecting how fast the camera locks on to the target position.
	//--smoothTime: large number = slow, small number = fast.
	public float smoothTime = 0.3F;
	
	//--where a player is
	public Transform target; //the object being followed
	private Transform currentFollowTarget;
	
	//--how high.
	public float yOffset = 5.0F;
	
	//--internals
	private Transform _parentTrans;
	private Vector3 eulers;
	
	/******************************
	 * CACHED OBJECTS
	 * ****************************/

	private Transform thisTransform;
	private Vector2 velocity; // recorder
	private float newX, newY;
	private Vector3 cachedPostion;

/******************************
 * START
 * ****************************/

	void Awake()
	{
		_parentTrans = transform.parent;
		thisTransform = transform;

		// keep initial position saved
		cachedPostion = thisTransform.localPosition;
	}
	
	void Start()
	{
		/*****************************************
		 * since START is always run after AWAKE, the
		 * heroRef will always be set.
		 * ***************************************/
		try
		{
			currentFollowTarget = Hero.heroRef.truckRef;
		}
		catch{}
	}

	void OnEnable()
	{
		Hero.OnHeroSetup += OnHeroSetup;

		PRINORIA_GameplayUIManager.OnInputNonUITap += OnCameraHitTest;
	}
	
	void OnDisable()
	{
		Hero.OnHeroSetup -= OnHeroSetup;

		PRINORIA_GameplayUIManager.OnInputNonUITap -= OnCameraHitTest;
	}

	void OnHeroSetup(Transform truckTransform)
	{
		target = truckTransform;
	}

	void FixedUpdate()
	{
		if(target != null)
		{
			FollowTarget();
		}
	}

	public void FollowTarget(float inZAngle)
	{
		Vector3 ea = _parentTrans.rotation.eulerAngles;
		_parentTrans.rotation = Quaternion.Euler(ea.x, ea.y, inZAngle);
	}
	
	public void FollowTarget()
	{
		//--get where to position the camera
		newY = Mathf.SmoothDamp(cachedPostion.y, Vector3.Distance(target.position, Vector3.zero) + yOffset, ref velocity.y, smoothTime);
		
		Vector3 newPos = new Vector3(cachedPostion.x, newY, cachedPostion.z);

		thisTransform.localPosition = newPos;
		cachedPostion = newPos;

		_parentTrans.rotation = Quaternion.Euler( 0, 0, currentFollowTarget.rotation.eulerAngles.z);
	}

	/******************************
	 * TAP TO MOVE
	 * ****************************/

	private void OnCameraHitTest(Vector2 fingerPos)
	{
		Vector3 inputPosition = new Vector3(fingerPos.x, fingerPos.y, 50);
		Ray ray = camera.ScreenPointToRay(inputPosition);
	
		RaycastHit hit;
		
		int mask = (1 << 8);
		
		if(Physics.Raycast(ray, out hit, 100, mask))
		{
			hit.transform.gameObject.SendMessage("Touched", SendMessageOptions.DontRequireReceiver);
		}
	}
}
