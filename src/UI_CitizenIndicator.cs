/*
 * Runs one population figure's sprites: an idle sprite tinted between two colours, and a countdown
 * foreground fill over a background. ShowCapture shows the countdown sprites and drains the fill
 * over the capture time. ShowSaved stops the drain and refills the fill, then restores the idle
 * sprite and fades it in again. InUse stays true from capture start until the refill ends.
 */
using UnityEngine;
using System.Collections;

public class UI_CitizenIndicator : MonoBehaviour {
	// sprites involved
	public bool InUse { get { return _inUse; } }
	
	public UISprite _normalState;
	public UIFilledSprite _captureIndicatorForeground;
	public UISprite _captureIndicatorBackground;
	public AnimationClip transitionInAnimation;
	// tracking 
	float _captureStartTime, _captureDuration, _refillTimeStart;
	private static float REFILL_TIME = 1.0f;
	
	public float GetXScale()
	{
		return _captureIndicatorBackground.transform.localScale.x;
	}
	
	public void Awake()
	{
		SetVisible();
	}
	
	public void TransitionIn()
	{
		// Tweens from the current tint, which is citizenOutColor after SetVisible or a refill, to
		// citizenOnColor over REFILL_TIME seconds.
		TweenColor.Begin(_normalState.gameObject, REFILL_TIME, citizenOnColor);
		
		if(transitionInAnimation != null)
		{
			animation.Play(transitionInAnimation.name);
		}
	}
	
	public Color citizenOnColor;
	public Color citizenOutColor;
	
	public void Init()
	{
		this.gameObject.transform.localScale = Vector3.zero;
	}
	
	public void SetVisible(bool isVisible = true)
	{
		_normalState.enabled = true;
		_normalState.color = citizenOutColor;
		_captureIndicatorForeground.enabled = false;
		_captureIndicatorBackground.enabled = false;
	}
	
	public void ShowCapture(float captureTime)
	{
		// StopCoroutine by name only stops coroutines started by name, so both coroutines here are
		// started with a string.
		StopCoroutine("RefillIndicator");
		_normalState.enabled = false;
		_captureIndicatorForeground.enabled = true;
		_captureIndicatorBackground.enabled = true;
		
		_captureDuration = captureTime;
		_captureStartTime = Time.time;
		
		_inUse = true;
		StartCoroutine("StartCaptureUI");
	}
	
	private IEnumerator StartCaptureUI()
	{
		bool keepGoing = true;
		while(keepGoing)
		{
			// With a 4-second capture, 1 second in gives 0.25 and a fill of 0.75. At 4 seconds the
			// foreground hides at zero.
			float percentComplete = (Time.time - _captureStartTime) / _captureDuration;
			
			if(percentComplete >= 1)
			{
				_captureIndicatorForeground.fillAmount = 0;
				_captureIndicatorForeground.enabled = false;
				keepGoing = false;
			}
			else
			{
				_captureIndicatorForeground.fillAmount = 1 - percentComplete;
			}
			
			yield return null;
		}
	}
	private bool _inUse;
	
	public void ShowSaved()
	{
		StopCoroutine("StartCaptureUI");
		_captureIndicatorForeground.enabled = true;
		StartCoroutine("RefillIndicator");
	}
	
	private IEnumerator ShowSavedUI()
	{
		bool keepGoing = true;
		
		float startFillAmount = (((_captureIndicatorForeground.fillAmount / 1.0f)) * REFILL_TIME);
		
		while(keepGoing)
		{
			float percentComplete = (Time.time - _captureStartTime) / (REFILL_TIME + (startFillAmount*REFILL_TIME));
			
			if(percentComplete < 1)
			{
				_captureIndicatorForeground.fillAmount = percentComplete;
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
	
	private IEnumerator RefillIndicator()
	{
		// The fill climbs at one full sprite per REFILL_TIME. From 0.4, rate is 1/0.6, so index
		// reaches 1 after 0.6 seconds while Lerp moves the fill from 0.4 to 1.
		float rate = 1.0f/(REFILL_TIME - (_captureIndicatorForeground.fillAmount/1.0f));
		float index = 0.0f;
 
		float startPosition = _captureIndicatorForeground.fillAmount;
		float endPosition = 1;
 
		while (index < 1.0f)
		{
			index += rate * Time.deltaTime;
			_captureIndicatorForeground.fillAmount = Mathf.Lerp(startPosition, endPosition, index);
			yield return null;
		}
		
		// Snaps to exactly 1, since the last Lerp step may stop short, then frees the figure and
		// dims its idle sprite.
		_captureIndicatorForeground.fillAmount = 1;
		_inUse = false;
		_captureIndicatorForeground.enabled = false;
		_captureIndicatorBackground.enabled = false;
		_normalState.enabled = true;
		_normalState.color = citizenOutColor;
		
		TransitionIn();
	}
}
