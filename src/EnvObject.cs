/*
 * Empty MonoBehaviour; attaching it adds no behaviour to a game object.
 */
using UnityEngine;

public class EnvObject : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
