/*
 * Lays out a centred row of citizen markers, widens a backdrop sprite behind them and fades the
 * markers in one at a time. A capture-begin event claims the leftmost free marker and stores it
 * under the enemy id, so the matching capture-end event refills that same marker.
 * SetNumberOfCitizens must run first, because it fills the marker list and records the widths that
 * the transition uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PRINORIA_Gameplay_CitizenUIContainer : MonoBehaviour
{	
	public PRINORIA_Gameplay_CitizenUIIndicator citizenUIIndicatorPrefab;
	public Transform citizenHolder;
	private Transform _citizenBackRef;
	
	private float _startingBackXScale;
	
	private List<PRINORIA_Gameplay_CitizenUIIndicator> _citizenIndicatorList = new List<PRINORIA_Gameplay_CitizenUIIndicator>();
	/// <summary>
	/// Capture ids must be unique while they are held, since Dictionary.Add throws on a duplicate
	/// key.
	/// </summary>
	private Dictionary<string,PRINORIA_Gameplay_CitizenUIIndicator> _currentCapturedDictionary = new Dictionary<string, PRINORIA_Gameplay_CitizenUIIndicator>();
	
	private int _numCitizensActive = 0;
	
	public Color citizenOffColor;
	public Color citizenOnColor;
	public Color citizenOutColor;
	
	public float backgroundTimeMod = 1f;
	public float citizenDelay = 1f;
	public float citizenTransInTime = 1f;
	
	public Vector3 initialScaleFactor;
	public Vector3 transInScaleFactor;
	
	public float citizenXBuffer = 10;
	private float _startXScale;
	
	public float backdropPaddingFactor = 0.5f;
	
	public int numCitizens = 3;
	
	void OnEnable()
	{
		CaptureComponent.OnEnemyCaptureBegin	+= 	TakeCitizen;
		CaptureComponent.OnEnemyCaptureEnd	+=	ReturnCitizen;
	}
	
	void OnDisable()
	{
		CaptureComponent.OnEnemyCaptureBegin	-= 	TakeCitizen;
		CaptureComponent.OnEnemyCaptureEnd	-=	ReturnCitizen;
	}
	
	void UT_CitizenTest()
	{
		Debug.Log("Starting Unit test");
		SetNumberOfCitizens(numCitizens);
		
		StartTransitionIn();		
		
		StartCoroutine( "UT_TakeCitizens" );
		
	}
	
	IEnumerator UT_TakeCitizens()
	{
		Debug.Log("Starting removal of each citizen on a 3 second interval");
		yield return new WaitForSeconds(5f);
		
		while( _numCitizensActive > 0 )
		{
			yield return new WaitForSeconds( 3f );
			TakeCitizen();
		}
	}
	
	public void SetNumberOfCitizens( int numCitizens )
	{
		_numCitizensActive = numCitizens;
		
		_citizenBackRef = GetComponentInChildren<UISlicedSprite>().transform;
		_startingBackXScale = _citizenBackRef.localScale.x;
		
		for( int i = 0 ; i < _numCitizensActive; i++ )
		{
			//create a new one for each on the the horizontal plane
			PRINORIA_Gameplay_CitizenUIIndicator newCitizenUIIndicator = NGUITools.AddChild( citizenHolder.gameObject, citizenUIIndicatorPrefab.gameObject ).GetComponent<PRINORIA_Gameplay_CitizenUIIndicator>();
			Transform t					= newCitizenUIIndicator.transform;
			
			// All markers come from one prefab, so the width read from the last one stands for all
			// of them.
			_startXScale = newCitizenUIIndicator.GetXScale();
			
			// Markers step leftwards from the holder: width 20 and buffer 10 put three of them at
			// x 0, -30 and -60.
			t.localPosition				= new Vector3 ( -( i * _startXScale + i * citizenXBuffer ),0, 3 );
			_citizenIndicatorList.Add(newCitizenUIIndicator);
		}

		// Moving the holder right by half the row's span centres the row: 2*30/2 = 30 leaves the
		// markers at 30, 0 and -30. A second call appends more markers and shifts the holder
		// again.
		float offset = ( ( _numCitizensActive -1 )*( _startXScale + citizenXBuffer ) ) /2f;
		citizenHolder.transform.localPosition = new Vector3(citizenHolder.transform.localPosition.x + offset, citizenHolder.transform.localPosition.y, citizenHolder.transform.localPosition.z);
		
		StartTransitionIn();
	}
	
	public void StartTransitionIn()
	{
		StartCoroutine("TransitionIn");
	}
	
	IEnumerator TransitionIn()
	{
		// Backdrop width is marker width times count plus the padding twice, e.g. 20*3 + 0.5*2 =
		// 61. iTween calls UpdateBackScale by name on each step.
		float adjustedXScale = _startXScale*_numCitizensActive + backdropPaddingFactor*2f;
		iTween.ValueTo(this.gameObject,iTween.Hash("from",_startingBackXScale,"to",adjustedXScale,"time",1f,"onupdate","UpdateBackScale","easetype",iTween.EaseType.easeOutSine));
		
		int citizenShownCount = 0;
		// Each marker waits a further citizenDelay, the first one included. With no markers the
		// loop ends at once.
		while( citizenShownCount != _numCitizensActive )
		{
			yield return new WaitForSeconds( citizenDelay );
			
			_citizenIndicatorList[citizenShownCount].TransitionIn();
			citizenShownCount++;
		}
	}
	
	void TakeCitizen( string id )
	{
		// Walking from the end claims the highest index, which is the leftmost marker, and break
		// stops after one claim. If every marker is in use, nothing is stored for this id.
		for( int i = _citizenIndicatorList.Count-1 ; i >= 0; i-- )
		{
			PRINORIA_Gameplay_CitizenUIIndicator citizenIndicator = _citizenIndicatorList[i];
			if ( !citizenIndicator.InUse )
			{ 		
				Debug.Log ( "Found a good citizen indicator to use at i == " + i );
				citizenIndicator.ShowCapture( CaptureComponent.CAPTURE_TIME );
				
				//BIND IT TO THE STRING I PASSED SO THAT IT CAN RETURN TO YOU!
				_currentCapturedDictionary.Add( id, citizenIndicator );
				
				TweenColor.Begin(citizenIndicator.gameObject, citizenTransInTime, citizenOutColor );
				break;
			}
		}
	}

	void ReturnCitizen( string id )
	{
		// An id that found no free marker in TakeCitizen has nothing to refill. The marker stays in
		// use until its refill ends, not when it leaves the dictionary here.
		if( _currentCapturedDictionary.ContainsKey( id ) )
		{
			_currentCapturedDictionary[id].ShowSaved();
			_currentCapturedDictionary.Remove(id);
		}
	}

	//DEBUG ONLY
	void TakeCitizen()
	{
	}
	
	void UpdateBackScale( float inXScale )
	{
		_citizenBackRef.localScale = new Vector3(inXScale,_citizenBackRef.localScale.y,_citizenBackRef.localScale.z);
	}

	
}
