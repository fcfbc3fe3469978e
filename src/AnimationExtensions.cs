using UnityEngine;
using System;
using System.Collections;

public static class AnimationExtensions
{
	// Plays the clip and calls onComplete once it has run its length. Without useTimeScale the clip is stepped by
	// real time, so it also runs while the game is paused.
	public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, Action onComplete)
	{
		AnimationState state = animation[clipName];
		animation.Play(clipName);
		float elapsed = 0f;
		float lastTime = Time.realtimeSinceStartup;
		while (state != null && elapsed < state.length)
		{
			yield return null;
			elapsed += useTimeScale ? Time.deltaTime : Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			if (!useTimeScale)
				state.time = Mathf.Min(elapsed, state.length);
		}
		if (onComplete != null)
			onComplete();
	}
}
