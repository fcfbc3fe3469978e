using UnityEngine;

// A button that asks the game to pause when it is clicked.
public class Pauser : MonoBehaviour
{
	public delegate void OnPauseHandler();
	public static event OnPauseHandler OnPause;

	void OnClick()
	{
		if (OnPause != null)
			OnPause();
	}
}
