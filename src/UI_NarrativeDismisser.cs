using UnityEngine;

// Sits on the story panel shown before a level: a click dismisses it and lets gameplay begin. Once the story has been
// turned off (a restart of the level), the panel dismisses itself.
public class UI_NarrativeDismisser : MonoBehaviour
{
	public delegate void DismissHandler();
	public static event DismissHandler dismissNarrative;

	public static bool showNarrative = true;

	void Update()
	{
		if (!showNarrative)
			Dismiss();
	}

	void OnClick()
	{
		Dismiss();
	}

	void Dismiss()
	{
		gameObject.SetActive(false);
		if (dismissNarrative != null)
			dismissNarrative();
	}
}
