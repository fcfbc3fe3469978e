/*
 * Base screen that, while enabled, listens for the loading screen's load-complete event and the
 * settings' setup-complete event. On load complete it sets _hasLoaded and stops listening for load
 * events; subclasses override the handlers.
 */
using UnityEngine;

public class PRINORIA_Screen : MonoBehaviour
{
	protected bool _hasLoaded = false;
	
	protected virtual void Start () 
	{
	}
	
	protected virtual void OnEnable()
	{
		PRINORIA_LoadingScreen.OnLoadComplete += OnLevelLoadComplete;
		GameSettings.OnSetupComplete += OnSetupComplete;
	}
	
	protected virtual void OnDisable()
	{
		PRINORIA_LoadingScreen.OnLoadComplete -= OnLevelLoadComplete;
		GameSettings.OnSetupComplete -= OnSetupComplete;
	}

    protected virtual void OnLevelLoadComplete()
	{
		// Also removed in OnDisable; removing a handler that is not subscribed does nothing in C#.
		PRINORIA_LoadingScreen.OnLoadComplete -= OnLevelLoadComplete;
		_hasLoaded = true;
	}

	
	protected virtual void OnSetupComplete()
	{
	}
}
