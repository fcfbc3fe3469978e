/*
 * On Start, begins an additive asynchronous load of the GameLevel_TEMPLATE scene. It samples the
 * load progress every 0.2 seconds for the on-screen label and destroys its own game object once
 * the load is done.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour 
{
    private bool _isLoadComplete = false;
    private float _loadProgress;
    
    private float buttonWidth = 200;
    private float buttonHeight = 100;

    // Use this for initialization
    void Start() 
	{
        StartLevelAdditiveSyncLoad();
    }
    
    // Update is called once per frame
    void Update() 
	{
    }

    void OnGUI()
    {
        // The button and the label share one centred rect; on a 1024x768 screen it sits at x 412,
        // y 334, size 200x100.
        if (_isLoadComplete && GUI.Button(new Rect(Screen.width / 2 - buttonWidth / 2, Screen.height / 2 - buttonHeight  / 2, buttonWidth, buttonHeight), "RDY CAP'N"))
        {
            _isLoadComplete = false;
        }
        else
        {
            GUI.Label(new Rect(Screen.width / 2 - buttonWidth / 2, Screen.height / 2 - buttonHeight / 2, buttonWidth, buttonHeight), "Loading: " + _loadProgress);
        }
    }

    public void StartLevelAdditiveSyncLoad()
    {
		Debug.Log("StartLevelAdditiveSyncLoad");
        StartCoroutine("DoLoadLevelAdditiveAsync");
    }

    public IEnumerator DoLoadLevelAdditiveAsync()
    {
		Debug.Log("DoLoadLevelAdditiveAsync");
		AsyncOperation async = Application.LoadLevelAdditiveAsync("GameLevel_TEMPLATE");
        while (async.progress != 1)
        {
            _loadProgress = async.progress;
            // The label can lag the real progress by up to this 0.2-second wait.
            yield return new WaitForSeconds(0.2f);
        }
        yield return async;

		Debug.Log("Loading complete");

        CancelInvoke();

        // The loaded scene was added alongside the current one, so destroying this object removes
        // only the loading screen.
        DestroyImmediate(gameObject);
    }
}
