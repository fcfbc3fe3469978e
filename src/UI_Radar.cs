/*
 * Draws an off-screen radar with two indicators per enemy, one under a left container and one
 * under a right. Deploy events record the enemy and spawn both indicators from the RadarPool pool;
 * destroy and complete events despawn them through RemoveEnemy. Each LateUpdate compares the hero
 * truck's z rotation with each enemy heading and shows only the indicator on the shorter side,
 * setting its height and colour from the angle. Both indicators are hidden while the enemy is
 * visible, has escaped or is at or above the atmosphere radius.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Radar : MonoBehaviour
{
	public Camera uiCamera;
	public UI_RadarIndicator enemyUISprite;
	public UI_RadarIndicator enemyUICaptureSprite;
	/// <summary>
	/// Keyed by the enemy GameObject name. The two indicator lists use the same name with
	/// ENEMY_RADAR_PREFIX in front, so all three are added and removed together.
	/// </summary>
	public SortedList<string, EnemyBehavior> enemyDictionary;
	public SortedList<string, UI_RadarIndicator> enemyRadarDictionary_Left;
	public SortedList<string, UI_RadarIndicator> enemyRadarDictionary_Right;
	
	public Transform radarContainer_Left;
	public Transform radarContainer_Right;
	
	public Transform heroRef;
	
	public float radarUpperBounds = 0.8f;
	public float radarLowerBounds = 0.08f;
	public float opactiyFudge = .2f;
	
	private Vector2 result = Vector2.zero;
	
	private static string ENEMY_RADAR_PREFIX = "radar_";
	
	private float screenHeightMax;
	private float screenHeightMin;
	
	private float heroAngle;
	
	public delegate void OnVisibilityChangedHandler(string enemyName);
	public static event OnVisibilityChangedHandler OnVisibilityChanged;
	
	private UI_RadarIndicator activeRadarInd;
	private Transform activeTrans;
	
	private float screenYPos;
	private float percentage;
	
	private bool bypassRender;
	
	private EnemyBehavior eB;
	
	void Awake()
	{
		// The bounds are computed once from the screen height. On a 1000 pixel screen, indicators
		// stay between 80 and 800 pixels, and a later resolution change is not picked up.
		screenHeightMax = Screen.height * radarUpperBounds;
		screenHeightMin = Screen.height * radarLowerBounds;
		
		enemyDictionary = new SortedList<string, EnemyBehavior>();
		enemyRadarDictionary_Left = new SortedList<string, UI_RadarIndicator>();
		enemyRadarDictionary_Right = new SortedList<string, UI_RadarIndicator>();
		
		if (uiCamera == null)
		{
			// The fallback looks the camera up by GameObject name; GetComponent throws if no
			// object with that name exists.
			uiCamera = GameObject.Find("Gameplay_UI_Camera").GetComponent<Camera>();
		}
	}
	
	void Start()
	{
		// With no hero yet, heroRef keeps any value set in the Inspector. While it is null,
		// LateUpdate does nothing.
		if (Hero.heroRef != null)		
		{ 
			heroRef = Hero.heroRef.truckRef.transform;
		}
	}
		
	void OnEnable()
	{
		// Each subscription is removed in OnDisable, so a disabled radar receives no static events
		// and the static events stop referencing it.
		MinorWave.OnEnemyDeployed += OnEnemyDeployed;
		MinorWave.OnCaptureEnemyDeployed += OnCaptureEnemyDeployed;
		EnemyBehavior.OnEnemyDestroyed += OnEnemyDestroyed;
		AnimationStep_Capture.OnEnemyCaptureBegin += OnEnemyCaptureBegin;
		
		PRINORIA_GameController.OnLevelComplete += ShowLevelComplete;
	}
	
	void OnDisable()
	{
		MinorWave.OnEnemyDeployed -= OnEnemyDeployed;
		MinorWave.OnCaptureEnemyDeployed -= OnCaptureEnemyDeployed;
		EnemyBehavior.OnEnemyDestroyed -= OnEnemyDestroyed;
		AnimationStep_Capture.OnEnemyCaptureBegin -= OnEnemyCaptureBegin;
		
		PRINORIA_GameController.OnLevelComplete -= ShowLevelComplete;
	}
	
	void OnEnemyDeployed(EnemyBehavior enemyBehavior)
	{
		// Tracked names must be unique. A repeated name logs a warning and spawns nothing.
		if (enemyDictionary.ContainsKey(enemyBehavior.name))
		{
			Debug.LogWarning("Enemy has already been added or was never destroyed!");
			return;
		}
		
		string tmpName = enemyBehavior.name;
		enemyDictionary.Add(tmpName, enemyBehavior);
		
		Transform tmpIndr = PoolManager.Pools["RadarPool"].Spawn(enemyUISprite.transform);
		UI_RadarIndicator radInd_Left = tmpIndr.GetComponent<UI_RadarIndicator>();
		
		radInd_Left.transform.parent = radarContainer_Left;
		
		Transform tmpIndr2 = PoolManager.Pools["RadarPool"].Spawn(enemyUISprite.transform);
		UI_RadarIndicator radInd_Right = tmpIndr2.GetComponent<UI_RadarIndicator>();
		
		radInd_Right.transform.parent = radarContainer_Right;
		
		radInd_Left.Init(UI_RadarIndicator.IndicatorType.Sprite);
		radInd_Right.Init(UI_RadarIndicator.IndicatorType.Sprite);
		// Only the right indicator gets the prefab's local scale copied back after reparenting.
		radInd_Right.transform.localScale = new Vector3(enemyUISprite.transform.localScale.x, enemyUISprite.transform.localScale.y, enemyUISprite.transform.localScale.z);
		
		string tmpStrKey = ENEMY_RADAR_PREFIX + tmpName;
		radInd_Left.name = tmpStrKey;
		radInd_Right.name = tmpStrKey;
		
		enemyRadarDictionary_Left.Add(tmpStrKey, radInd_Left);
		enemyRadarDictionary_Right.Add(tmpStrKey, radInd_Right);
	}

	void OnCaptureEnemyDeployed(EnemyBehavior enemyBehavior)
	{
		// Does the same bookkeeping as OnEnemyDeployed, but with capture indicators. Their Init is
		// told which side they are on, so the left one mirrors its label. A repeated name only
		// logs.
		if (!enemyDictionary.ContainsKey(enemyBehavior.name))
		{
			enemyDictionary.Add(enemyBehavior.name, enemyBehavior);
					
			Transform tmpIndr = PoolManager.Pools["RadarPool"].Spawn(enemyUICaptureSprite.transform);
			UI_RadarCaptureIndicator radInd_Left = tmpIndr.GetComponent<UI_RadarCaptureIndicator>();
			
			radInd_Left.transform.parent = radarContainer_Left;
			tmpIndr.localScale = Vector3.one;
			
			Transform tmpIndr2 = PoolManager.Pools["RadarPool"].Spawn(enemyUICaptureSprite.transform);
			UI_RadarCaptureIndicator radInd_Right = tmpIndr2.GetComponent<UI_RadarCaptureIndicator>();
			
			radInd_Right.transform.parent = radarContainer_Right;
			
			radInd_Left.Init(UI_RadarIndicator.IndicatorType.CaptureSprite, true);
			radInd_Right.Init(UI_RadarIndicator.IndicatorType.CaptureSprite, false);
			
			radInd_Left.transform.localScale = new Vector3(1f, 1f, 1f);
			radInd_Right.transform.localScale = new Vector3(1f, 1f, 1f);
			
			string tmpStrKey = ENEMY_RADAR_PREFIX + enemyBehavior.name;
			radInd_Left.name = tmpStrKey;
			radInd_Right.name = tmpStrKey;
			
			enemyRadarDictionary_Left.Add(tmpStrKey, radInd_Left);
			enemyRadarDictionary_Right.Add(tmpStrKey, radInd_Right);
			
			// This is a per-enemy subscription; OnEnemyComplete removes it before removing the
			// enemy.
			enemyBehavior.OnEnemyComplete += OnEnemyComplete;
		}
		else
		{
			Debug.Log(enemyBehavior.name + " already in dictionary.");
		}
	}
	
	void OnEnemyCaptureBegin(string enemyName)
	{
		// Only the left list is checked, because both lists are filled and emptied with the same
		// keys.
		string tmpName = ENEMY_RADAR_PREFIX + enemyName;
		if (enemyRadarDictionary_Left.ContainsKey(tmpName))
		{
			if (enemyRadarDictionary_Left[tmpName] is UI_RadarCaptureIndicator)
			{
				(enemyRadarDictionary_Left[tmpName] as UI_RadarCaptureIndicator).ShowCapture();
				(enemyRadarDictionary_Right[tmpName] as UI_RadarCaptureIndicator).ShowCapture();
			}
			else
			{
				Debug.LogWarning("OnEnemyCaptureBegin says type is not UI_RadarCaptureIndicator");	
			}
		}
		else
		{
			Debug.LogWarning("OnEnemyCaptureBegin says " + enemyName + " is not in enemyDictionary");
		}
	}
	
	public void OnEnemyDestroyed(EnemyBehavior inEB)
	{	
		RemoveEnemy(inEB.name);	
	}
	
	public void OnEnemyComplete(EnemyBehavior inEb)
	{
		inEb.OnEnemyComplete -= OnEnemyComplete;
		RemoveEnemy(inEb.name);
	}
	
	/// <summary>
	/// Unknown names are ignored. The indicators are hidden and removed from both lists before they
	/// return to the pool.
	/// </summary>
	public void RemoveEnemy(string enemyName)
	{
		if (enemyDictionary.ContainsKey(enemyName))
		{
			enemyDictionary.Remove(enemyName);
			string tmpKey = ENEMY_RADAR_PREFIX + enemyName;
			if (enemyRadarDictionary_Left.ContainsKey(tmpKey))
			{
				GameObject tmpGo1 = enemyRadarDictionary_Left[tmpKey].gameObject;
				GameObject tmpGo2 = enemyRadarDictionary_Right[tmpKey].gameObject;
				
				enemyRadarDictionary_Left[tmpKey].ShowActive(false);
				enemyRadarDictionary_Right[tmpKey].ShowActive(false);
				
				enemyRadarDictionary_Left.Remove(tmpKey);
				enemyRadarDictionary_Right.Remove(tmpKey);
				
				PoolManager.Pools["RadarPool"].Despawn(tmpGo1.transform);
				PoolManager.Pools["RadarPool"].Despawn(tmpGo2.transform);
			}
		}
	}
	
	void ShowLevelComplete()
	{
		// Clearing the hero reference stops LateUpdate, leaving every indicator in its last state.
		heroRef = null;
	}
		
	void LateUpdate()
	{
		if (heroRef == null)
		{
			return;
		}
		
		heroAngle = heroRef.eulerAngles.z;
		bypassRender = false;
		bool showTmp = false;
		
		if (enemyDictionary == null)
		{
			return;
		}
		
		foreach (EnemyBehavior tmpBehavior in enemyDictionary.Values)
		{
			bypassRender = false;
		
			// A destroyed enemy compares equal to null in Unity and is skipped here. Its entries
			// remain until RemoveEnemy runs.
			if (tmpBehavior == null)
			{
				continue;
			}
			
			string tmpKey = ENEMY_RADAR_PREFIX + tmpBehavior.name;
			
			if (!enemyRadarDictionary_Left.ContainsKey(tmpKey) || !enemyRadarDictionary_Right.ContainsKey(tmpKey))
			{
				continue;
			}
			
			showTmp = tmpBehavior.wasChanged;
			// Raises the static event for an enemy that is visible while its wasChanged flag is
			// set.
			if (OnVisibilityChanged != null && showTmp == true && tmpBehavior.Visible)
			{
				OnVisibilityChanged(tmpBehavior.name);
			}
			
			// An enemy on screen, escaped, or at or above World.atmosphereRadius needs no radar
			// marker, so both of its indicators are hidden.
			if (tmpBehavior.Visible || tmpBehavior.DidEscape || tmpBehavior.yPos >= World.atmosphereRadius)
			{
				enemyRadarDictionary_Left[tmpKey].ShowActive(false);
				enemyRadarDictionary_Right[tmpKey].ShowActive(false);
				continue;
			}
			else
			{
				float tmpEB_angle2 = tmpBehavior.heading.eulerAngles.z;
				// result.x is 1 for the right side and -1 or 0 for the left; result.y is the
				// distance, from 0 to 180. For example, a hero at 10 and an enemy at 100 give (1,
				// 90), so percentage is 0.5.
				result = GetClosestSweepSide(heroAngle, tmpEB_angle2);
				
				//result is a percentage, 180 distance is 100, 90 distance is 50% 
				percentage = result.y / 180f;
				
				if (result.x == 1)
				{
					enemyRadarDictionary_Left[tmpKey].ShowActive(false);
					enemyRadarDictionary_Right[tmpKey].ShowActive(true);
					activeRadarInd = enemyRadarDictionary_Right[tmpKey];
				}
				else
				{
					enemyRadarDictionary_Left[tmpKey].ShowActive(true);
					enemyRadarDictionary_Right[tmpKey].ShowActive(false);
					activeRadarInd = enemyRadarDictionary_Left[tmpKey];
				}
				
				// Nearer enemies sit higher. Continuing with a 1000 pixel screen: 800 - 0.5 * 800
				// + 80 = 480. Percentage 0 gives 880, which is clamped to 800, and percentage 1
				// gives 80.
				float tmpScreenY = screenHeightMax - (percentage * screenHeightMax) + screenHeightMin;
				screenYPos = Mathf.Clamp(tmpScreenY, screenHeightMin, screenHeightMax);
				
				
				// At percentage 0.5 the intensity below is 1 - 0.7 = 0.3. Past 0.8 it goes
				// negative, and Color.Lerp in the indicators clamps that to the far colour.
				activeTrans = activeRadarInd.gameObject.transform;
				activeRadarInd.gameObject.SetActive(true);
				
				//adding in .2f because otherwise the Enemies on the radar would never fade completely out 
				//ex. If enemy was last registered 179 degrees away, they would never fade out because 179 is not 180
				activeRadarInd.ColorIntensity = 1f - (percentage + opactiyFudge);
				
				//CONVERT FROM SCREEN POS TO WORLD POS
				screenYPos = uiCamera.ScreenToWorldPoint(new Vector3(0, screenYPos, 0f)).y;
				// Only y moves, after conversion from screen pixels into the UI camera's world
				// space. x and z stay wherever the container placed the indicator.
				activeTrans.position = new Vector3(activeTrans.position.x, screenYPos, activeTrans.position.z);
			}
			
		}
	}
	
	/// <summary>
	/// Takes two eulerAngles values in degrees and returns the shorter way from angle1 to angle2: x
	/// is 1 for right and -1 for left, and y is the distance. For example, 10 to 300 goes left by
	/// 10 - 300 + 360 = 70. 300 to 10 shifts angle1 to -60 and goes right by 70, and 100 to 30 goes
	/// left by 70. Equal angles return (0, 0).
	/// </summary>
	Vector2 GetClosestSweepSide(float angle1, float angle2)
	{
		Vector2 outV = Vector2.zero;
		
		if (angle1 < angle2)
		{
			if (angle1 + 180 > angle2)
			{
				outV.x = 1;
				outV.y = angle2 - angle1;
			}
			else if ((angle1 - 180) < 0 && angle1 - 180 + 360 < angle2)
			{
				outV.x = -1;
				outV.y = (angle1 - angle2 + 360);
			}
		}
		else if (angle1 > angle2)
		{
			if (angle1 - 180 <= angle2)
			{
				outV.x = -1;
				outV.y = angle1 - angle2;
			}
			else
			{
				outV.x = 1;
				
				// Moving angle1 below zero turns the distance across 0 degrees into a plain
				// difference.
				if (angle1 + 180 > 360)
				{
					angle1 -= 360;
				}
				outV.y = angle2 - angle1;
			}
		}
		
		// The error is only logged; the value is still returned.
		if (outV.y > 180)
		{
			Debug.LogError("Angle is more than 180. Math is wrong for: angle1: " + angle1 + ", angle2: " + angle2 + " distance was " + outV.y);
		}
		
		return outV;
	}
	
	/// <summary>
	/// Logs a GetClosestSweepSide result in words, treating any x other than 1 as left.
	/// </summary>
	void PrintResult(float angle1, float angle2, Vector2 results)
	{
		string tmpStr = "Angle1: " + angle1;
		tmpStr += ", Angle2: " + angle2;
		
		if (results.x == 1)
		{
			tmpStr += ", direction is right";
		}
		else
		{
			tmpStr += ", direction is left";
		}
		
		tmpStr += ", distance from angle 1 to angle2 is " + results.y;
		Debug.Log(tmpStr); 
	}
}
