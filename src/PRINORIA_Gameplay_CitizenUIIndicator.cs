/*
 * Drives one citizen marker through three looks: a plain sprite fading to the on colour, a
 * draining fill bar while captured, and a refill back to full when saved. ShowCapture and
 * ShowSaved stop each other's coroutine by name before starting their own. InUse stays true from
 * the start of a capture until the refill has finished.
 */
using UnityEngine;
using System.Collections;

public class PRINORIA_Gameplay_CitizenUIIndicator : MonoBehaviour 
{
	private static float REFILL_TIME = 1f;
	
	public UISprite		_normalState;
	public UIFilledSprite 	_captureIndicatorForeground;
	public UISprite		_captureIndicatorBackground;
	
	private float 		_captureStartTime;
	private float 		_captureDuration;
	private float		_refillTimeStart;
	
	public Color		citizenOnColor;
	public Color		citizenOutColor;
	
	private bool		_inUse;
	public bool 		InUse{ get{return _inUse;} }
	
	/// <summary>
	/// Width of the capture background, which the container uses as this marker's spacing.
	/// </summary>
	public float GetXScale()
	{
		return _captureIndicatorBackground.transform.localScale.x;
	}
	
	//make sure that things are set up correctly to show progress
	public void Awake()
	{
		SetVisible();
	}
	
	public void TransitionIn()
	{
		TweenColor.Begin(_normalState.gameObject, REFILL_TIME, citizenOnColor );
	}
	
	public void SetVisible( bool isVisible = true )
	{
		_normalState.enabled = true;
		_normalState.color = citizenOutColor;
		_captureIndicatorForeground.enabled = false;
		_captureIndicatorBackground.enabled = false;
	}
	
	public void ShowCapture( float captureTime )
	{
		
		// A capture that arrives during an unfinished refill cancels it, and the drain starts
		// again from a full bar.
		StopCoroutine("RefillIndicator");
		
		_normalState.enabled = false;
		_captureIndicatorForeground.enabled = true;
		_captureIndicatorBackground.enabled = true;
		
		_captureDuration = captureTime;
		_captureStartTime = Time.time;
		
		_inUse = true;
		
		StartCoroutine("StartCaptureUI");
	}
	
	IEnumerator StartCaptureUI()
	{
		Debug.Log ("StartCaptureUI");
		bool keepGoing = true;
		while( keepGoing )
		{	
			// Fill drains linearly from 1 to 0: after 1 s of a 4 s capture it reads 0.75.
			float percentComplete = ( Time.time - _captureStartTime )/_captureDuration;
			if ( percentComplete >= 1 )
			{
				//completed
				_captureIndicatorForeground.fillAmount = 0;
				// At the end only the bar is hidden. The background stays visible and the marker
				// remains in use.
				_captureIndicatorForeground.enabled = false;
				
				keepGoing = false;
			}
			else
			{
				_captureIndicatorForeground.fillAmount = 1-percentComplete;
			}
			
			yield return null;
		}
	}
	
	public void ShowSaved()
	{
		Debug.Log ("ShowSaved");
		StopCoroutine("StartCaptureUI");
		
		// The bar may have been hidden when the drain ended, so it is shown again before the
		// refill.
		_captureIndicatorForeground.enabled = true;
		
		StartCoroutine("RefillIndicator");
	}
	
	IEnumerator ShowSavedUI()
	{
		Debug.Log ("ShowSavedUI");
		bool keepGoing = true;
		
		float startFillAmount = _captureIndicatorForeground.fillAmount/1f*REFILL_TIME;
		while( keepGoing )
		{
			float percentComplete = ( Time.time - _captureStartTime )/(REFILL_TIME+startFillAmount*REFILL_TIME);
			if ( percentComplete < 1 )
			{
				_captureIndicatorForeground.fillAmount = ( percentComplete );
			}
			else
			{
				_captureIndicatorForeground.fillAmount = 1;
				_normalState.enabled = true;
				_captureIndicatorForeground.enabled = false;
				_captureIndicatorBackground.enabled = false;
				
				_inUse = false;
				Debug.Log("_inUse should be true - " + _inUse);
				keepGoing = false;
			}
			
			yield return null;
		}
		

	}
	
	IEnumerator RefillIndicator()
	{
		// 1/rate is the refill duration, REFILL_TIME minus the current fill, so a refill from 0.25
		// takes 0.75 s. At full fill the rate is infinite and the loop ends after one frame.
		float rate 			= 1f/( REFILL_TIME-( _captureIndicatorForeground.fillAmount/1f) );
		float index 		= 0f;
		float startPosition = _captureIndicatorForeground.fillAmount;
		float endPosition 	= 1;
		
		while (index < 1.0) 
		{
   			 index 						+= rate * Time.deltaTime;
   			 _captureIndicatorForeground.fillAmount 	= Mathf.Lerp(startPosition, endPosition, index);
   			
			 yield return null;
		}	
		
		_captureIndicatorForeground.fillAmount = 1;
		_inUse = false;
		
		_captureIndicatorForeground.enabled = false;
		_captureIndicatorBackground.enabled = false;
		
		_normalState.enabled = true;
		_normalState.color = citizenOutColor;
		// The colour is reset to the out colour first so the fade to the on colour plays again.
		TransitionIn();
	}
}
