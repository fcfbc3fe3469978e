/*
 * Base for movement patterns: Init stores the enemy being moved, and Translate is an overridable
 * hook that does nothing here.
 */
using UnityEngine;

public class MovementPattern : MonoBehaviour
{
	#region

	#endregion

	#region protected members

	protected EnemyBehavior _eb;

	protected float yPos = 1f;
	protected float initialYPos = 1f;

	#endregion
	
	#region class methods

	public virtual void Init(EnemyBehavior inEB)
	{
		_eb = inEB;
	}

	public virtual void Translate(float x)
	{

	}

	protected void DoTranslate()
	{

	}

	#endregion
}
