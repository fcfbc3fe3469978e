/*
 * Moves a player body that jumps, is launched by thrusting obstacles and is pulled by a gravity
 * attractor. Jump requests arrive through static input events into DoJump, which only sets flags.
 * Step, called from outside, turns those flags into velocity, strips sideways local motion and
 * then applies the attractor. Collision callbacks keep counters of ground contacts and of left and
 * right side contacts, and a thrusting top obstacle sets a launch that the next Step uses. A
 * planet gravity beacon event replaces the attractor that Step uses.
 */
using UnityEngine;



public class HeroPhysics : PlayerGravityBody 
{
	#region EVENTS
	public delegate void OnHeroPhysicsHitHandler();
	public event OnHeroPhysicsHitHandler OnHeroPhysicsHit;

	public delegate void OnHeroPhysicsTriggerEnterHandler(Collider other);
	public event OnHeroPhysicsTriggerEnterHandler OnHeroPhysicsTriggerEnter;

	public delegate void OnHeroGravitySideHitBeginHandler(PRINORIAObstacle.CollisionFace cFace);
	public static event OnHeroGravitySideHitBeginHandler OnHeroGravitySideHitBegin;

	public delegate void OnHeroGravitySideHitEndHandler(PRINORIAObstacle.CollisionFace cFace);
	public static event OnHeroGravitySideHitEndHandler OnHeroGravitySideHitEnd;

	public delegate void OnHeroGravityTopHitBeginHandler();
	public static event OnHeroGravityTopHitBeginHandler OnHeroGravityTopHitBegin;

	public delegate void OnHeroGravityTopHitEndHandler();
	public static event OnHeroGravityTopHitEndHandler OnHeroGravityTopHitEnd;
	#endregion
	
	/// <summary>
	/// Number of current contacts with the right face of side obstacles; it goes up on enter and
	/// down on exit.
	/// </summary>
	protected int m_Right;
	public int Right { get { return m_Right; } }
	
	protected int m_Left;
	public int Left { get { return m_Left; } }
	
	protected bool m_StartJump;

	/// <summary>
	/// These weights multiply m_JumpSpeed, so a full jump uses the whole base speed and a partial
	/// one uses 0.7 of it.
	/// </summary>
	public float FULL_JUMP_AMT = 1f, PARTIAL_JUMP_AMT = .7f;

	protected float m_JumpWeight = 1;
	
	public bool Launched 
	{
		get
		{
			return m_isLaunched;
		}
	}
	
	public bool StartJump {get {return m_StartJump;}}
	
	/// <summary>
	/// True whenever no ground or top-obstacle contact is counted, whether or not a jump was
	/// requested.
	/// </summary>
	public bool Jumping {get {return m_Grounded == 0;}}
	
	protected float m_thrustForce;
	public float ThrustForce {get { return m_thrustForce;}}
	
	protected bool m_isLaunched = true;
	
	private Transform _animationRoot;
	private float _currentSpeed;
	Vector3 startAngle = Vector3.zero;
	/// <summary>
	/// When true, a jump sets its full velocity in one Step; when false, Step uses the timed ramp
	/// over JUMP_DURATION instead.
	/// </summary>
	bool instantJump = true;

	float jumpStartTime;
	public float JUMP_DURATION = .5f;
	Quaternion defaultTruckAnimRot;
	
	/// <summary>
	/// Handlers are added here and removed in OnDisable, so a disabled hero gets no jump input or
	/// beacon changes from these static events.
	/// </summary>
	void OnEnable()
	{
		PlanetGravityAttractor.OnPlanetGravityBeacon +=OnPlanetGravityBeacon;

		PRINORIA_GameplayUIManager.OnInitiateJump += DoJump;
		WaveTestInputController.OnInitiateJump += DoJump;
	}
	
	void OnDisable()
	{
		PlanetGravityAttractor.OnPlanetGravityBeacon -=OnPlanetGravityBeacon;

		PRINORIA_GameplayUIManager.OnInitiateJump -= DoJump;
		WaveTestInputController.OnInitiateJump -= DoJump;
	}

	int layerMask = 1 << 10;


	#region PUBLIC
	/// <summary>
	/// Caches the animation root and its rotation at the time of the call; animationRoot must be
	/// non-null because its rotation is read at once.
	/// </summary>
	public void Init(Transform animationRoot)
	{
		_animationRoot = animationRoot;
		defaultTruckAnimRot = _animationRoot.rotation;
	}


	/// <summary>
	/// Sets m_Jumping only when at least one contact is counted, but updates the weight even in
	/// mid-air; the next jump that Step performs uses that weight.
	/// </summary>
	protected void DoJump(bool isFullJump)
	{
		if(Grounded >= 1)
		{
			m_Jumping = true;

			AudioManager.PlayAudio(AudioManager.AudioState.Truck_Jump);
		}


		if(isFullJump)
		{
			m_JumpWeight = FULL_JUMP_AMT;
		} else {
			m_JumpWeight = PARTIAL_JUMP_AMT;
		}
	}
	
	protected void DoLaunch()
	{
		if(Grounded >= 1)
		{
			m_isLaunched = true;
		}
	}

	/// <summary>
	/// Rotates x and y about the z axis by angle degrees and keeps z, e.g. (1, 0, 5) rotated by 90
	/// gives about (0, 1, 5).
	/// </summary>
	Vector3 RotateVector2D(Vector3 oldDirection, float angle)
	{
		float tmpX = oldDirection.x * Mathf.Cos(angle * Mathf.Deg2Rad) - oldDirection.y * Mathf.Sin(angle * Mathf.Deg2Rad);
		float tmpY = oldDirection.x * Mathf.Sin(angle * Mathf.Deg2Rad) + oldDirection.y * Mathf.Cos(angle * Mathf.Deg2Rad);
		float tmpZ = oldDirection.z;

		return new Vector3(tmpX, tmpY, tmpZ);
	}
	
	public void Step(float inSpeed)
	{


		// A pending launch replaces the velocity with the stored thrust along local up, and the
		// thrust is then cleared so it applies only once.
		if (m_isLaunched)
		{
			if (m_Jumping)
			{
				m_Jumping = false;
			}

//start going UP at high speed using thrust

			rigidbody.velocity = transform.up * m_thrustForce;

			m_thrustForce = 0;
			m_isLaunched = false;
		}
		
		if(m_StartJump)
		{
			// Ramp progress from 0 to 1 over JUMP_DURATION, e.g. 0.25 s into a 0.5 s jump gives
			// 0.5, so upward speed is half of m_JumpSpeed times the weight.
			float percent = (Time.time - jumpStartTime) / JUMP_DURATION;
			Debug.Log("percent == " + percent);
			if(percent <= 1f)
			{
				rigidbody.velocity = transform.up * (m_JumpSpeed * m_JumpWeight * percent);
				Debug.Log("post: this.rigidbody.velocity == " + rigidbody.velocity);
				
				float yVel = transform.InverseTransformDirection(rigidbody.velocity).y;
				Debug.Log("yVel " + yVel + "angular velocity " + rigidbody.angularVelocity);

			}
			else {
				// Once the duration has passed, the ramp stops setting velocity and the body is
				// left to the attractor.
				m_StartJump = false;
				m_Jumping = false;
			}
			
		}
		else if(m_Jumping)
		{
			// The jump flag is cleared in the same Step, so one request sets the velocity once.
			if (instantJump)
			{

				rigidbody.velocity = transform.up * (m_JumpSpeed * m_JumpWeight);
				m_Jumping = false;
				
				startAngle = transform.up;
			}
			else {
				// Records the start time; the ramp branch above runs from the following Step on.
				jumpStartTime = Time.time;
				m_StartJump = true;
			}

		}
		

		// Zeroes the local x part of the velocity, so the body moves only in its local y-z plane,
		// e.g. local (2, 3, 4) becomes (0, 3, 4).
		Vector3 xLockVel = transform.InverseTransformDirection(rigidbody.velocity);
		xLockVel.x = 0;
		rigidbody.velocity = transform.TransformDirection(xLockVel);


		
		if (m_Attractor != null)
		{
			m_Attractor.Attract(this);
			
			// While any side contact is counted, the attractor is applied a second time in this
			// Step.
			if (m_Left > 0 || m_Right > 0)
			{
				m_Attractor.Attract(this);
			}
		}
	}
	#endregion


	
	#region COLLISIONS
	/// <summary>
	/// The tag decides the kind of contact; any SideObstacle or TopObstacle must carry a
	/// PRINORIAObstacle component, because its fields are read directly.
	/// </summary>
	protected override void OnCollisionEnter(Collision c)
	{
		if (c.gameObject.tag == "Ground")
		{
			m_Grounded++;
			AudioManager.PlayAudio(AudioManager.AudioState.Truck_Land);
		}
		else if (c.gameObject.tag == "SideObstacle")
		{
			PRINORIAObstacle prinoriaObstacle = c.gameObject.GetComponent<PRINORIAObstacle>();
			// Top faces on side obstacles are not counted.
			switch (prinoriaObstacle.collisionFace)
			{
				case PRINORIAObstacle.CollisionFace.Left:
					m_Left++;
					break;
				
				case PRINORIAObstacle.CollisionFace.Right:
					m_Right++;
					break;
			}
		}
		else if (c.gameObject.tag == "TopObstacle")
		{
			PRINORIAObstacle prinoriaObstacle = c.gameObject.GetComponent<PRINORIAObstacle>();
			
			// A thrusting top obstacle sets a launch that the next Step turns into upward
			// velocity.
			if(prinoriaObstacle.Thrusting)
			{
				m_isLaunched = true;
				
				m_thrustForce = prinoriaObstacle.thrustForce;
			}

			upTrans = c.transform;

			Debug.Log(c.transform);

			// Top obstacles count as ground, so DoJump allows a jump while standing on them.
			m_Grounded++;
		}
	}


	Transform upTrans;





	protected void OnTriggerEnter(Collider other)
	{
		if(OnHeroPhysicsTriggerEnter != null)
		{
			OnHeroPhysicsTriggerEnter(other);
		}
	}

	protected override void OnCollisionExit(Collision c)
	{
		if (c.gameObject.tag == "Ground")
		{
			// Ground exits never take the counter below zero.
			if (m_Grounded > 0)
			{
				m_Grounded--;
			}
		}
		else if (c.gameObject.tag == "SideObstacle")
		{
			PRINORIAObstacle prinoriaObstacle = c.gameObject.GetComponent<PRINORIAObstacle>();
			switch (prinoriaObstacle.collisionFace)
			{
				case PRINORIAObstacle.CollisionFace.Left:
					m_Left--;
					break;
				
				case PRINORIAObstacle.CollisionFace.Right:
					m_Right--;
					break;
				
				case PRINORIAObstacle.CollisionFace.Top:
					break;
			}
		}
		else if (c.gameObject.tag == "TopObstacle")
		{
			// upTrans is cleared only when leaving the same obstacle it was set from, so touching
			// another top obstacle does not erase it.
			if(c.transform == upTrans)
			{
				upTrans = null;
			}
			m_Grounded--;
		}
	}
	#endregion




	
	#region EVENTS
	void ApplyThrust(float thrustForce)
	{
		m_thrustForce = thrustForce;
	}

	void NoteRightCollisionEnter()
	{
		m_Right++;
	}

	void NoteRightCollisionExit()
	{
		m_Right--;
	}

	void NoteLeftCollisionEnter()
	{
		m_Left++;
	}

	void NoteLeftCollisionExit()
	{
		m_Left--;
	}

	/// <summary>
	/// Replaces the attractor that Step uses; if the new value is null, Step skips attraction.
	/// </summary>
	void OnPlanetGravityBeacon(FauxGravityAttractor inAttractor)
	{
		m_Attractor = inAttractor;
	}
	#endregion
}
