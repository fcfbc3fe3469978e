using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween is currently playing
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
