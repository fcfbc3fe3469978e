/*
 * Carries a source scene name and either a destination name or a pending AsyncOperation across a
 * scene change. Its GameObject is marked to survive the load, and then the loading-screen scene is
 * loaded.
 */
using UnityEngine;

public class PRINORIA_DestinationObject : MonoBehaviour 
{
	public AsyncOperation async;
	
	public string fromScene = string.Empty;
	public string destination = string.Empty;
	
	public void BeginTripToDestination( string inFromScene, string inDestination)
	{
		fromScene = inFromScene;
		destination = inDestination;
		DontDestroyOnLoad( gameObject );
		Application.LoadLevel( GameSceneDirectory.LOADING_SCREEN );
	}
	
	public void BeginTripToDestination( string fromScene, AsyncOperation async)
	{
		this.fromScene = fromScene;
		// This overload has no destination name, so it stores the fixed string "preloading"
		// instead.
		destination = "preloading";
		this.async = async;
		DontDestroyOnLoad( gameObject );
		Application.LoadLevel( GameSceneDirectory.LOADING_SCREEN );
	}
}
