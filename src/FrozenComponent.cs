using UnityEngine;

/// <summary>
/// Frozen component.
/// </summary>
public class FrozenComponent : BaseComponent {

	/// <summary>
	/// Init the specified inEB.
	/// </summary>
	/// <param name="inEB">In E.</param>
	///
	public override void Init (EnemyBehavior inEB) {
		stateName					= "Frozen";
		
		base.Init (inEB);
	}
}

/// <summary>
/// Frozen simple.
/// </summary>
public class FrozenSimple : FrozenComponent {
	
	
}
