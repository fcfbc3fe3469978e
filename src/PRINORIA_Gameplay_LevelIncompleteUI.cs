/*
 * Relays the level-failed screen's restart and menu buttons as events, logging each click and
 * doing nothing more when no handler is attached.
 */
using UnityEngine;

public class PRINORIA_Gameplay_LevelIncompleteUI : MonoBehaviour 
{
	public event OnRestartHandler OnRestart;
	public event OnLevelCompleteFinishedHandler OnLevelCompleteFinished;
	
	
	public void OnRestartClicked()
	{
		Debug.Log("RESTART CLICKED");
		if( OnRestart != null )
		{
			OnRestart();
		}
	}
	
	public void OnMenuClicked()
	{
		Debug.Log("MENU CLICKED");
		if( OnLevelCompleteFinished != null )
		{
			OnLevelCompleteFinished();
		}
	}
}
