/*
 * Background layer that can reparent itself under a given transform at start, scrolls opposite to
 * the base parallax, and detaches when the camera breaks connections.
 */
using UnityEngine;

public class Parallax_LevelBackground : Parallax
{
	public Transform toParentTo;
	
	void OnEnable()
	{
		PRINORIA_GameCamera.OnBreakConnections += OnBreakConnections;
	}
	
	void OnDisable()
	{
		PRINORIA_GameCamera.OnBreakConnections -= OnBreakConnections;	
	}
	
	public override void Start()
	{
		if(toParentTo)
		{
			transform.parent = toParentTo;
			transform.localRotation = Quaternion.Euler( 0, 180, 0);	
		}
		
		base.Start();
	}
	
	public override void UpdateHorizontalPosition(float horizontalUpdate, float inWindSpeed)
	{
		// Negating the update reverses the scroll direction, and passing zero drops wind speed
		// entirely.
		base.UpdateHorizontalPosition(-horizontalUpdate, 0);
	}

	
	void OnBreakConnections()
	{
		transform.parent = null;	
	}
}
