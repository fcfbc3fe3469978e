/*
 * On start, loads the scene at build index 1 straight away.
 */
using UnityEngine;

public class StopgapSceneTransition : MonoBehaviour 
{
	private void Start () 
	{
		Application.LoadLevel(1);	
	}
}
