using UnityEngine;

public class UI_Manager
{
	// The Resources folder that holds the UI prefabs.
	public static string AssetTag
	{
		get { return "UI"; }
	}

	// Plays the clip backwards from where it is, or from its end when it is not playing.
	public static void PlayReverse(Animation anim, string clipName)
	{
		AnimationState state = anim[clipName];
		if (!anim.IsPlaying(clipName))
			state.time = state.length;
		state.speed = -1f;
		anim.Play(clipName);
	}

	public static void ActivateAndPlayAnimation(Animation anim, string clipName)
	{
		anim.gameObject.SetActive(true);
		AnimationState state = anim[clipName];
		if (!anim.IsPlaying(clipName))
			state.time = 0f;
		state.speed = 1f;
		anim.Play(clipName);
	}
}
