using UnityEngine;

// Keyboard input for trying out waves: the jump button makes the hero jump in full.
public class WaveTestInputController : MonoBehaviour
{
	public delegate void JumpHandler(bool isFullJump);
	public static event JumpHandler OnInitiateJump;

	void Update()
	{
		if (Input.GetButtonDown("Jump") && OnInitiateJump != null)
			OnInitiateJump(true);
	}
}
