using UnityEngine;

// A button that asks the game to resume when it is clicked.
public class Resumer : MonoBehaviour
{
	public delegate void OnResumeHandler();
	public static event OnResumeHandler OnResume;

	void OnClick()
	{
		if (OnResume != null)
			OnResume();
	}
}
