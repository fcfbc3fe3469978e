/*
 * Draws a play button 100 pixels above the centre; pressing it disables the button and loads the
 * LoadingScreenTest scene. The Loading label is drawn on every frame the button is not pressed.
 */
using UnityEngine;

public class PlayLevelScreen : MonoBehaviour 
{
	private bool _canPressButton = true;

    private float buttonWidth = 200;
    private float buttonHeight = 100;

    void OnGUI()
    {
        if (_canPressButton && GUI.Button(new Rect(Screen.width / 2 - buttonWidth / 2, Screen.height / 2 - 100 - buttonHeight / 2, buttonWidth, buttonHeight), "PLAY THIS LEVEL!"))
        {
            _canPressButton = false;
			Application.LoadLevel("LoadingScreenTest");
        }
        else
        {
            GUI.Label(new Rect(10, 10, 200, 100), "Loading");
        }
    }
}
