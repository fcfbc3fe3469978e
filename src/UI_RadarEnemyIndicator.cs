/*
 * Plain radar indicator drawn by the UISprite on its own GameObject. ColorIntensity blends the
 * sprite between the far and near colours, and ShowActive hides it by deactivating that
 * GameObject.
 */
using UnityEngine;

public class UI_RadarEnemyIndicator : UI_RadarIndicator
{
	protected UISprite _uiSprite;
	
	public override void Init(IndicatorType inType)
	{
		base.Init(inType);
		// If no sprite is found, an empty UISprite is added, so later ColorIntensity and
		// ShowActive calls still have a target.
		_uiSprite = GetComponent<UISprite>();
		if (_uiSprite == null)
		{
			Debug.LogWarning("No UISprite was found. Will create an empty component just in case as a fallback");
			_uiSprite = gameObject.AddComponent<UISprite>();
		}
		else
		{
			_uiSprite.MakePixelPerfect();
		}
	}
	
	public override float ColorIntensity
	{
		set
		{
			_uiSprite.color = Color.Lerp(farColor, nearColor, value);
		}
	}
	
	public override void ShowActive(bool isActive)
	{
		_active = isActive;
		if (_active)
		{
			_uiSprite.gameObject.SetActive(true);
		}
		else
		{
			_uiSprite.gameObject.SetActive(false);
		}
	}
}
