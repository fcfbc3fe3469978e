/*
 * Radar indicator for an enemy awaiting capture, made of an arrow, a citizen sprite and a help
 * label under one sprite container. Init resets it to a plain arrow each time it is taken from the
 * pool. ShowCapture switches it to a pulsing capture state, after which ColorIntensity stops
 * changing its colours. ShowActive shows or hides all three parts together.
 */
using UnityEngine;

public class UI_RadarCaptureIndicator : UI_RadarIndicator
{
	public GameObject spriteContainer;
	public UISprite _arrowSprite;
	public UISprite _citizenSprite;
	public UILabel _helpLabel;
	
	public Vector3 startScale;
	public Vector3 endScale;
	
	public float scaleTweenTime = .3f;
	public float colorTweenTime = .4f;
	public Color toColor = Color.yellow;
	
	private bool _capturing = false;
	
	/// <summary>
	/// Recorded in Awake before any mirroring, so Init can negate x from the unmirrored value on
	/// every reuse.
	/// </summary>
	private Vector3 helpScale = Vector3.zero;
	
	public void Awake()
	{
		if (_citizenSprite == null || _arrowSprite == null || _helpLabel == null)
		{
			Debug.LogError("Sprites need to be set in RadarCaptureIndicator prefab.");
		}
		else
		{
			helpScale = _helpLabel.transform.localScale;
		}
	}
	
	public  void Init(IndicatorType inType, bool isLeft)
	{
		Init(inType);
		
		//These need to rotated back because they are children of the rotating spriteContainer
		if (isLeft)
		{
			_helpLabel.transform.localScale = new Vector3(-helpScale.x, helpScale.y, helpScale.z);
		}
		// Clearing the flag lets a reused instance take distance colours again after an earlier
		// capture.
		_capturing = false;
		_citizenSprite.enabled = false;
		_helpLabel.enabled = false;
		
	}
	
	public override float ColorIntensity
	{
		set
		{
			// While capturing, the pulse tweens own the colours, so distance updates are ignored.
			if (_capturing)
			{
				return;
			}
			Color tmpColor = Color.Lerp(farColor, nearColor, value);
			
			_helpLabel.color = tmpColor;
			_citizenSprite.color = tmpColor;

				
			_arrowSprite.color = tmpColor;
		}
	}
	
	public void ShowCapture()
	{
		_capturing = true;
		
		Color tmpColor;
		
		tmpColor = nearColor;
		
		
		_helpLabel.color = tmpColor;
		_citizenSprite.color = tmpColor;
	
		_arrowSprite.color = tmpColor;
		
		// The scale and colour tweens run in ping-pong style. The container pulses between
		// startScale and endScale, and the arrow, citizen sprite and label between nearColor and
		// toColor.
		spriteContainer.transform.localScale = startScale;
		
		TweenScale tmpTween = TweenScale.Begin(spriteContainer, scaleTweenTime, endScale);
		tmpTween.style = UITweener.Style.PingPong;
		
		TweenColor tmpColorTween = TweenColor.Begin(_arrowSprite.gameObject, colorTweenTime, toColor);
		tmpColorTween.style = UITweener.Style.PingPong;
		
		_citizenSprite.enabled = true;
		TweenColor tmpColorTween2 = TweenColor.Begin(_citizenSprite.gameObject, colorTweenTime, toColor);
		tmpColorTween2.style = UITweener.Style.PingPong;
		
		_helpLabel.enabled = true;
		TweenColor tmpColorTween3 = TweenColor.Begin(_helpLabel.gameObject, colorTweenTime, toColor);
		tmpColorTween3.style = UITweener.Style.PingPong;
	}
	
	public override void ShowActive(bool isActive)
	{
		_active = isActive;
		if (_active) 
		{
			_arrowSprite.gameObject.SetActive(true); 
			_citizenSprite.gameObject.SetActive(true);
			_helpLabel.gameObject.SetActive(true);
		}
		else 
		{
			_arrowSprite.gameObject.SetActive(false);
			_citizenSprite.gameObject.SetActive(false);
			_helpLabel.gameObject.SetActive(false);
		}
	}
}
