using UnityEngine;

/// <summary>
/// Reveal component.
/// </summary>
public class RevealComponent : BaseComponent
{
	/// <summary>
	/// Init the specified inEB.
	/// </summary>
	/// <param name="inEB">In E.</param>
	///
	public override void Init (EnemyBehavior inEB) {

		// BaseComponent inits
		base.Init(inEB);
		stateName				= "Reveal";
	}
}
