/*
 * Scene-level world settings that weapons and level code read through a static instance. Awake
 * claims the instance and applies the ambient light. Timeline events from MinorWaveList step the
 * optional Light_TimeShift to its next colour, and every physics step passes windSpeed to the
 * required ParallaxManager. GetSceneName builds a level scene name from sectorId and planetId.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[RequireComponent(typeof(ParallaxManager))]
public class World : MonoBehaviour 
{
	protected static World instance;
	
	
	public static World Instance
	{
		get
		{
			// Awake sets the instance directly; the search is only a fallback for calls made
			// before any World has woken.
			if ( !instance ) instance = (World)FindObjectOfType(typeof(World));
			return instance;
		}
	}
	
	public string sectorId;
	
	public string planetId;
	
	public List<GameObject> citizenPrefabs;
	
	public float 	radius = 30.0f;
	
	public static float		atmosphereRadius = 80.0f; // Used for atmosphere offset. Keep it high, so the atmosphere is always above everything else
	
	public float		gravity = -9.8f;
	
	public Color worldAmbientLight = new Color(0.9f,0.9f,0.9f,0f);
	
	protected Light_TimeShift _worldLight;
	private ParallaxManager parallaxManager;
	
	// Wind speed pass-thru
    public float windSpeed = 0.0f;
	
	protected virtual void Awake () 
	{
		instance = this;
		
		_worldLight = GetComponent<Light_TimeShift>();
		
		RenderSettings.ambientLight = worldAmbientLight;
	}

    private void Start()
    {
        parallaxManager = GetComponent<ParallaxManager>();
    }

	protected virtual void OnEnable () 
	{
		MinorWaveList.OnTimelineEventTriggered += new MinorWaveList.OnTimelineEventTriggeredHandler(StepWorldTimeCycle);
	}
	
	protected virtual void OnDisable () 
	{
		MinorWaveList.OnTimelineEventTriggered -= new MinorWaveList.OnTimelineEventTriggeredHandler(StepWorldTimeCycle);	
	}


    protected virtual void FixedUpdate()
    {
		parallaxManager.UpdatePosition(windSpeed);
    }

    public virtual void StepWorldTimeCycle()
    {
		if(_worldLight != null && _worldLight.enabled)
		{
			_worldLight.NextColor();
		}
    }
	
	public List<GameObject> GetCitizenPrefabs()
	{
		return citizenPrefabs;
	}
	
	public string GetSceneName()
	{
		// Drops the first three characters of planetId, which must be at least three long, and
		// zero-pads a one-character remainder. planetId "ABC7" with sectorId S gives
		// "__GameLevel_S_07".
		string trueId = planetId.Remove(0, 3);
		if(trueId.Length == 1 && trueId.Length < 3)
		{
			trueId = "0" + trueId;
		}
		if(planetId.Contains("ARB"))
		{
			return ("__GameLevel_ZALVANO_" + trueId);
		}
		return ("__GameLevel_" + sectorId + "_" + trueId);
	}
}
