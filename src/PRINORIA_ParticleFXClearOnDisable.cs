/*
 * Clears this object's particle effect whenever the component is disabled.
 */
using UnityEngine;

public class PRINORIA_ParticleFXClearOnDisable : MonoBehaviour {

	/// <summary>
	/// When true, child particle systems are cleared too.
	/// </summary>
	public bool includeChildren = true;

	public void OnDisable()
	{
		particleSystem.Clear (includeChildren);
	}

	
}
