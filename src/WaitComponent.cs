using UnityEngine;

/// <summary>
/// Wait component.
/// </summary>
public class WaitComponent : BaseComponent {

	/// <summary>
	/// Init the specified inEB.
	/// </summary>
	/// <param name="inEB">In E.</param>
	///
	public override void Init (EnemyBehavior inEB) {

		// BaseComponent inits
		base.Init(inEB);
		stateName				= "Wait";
	}
}
