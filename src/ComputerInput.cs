/*
 * Implements IInput with empty Start and Update methods, so it produces no input.
 */
using UnityEngine;

public class ComputerInput : MonoBehaviour, IInput
{
	void Start()
	{
	}

	#region PUBLIC
	public void Update(  )
	{
	}
	#endregion
}
