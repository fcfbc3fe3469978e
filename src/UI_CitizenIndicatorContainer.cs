/*
 * Builds the row of figure indicators and maps enemy capture events onto them. Init destroys any
 * old figures, spawns the requested count side by side, and then reveals them one every
 * citizenDelay seconds. When a capture begins, the rightmost free figure starts its countdown and
 * is stored under the capturing enemy's id. When that capture ends, the same figure is told it was
 * saved and is released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_CitizenIndicatorContainer : MonoBehaviour {
	public Transform citizenHolder;
	public GameObject citizenUIPrefab;
	
	// Panda key
	public Color citizenOffColor, citizenOnColor, citizenOutColor;
	public Vector3 initialScaleFactor, transInScaleFactor;

	//position
	public float citizenXBuffer = 10.0f, backdropPaddingFactor = 0.5f, citizenDelay = 1.0f;
	float startXScale;
	
	// control
	public int numCitizens = 3;
	int _numCitizensActive;
	private float _startXScale;
	
	// containers
	List<UI_CitizenIndicator> citizenList = new List<UI_CitizenIndicator>();
	Dictionary<string, UI_CitizenIndicator> currentCapturingDictionary = new Dictionary<string, UI_CitizenIndicator>();
	List<UI_CitizenIndicator> capturedCitizens = new List<UI_CitizenIndicator>();
	
	public float citizenTransInTime = 1.0f;
	
	void OnEnable()
	{
		// Paired with the removals in OnDisable, so a disabled container receives no capture
		// events.
		AnimationStep_Capture.OnEnemyCaptureBegin += TakeCitizen;
		AnimationStep_Capture.OnEnemyCaptureEnd += ReturnCitizen;
	}
	
	void OnDisable()
	{
		AnimationStep_Capture.OnEnemyCaptureBegin -= TakeCitizen;
		AnimationStep_Capture.OnEnemyCaptureEnd -= ReturnCitizen;
	}
	
	IEnumerator UT_TakeCitizens()
	{
		yield return new WaitForSeconds(5);
		while(_numCitizensActive > 0)
		{
			yield return new WaitForSeconds(3);
			TakeCitizen();
		}
	}
	
	public void Init(int inCitizenCount)
	{
		numCitizens = _numCitizensActive = inCitizenCount;
		
		// comdition 'clear' panel UI
		if(citizenList != null)
		{
			for(int i = 0; i < citizenList.Count; ++i)
			{
				Destroy(citizenList[i].gameObject);
			}
		}
		citizenList = new List<UI_CitizenIndicator>();
		
		for(int i = 0; i < numCitizens; ++i)
		{
			AddCitizenIndicatorAtPosition(i);
		}
		DoTransitionIn();
	}
	
	private void AddCitizenIndicatorAtPosition(int position)
	{
		UI_CitizenIndicator citizen = NGUITools.AddChild(citizenHolder.gameObject, citizenUIPrefab.gameObject).GetComponent<UI_CitizenIndicator>();
		if(position == 0)
		{
			startXScale = citizen.GetXScale();
		}
		
		Transform citizenTrans = citizen.transform;
		citizen.Init();
		_startXScale = citizen.GetXScale();
		// Each figure sits one width plus citizenXBuffer right of the previous one. With width 40
		// and buffer 10, position 2 lands at x = 100.
		citizenTrans.localPosition = new Vector3(position*_startXScale + position*citizenXBuffer, 0.0f, 3.0f); 
		citizenList.Add(citizen);
	}
	
	private void DoTransitionIn()
	{
		StopCoroutine("TransitionIn");
		// Started by name so the StopCoroutine above can cancel an earlier reveal when Init runs
		// again.
		StartCoroutine("TransitionIn", 0);
	}
	
	private IEnumerator TransitionIn(int inStartingCitizenCount=0)
	{
		int currentCitizenCountShown = inStartingCitizenCount;
		while(currentCitizenCountShown != _numCitizensActive)
		{
			// The wait comes before every reveal, including the first.
			yield return new WaitForSeconds(citizenDelay);
			citizenList[currentCitizenCountShown].TransitionIn();
			currentCitizenCountShown++;
		}
	}
	
	private void TakeCitizen(string id)
	{
		int i = citizenList.Count-1;
		if(i >= 0)
		{
			// Scans backwards, so captures take figures from the right end of the row. If no
			// figure is free, nothing is recorded for the id.
			for(int j = i; j >=0; --j)
			{
				UI_CitizenIndicator citizen = citizenList[j];
				
				if(citizen.InUse == false && !capturedCitizens.Contains(citizen))
				{
					// A leftover entry for the same id is dropped so the Add below doesn't throw
					// on a duplicate key.
					if(currentCapturingDictionary.ContainsKey(id))
					{
						currentCapturingDictionary.Remove(id);
					}
				
					capturedCitizens.Add(citizen);
					citizen.ShowCapture(CaptureComponent.CAPTURE_TIME);
					currentCapturingDictionary.Add(id, citizen);
					
					TweenColor.Begin(citizen.gameObject, citizenTransInTime, citizenOutColor);
					return;
				}
			}
		}
	}
	
	private void ReturnCitizen(string id)
	{
		// Ids with no recorded figure are ignored.
		if(currentCapturingDictionary.ContainsKey(id))
		{
			currentCapturingDictionary[id].ShowSaved();
			// The figure leaves capturedCitizens now, but InUse stays true until its refill ends,
			// so TakeCitizen still skips it until then.
			capturedCitizens.Remove(currentCapturingDictionary[id]);
			currentCapturingDictionary.Remove(id);
		}
	}
	
	private void TakeCitizen()
	{
	}
}
