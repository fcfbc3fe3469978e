/*
 * Keeps a radar of live enemies. Deploy events add each enemy's transform and a new NGUI blip to
 * ordered dictionaries. Capture-type enemies get an animated blip that is also listed in a capture
 * dictionary, and capture events start or stop that animation. Every LateUpdate the radar
 * counter-rotates against the hero's z angle and each blip is placed from its enemy's world
 * position. Enemies that escape lose their blip at once, defeated ones two seconds later.
 */
using UnityEngine;
using System.Collections.Specialized;

public class PRINORIA_Gameplay_Radar : MonoBehaviour 
{
	/// <summary>
	/// Maps enemy name to Transform. LateUpdate pairs the i-th entry here with the i-th entry of
	/// enemyRadarDictionary by position, so both are added to in the same order.
	/// </summary>
	public OrderedDictionary	enemyDictionary;
	public OrderedDictionary	enemyRadarDictionary;
	/// <summary>
	/// Holds the same blip objects as enemyRadarDictionary, but only for capture-type enemies.
	/// </summary>
	public OrderedDictionary 	enemyCaptureRadarDictionary;
	public UISprite 			enemyUISprite;
	public UISpriteAnimation 	enemyUICaptureSprite;
	
	public Texture 				sphere;
	public Texture				cube;
	public Texture				cone;
	public Texture				cylinder;
	public Texture				radarBG;
	public Transform			centerObject;
	public Transform 			heroRef;	
	public Transform 			radarRef;
	
	/// <summary>
	/// Converts world units to radar units: at the default 0.2, an enemy 10 units out sits 2 units
	/// from the radar centre.
	/// </summary>
	public float 				mapScale		= 0.2f;
	
	public string 				sphereTag 		= "Sphere";
	public string 				cubeTag 		= "Cube";
	public string 				coneTag 		= "Cone";
	public string 				cylinderTag 	= "Cylinder";
	
	private float 				radarPaddingX 	= 5f;
	private float 				radarPaddingY 	= 5f;
	
	/// <summary>
	/// A blip's key and name are this prefix plus the enemy name. Capture events pass the bare
	/// enemy name and add the prefix themselves.
	/// </summary>
	private static string 		ENEMY_RADAR_PREFIX = "radar_";
	
	/// <summary>
	/// The dictionaries are created in Awake, which runs before OnEnable subscribes, so no event
	/// handler meets a null dictionary.
	/// </summary>
	void Awake()
	{
		enemyDictionary 			= new OrderedDictionary();
		enemyRadarDictionary 		= new OrderedDictionary();
		enemyCaptureRadarDictionary = new OrderedDictionary();
	}
	
	void Start()
	{
		heroRef = Hero.heroRef.transform;
	}

	void OnEnable()
	{
		MinorWave.OnEnemyDeployed			+=	OnEnemyDeployed;
		MinorWave.OnCaptureEnemyDeployed	+=	OnCaptureEnemyDeployed;
		EnemyBehavior.OnEnemyDestroyed		+=	OnEnemyDestroyed;
		
		CaptureComponent.OnEnemyCaptureBegin += OnEnemyCaptureBegin;
		CaptureComponent.OnEnemyCaptureSuccess += OnEnemyCaptureSuccess;
	}
	
	void OnDisable()
	{
		MinorWave.OnEnemyDeployed			-=	OnEnemyDeployed;
		MinorWave.OnCaptureEnemyDeployed	-=	OnCaptureEnemyDeployed;
		EnemyBehavior.OnEnemyDestroyed		-=	OnEnemyDestroyed;
		
		CaptureComponent.OnEnemyCaptureBegin -= OnEnemyCaptureBegin;
		CaptureComponent.OnEnemyCaptureSuccess -= OnEnemyCaptureSuccess;
	}
	
	private void OnEnemyDeployed( EnemyBehavior enemyBehavior )
	{
		// Reused names are logged and skipped, since OrderedDictionary.Add throws on a duplicate
		// key.
		if ( enemyDictionary.Contains( enemyBehavior.name ) )
		{
			Debug.LogError ( "Enemy has already been added or was never destroyed!" );
		}
		else
		{
			string enemyName = enemyBehavior.name;
			enemyDictionary.Add( enemyName, enemyBehavior.transform);
			
			// As a child of radarRef, the blip turns with the radar's counter-rotation.
			UISprite newBlip = NGUITools.AddChild( radarRef.gameObject, enemyUISprite.gameObject).GetComponent<UISprite>();
			newBlip.MakePixelPerfect();

			newBlip.transform.localPosition = new Vector3(newBlip.transform.localPosition.x, newBlip.transform.localPosition.y+3, newBlip.transform.localPosition.z);
			
			newBlip.name = ENEMY_RADAR_PREFIX + enemyName;
			enemyRadarDictionary.Add( newBlip.name, newBlip);
		}
	}
	
	//SAME CODE, JUST ADDITIONAL DICTIONARY FLAGGING IT CAPTURE
	private void OnCaptureEnemyDeployed( EnemyBehavior enemyBehavior )
	{
		if ( enemyCaptureRadarDictionary.Contains( ENEMY_RADAR_PREFIX + enemyBehavior.name ) )
		{
			Debug.LogError ( "Capturing enemy has already been added or was never destroyed!" );
		}
		else
		{
			string enemyName = enemyBehavior.name;
			enemyDictionary.Add( enemyName, enemyBehavior.transform);
			
			//HACK - I USED A CUSTOMIZED NGUI CLASS, AND STUPID C# DOESN'T GIVE IT A STATIC CONSTRUCTOR SO THIS IS SUCK BALLS
			//BUT WORKS! 
			WelralinUISpriteAnimation newBlip = NGUITools.AddChild( radarRef.gameObject, enemyUICaptureSprite.gameObject).GetComponent<WelralinUISpriteAnimation>();
			
			//off by default
			newBlip.framesPerSecond = 0;
			
			newBlip.MakePixelPerfect();

			newBlip.transform.localPosition = new Vector3(newBlip.transform.localPosition.x, newBlip.transform.localPosition.y+3, newBlip.transform.localPosition.z);
			
			string newName = ENEMY_RADAR_PREFIX + enemyName;
			newBlip.name = newName;
			
			enemyRadarDictionary.Add( newName, newBlip);
			// The same object is stored under the same key in both dictionaries: the radar one for
			// drawing, the capture one for animation and removal.
			enemyCaptureRadarDictionary.Add( newName, newBlip);
			
			Debug.Log("created new capturing sprite animation blip with name " + newName + ", value == " + newBlip );
		}
	}
	
	private void OnEnemyCaptureBegin( string enemyName )
	{
		Debug.Log ( "enemy is capturing");
		
		string blipName = ENEMY_RADAR_PREFIX + enemyName;
		// Only capture-type enemies have an entry here; others are ignored.
		if( enemyCaptureRadarDictionary.Contains( blipName ) )
		{
			WelralinUISpriteAnimation uiSpriteAnimation = (WelralinUISpriteAnimation)enemyCaptureRadarDictionary[blipName];
			
			//start at frame 0 in the animation - yes I can tell you precisely what this state is
			uiSpriteAnimation.GotoAndStop(0 , true);
			// Restarts from frame 0 and plays at 6 frames a second while the capture runs.
			uiSpriteAnimation.framesPerSecond = 6;
		}
	}
	
	public void OnEnemyCaptureSuccess( string enemyName )
	{
		Debug.Log("OnEnemyCaptureSuccess");
	
		string blipName = ENEMY_RADAR_PREFIX + enemyName;		
		if( enemyCaptureRadarDictionary.Contains( blipName ) )
		{
			WelralinUISpriteAnimation uiSpriteAnimation = (WelralinUISpriteAnimation)enemyCaptureRadarDictionary[blipName];
			
			//start at frame 0 in the animation - yes I can tell you precisely what this state is
			uiSpriteAnimation.GotoAndStop(0 , true);
			// Goes back to frame 0 and stops; the blip stays until its enemy is removed.
			uiSpriteAnimation.framesPerSecond = 0;
		}
	}
	
	//REMOVE THE ENEMY
	public void RemoveEnemy( string enemyName)
	{
		
		// An unknown name is logged and nothing changes.
		if ( enemyDictionary.Contains( enemyName ) )
		{
			// Capture blips leave both blip dictionaries, while other blips leave only the radar
			// one. DestroyImmediate removes the object within this call.
			enemyDictionary.Remove( enemyName );
			
			//THIS IS DELETING THE CAPTURE ANIMATION RADAR BLIP!
			if( enemyCaptureRadarDictionary.Contains( ENEMY_RADAR_PREFIX + enemyName ) )
			{
				enemyRadarDictionary.Remove( ENEMY_RADAR_PREFIX + enemyName );
				
				WelralinUISpriteAnimation captureSprite = (WelralinUISpriteAnimation)enemyCaptureRadarDictionary[ ENEMY_RADAR_PREFIX + enemyName ];
				enemyCaptureRadarDictionary.Remove( ENEMY_RADAR_PREFIX + enemyName );
				
				Object.DestroyImmediate( captureSprite.gameObject );
			}
			else
			{
				UISprite eBlip = (UISprite)enemyRadarDictionary[ENEMY_RADAR_PREFIX + enemyName];
				enemyRadarDictionary.Remove(ENEMY_RADAR_PREFIX + enemyName);
				
				Object.DestroyImmediate( eBlip.gameObject );
			}
			
		}
		else
		{
			Debug.LogError ( "Radar says this enemy: " + enemyName + " does not exist in it's enemyDictionary.");
		}
	}
	
	//WHEN AS ENEMY FAILS
	public void OnEnemyDestroyed( EnemyBehavior inEB )
	{
		//THE ONES THAT ESCAPE FIRE OWN EVENT! :)
		if( inEB.DidEscape )
		{
			RemoveEnemy( inEB.name );
		}
		else
		{
			// Defeated enemies run DefeatEnemy, started by name with the enemy's name as its
			// argument, so the blip lingers for two seconds.
			StartCoroutine( "DefeatEnemy", inEB.name );			
		}
	}
	
	private System.Collections.IEnumerator DefeatEnemy( string enemyName )
	{
		//INITIALLY KILL THIS
		if( enemyDictionary.Contains( enemyName ) )
		{
			// The enemy entry and its blip's entries go at once, so that the dictionaries stay
			// paired and the name is free again; the blip stays where it is until the wait ends.
			enemyDictionary.Remove( enemyName );
		}
		
		//COPY PASTED BECAUSE I'VE SEPARATED IT FROM THE ABOVE CALL! :D
		if( enemyCaptureRadarDictionary.Contains( ENEMY_RADAR_PREFIX + enemyName ) )
		{
			WelralinUISpriteAnimation captureSprite = (WelralinUISpriteAnimation)enemyCaptureRadarDictionary[ ENEMY_RADAR_PREFIX + enemyName ];
			enemyCaptureRadarDictionary.Remove( ENEMY_RADAR_PREFIX + enemyName );
			enemyRadarDictionary.Remove( ENEMY_RADAR_PREFIX + enemyName );
			//WAIT A WHILE
			yield return new WaitForSeconds(2f);
			Object.DestroyImmediate( captureSprite.gameObject );
		}
		else
		{
			UISprite eBlip = (UISprite)enemyRadarDictionary[ENEMY_RADAR_PREFIX + enemyName];
			enemyRadarDictionary.Remove(ENEMY_RADAR_PREFIX + enemyName);
			
			yield return new WaitForSeconds(2f);
			Object.DestroyImmediate( eBlip.gameObject );
		}
	}
	
	
	
	
	
	
	private void OnDestroy()
	{
		heroRef = null;
		
		if ( enemyDictionary != null )
		{
			enemyDictionary = null;
		}
		
		if ( enemyRadarDictionary != null )
		{
			enemyRadarDictionary = null;
		}
	}
	
	private void LateUpdate()
	{
		// Rotating the parent by the negated hero z angle turns every blip with it.
		radarRef.eulerAngles = new Vector3( 0, 0, -heroRef.eulerAngles.z );
		for ( int i = 0; i < enemyDictionary.Count; i++ ) 
		{
			drawBlip((Transform)enemyDictionary[i], ((MonoBehaviour)enemyRadarDictionary[i]).gameObject.transform);
		}
	}
	
	private void drawBlip( Transform eTrans, Transform eBlip )
	{		
		Vector3 enemyVector 	= Vector3.zero;
		// The radar centre is the world origin; only the enemy's position is used.
		Vector3 directionVector = eTrans.position;
		
		// Distance is full 3D, so height adds to the radius even though the angle uses only x and
		// y.
		float distanceFromCenter= Vector3.Distance(enemyVector, directionVector );
		float dirX 				= enemyVector.x - directionVector.x;
		float dirY 				= enemyVector.y + directionVector.y;
		// Trace for (10,0,0): dirX is -10 and dirY is 0, atan2 gives -90, minus 270 gives -360, so
		// cos 1 and sin 0 place it at (10,0). For (0,10,0) the angle is -270 and it lands at
		// (0,10), so world x and y directions are kept.
		float theAngle 			= Mathf.Atan2( dirX, dirY ) * Mathf.Rad2Deg - 270;
		float newXPos 			= distanceFromCenter * Mathf.Cos( theAngle * Mathf.Deg2Rad);
		float newYPos 			= distanceFromCenter * Mathf.Sin( theAngle * Mathf.Deg2Rad);
		
		
		
		//NEW - ORIENT PROPER SIZE
		newXPos *= mapScale;
		newYPos *= mapScale;
		
		//WE DON'T NEED SCREEN ADJUSTMENTS OR ANYTHING ELSE, SINCE IT SCALES PROPERLY ON SIZE! :D	
		eBlip.localPosition = new Vector3( newXPos, newYPos, 0 );	
	}
}
