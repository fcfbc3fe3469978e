/*
 * Reads the destination left by the previous scene, loads that level additively and animates a
 * progress slider. Start shows a random tip and adds the black-bar prefab under anchor. It then
 * takes the destination from the PRINORIA_DestinationObject and destroys that object. The
 * coroutine picks the async operation, starts music chosen by the destination name, and eases the
 * slider until it is nearly full. It then plays the cherry animation, clears isLoading, raises
 * OnLoadComplete and destroys this object. The static isLoading flag is true from the start of the
 * load and is also cleared on disable.
 */
using System.Collections;
using Random = UnityEngine.Random;

using UnityEngine;

/// The loading screen for rollin crusade
///
/// Begins integration here, but not yet complete on a bigger scale
public class PRINORIA_LoadingScreen : MonoBehaviour
{
    public delegate void OnLoadCompleteHandler();

    public static event OnLoadCompleteHandler OnLoadComplete;

    public static bool isLoading = false;

    private string _destination;
    private PRINORIA_DestinationObject _destObj;

    public UISlider progressIndicator;
    public Animation cherryDropAnimation;
    public UILabel tipsLabel;
    public GameObject anchor;

    private float _loadProgress;

    // Use this for initialization
    private void Start()
    {
        if (tipsLabel != null)
        {
            tipsLabel.text = GameSettings.Instance.GetRandomTip().ToLower();
        }

        //the sector should always have a black bar UI object parented to it to add anamorphic blacks
        var blackBar = Resources.Load<GameObject>(UI_Manager.AssetTag + "/Sector_UI_Blackbars");
        if(blackBar != null) NGUITools.AddChild(anchor, blackBar);

        try
        {
            // If no object is found, the next line throws, and the catch below logs that nothing
            // was retained.
            _destObj = (PRINORIA_DestinationObject)FindObjectOfType(typeof(PRINORIA_DestinationObject));
            _destination = _destObj.destination;

            Destroy(_destObj.gameObject);

            if (_destination != string.Empty)
            {
                this.StartLevelAdditiveASyncLoad();
            }
        }
        catch
        {
            Debug.LogError("No PRINORIA_DestinationObject retained from previous scene");
        }
    }

    public void StartLevelAdditiveASyncLoad()
    {
        PRINORIA_LoadingScreen.isLoading = true;
        this.StartCoroutine("DoLoadLevelAdditiveAsync");
    }

    private void OnDisable()
    {
        PRINORIA_LoadingScreen.isLoading = false;
    }

    public IEnumerator DoLoadLevelAdditiveAsync()
    {
        Time.timeScale = 1.0f;

        AsyncOperation async;

        // For "preloading", the code reuses an operation the destination object already started
        // instead of starting a new load.
        if (this._destination == "preloading" && this._destObj.async != null)
        {
            async = this._destObj.async;
        }
        else
        {
            async = Application.LoadLevelAdditiveAsync(this._destination);
        }

        if (this._destination.Contains("__GameLevel"))
        {
            AudioManager.PlayMusic(AudioManager.MusicState.Gameplay, 0.1f);
        }
        else if (this._destination.Contains("__Sector"))
        {
            AudioManager.PlayMusic(AudioManager.MusicState.SectorMap, 0.1f);
        }

        // Each pass runs 4 SmoothStep steps of 0.03 s while loading, or 20 once done, each moving
        // the slider 30% of the way by smoothstep toward progress. For example, from 0 toward 1
        // the first step gives 0.3²×(3−0.6) = 0.216. The loop ends at 0.99 or above.
        while (progressIndicator.sliderValue != 1)
        {
            var iterator = 4;

            if(async.isDone == false && progressIndicator.sliderValue <= 1f)
            {
                iterator = 4;
            }
            else
            {
                iterator = 20;
            }

            while (iterator > 0)
            {
                progressIndicator.sliderValue = Mathf.SmoothStep(progressIndicator.sliderValue, async.progress, 0.3f);
                iterator--;
                yield return new WaitForSeconds(0.03f);
            }

            if (progressIndicator.sliderValue >= 0.99f)
            {
                break;
            }
            yield return new WaitForSeconds(0.03f);
        }

        this.CancelInvoke();

        // Setting the time to the clip length makes Play show the clip at its last frame.
        cherryDropAnimation["LoadingCherryOnTop"].time = cherryDropAnimation["LoadingCherryOnTop"].length;
        cherryDropAnimation.Play();

        yield return new WaitForSeconds(0.15f);
        
        PRINORIA_LoadingScreen.isLoading = false;

        // Signal that the operation is done
        if (OnLoadComplete != null)
        {
            OnLoadComplete();
        }

        // Destroying this GameObject also ends this coroutine.
        DestroyImmediate(this.gameObject);
    }
}
