/*
 * Handles main-menu touches by raycasting FingerGestures positions through guiCamera against
 * physics layer 18 to find MainMenuButton colliders. Finger down presses the enabled button under
 * the finger. Finger move keeps the pressed look on whichever enabled button is under the finger
 * and releases it when the finger leaves. Finger up acts on the layer-18 button it lands on. Only
 * the play button has an action: it loads a level through the sibling PRINORIA_LevelLoadStarter
 * and sends the first run to the tutorial. On Android, the back key shows the quit message.
 */
using UnityEngine;

/// <summary>
/// Logic for the non-GUI UI displayed in PRINORIA's main menu.
/// Creates a FingerGestures event chain to handle taps
/// and poorly integrates this into the IMenu interface
/// @see PRINORIA_LevelLoadStarter
/// @see FingerGestures
/// </summary>
public class PRINORIA_MainMenu : MonoBehaviour
{
    public Camera guiCamera;

    public MainMenuButton playButton;
    public MainMenuButton rankingsButton;
    public MainMenuButton settingsButton;
    public MainMenuButton achievementsButton;
    public MainMenuButton aboutButton;

    private MainMenuButton currentlySelectedMenuButton;

    private PRINORIA_LevelLoadStarter levelLoadStarter;
    /// <summary>
    /// Awake replaces this with 1 &lt;&lt; 18 (262144), which selects layer 18 only, the same layer
    /// the finger handlers check.
    /// </summary>
    int _mainMenuLayerMask = 1 << 9;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    private void Awake()
    {
        GameSettings.Instance.Setup();
        // Must find a starter on this GameObject, because SelectMenuButton uses it without a null
        // check.
        this.levelLoadStarter = this.GetComponent<PRINORIA_LevelLoadStarter>();
        _mainMenuLayerMask = 1 << 18;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Initiate the Fingergestures events
    /// </summary>
    private void OnEnable()
    {
        FingerGestures.OnFingerDown += this.HandleFingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp += this.HandleFingerGesturesOnFingerUp;
        FingerGestures.OnFingerMove += this.HandleFingerGesturesOnFingerMove;
    }

    /// <summary>
    /// Remove listeners
    /// </summary>
    private void OnDisable()
    {
        FingerGestures.OnFingerDown -= this.HandleFingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp -= this.HandleFingerGesturesOnFingerUp;
        FingerGestures.OnFingerMove -= this.HandleFingerGesturesOnFingerMove;
        this.StopAllCoroutines();
    }

    private void HandleFingerGesturesOnFingerMove(int fingerIndex, Vector2 fingerPos)
    {
        var go = this.PickObjectFromGUICamera(fingerPos);

        if (go)
        {
            try
            {
                var menuButton = go.GetComponent<MainMenuButton>();
                if (menuButton && menuButton.enabled)
                {
                    // Switching buttons deselects the old one before selecting the new one, so
                    // only one looks pressed.
                    if (currentlySelectedMenuButton == null || menuButton.Equals(currentlySelectedMenuButton) == false)
                    {
                        if (currentlySelectedMenuButton)
                        {
                            currentlySelectedMenuButton.Deselect();
                        }

                        currentlySelectedMenuButton = menuButton;
                        currentlySelectedMenuButton.Select();
                    }
                }
                else
                {
                    //this also prevents a button getting stuck depressed when the finger
                    //slides off it onto something that is not a menu button
                    if (currentlySelectedMenuButton)
                    {
                        currentlySelectedMenuButton.Deselect();
                    }
                    currentlySelectedMenuButton = null;
                }
            }
            catch
            {
            }
        }
        else
        {
            //Finger moved off the menu plane, release the last selected button
            if(currentlySelectedMenuButton != null)
            {
                currentlySelectedMenuButton.Deselect();
                currentlySelectedMenuButton = null;
            }
        }
    }

    /// <summary>
    /// This handler acts whatever the button's enabled flag is, and it does not deselect the
    /// pressed button.
    /// </summary>
    private void HandleFingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        var go = this.PickObjectFromGUICamera(fingerPos);

        if (go && go.layer == 18)
        {
            var menuButton = go.GetComponent<MainMenuButton>();
            if (menuButton)
            {
                this.SelectMenuButton(menuButton);
            }
        }
    }

    private void HandleFingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        var go = this.PickObjectFromGUICamera(fingerPos);

        if (go && go.layer == 18)
        {
            var menuButton = go.GetComponent<MainMenuButton>();
            if (menuButton && menuButton.enabled)
            {
                this.ShowMenuButtonSelected(menuButton);

				// Remembered so the move handler can release this button if the finger slides
				// away.
				this.currentlySelectedMenuButton = menuButton;
            }
        }
    }

    private void MainMenu_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
    }

    private void ShowMenuButtonSelected(MainMenuButton inMenuButton)
    {
        inMenuButton.Select();
    }

    private void SelectMenuButton(MainMenuButton inButton)
    {
        if (inButton == this.playButton)
        {
            // A missing key marks the first run. The key is saved at once, so only that run gets
            // the tutorial destination. Later runs use whatever destination is already set on the
            // starter.
            if (PlayerPrefs.HasKey("PRINORIA_FIRST_INSTALL") == false)
            {
                PlayerPrefs.SetString("PRINORIA_FIRST_INSTALL", "Not the first run of this game.");
                PlayerPrefs.Save();

                this.levelLoadStarter.destination = GameSceneDirectory.GAMELEVEL_TUTORIAL;
            }

            this.levelLoadStarter.StartLoad();
        }
        else if(inButton == this.rankingsButton)
        {
        }
        else if (inButton == this.settingsButton)
        {
        }
        else if (inButton == this.achievementsButton)
        {
        }
        else if (inButton == this.aboutButton)
        {
        }
    }

    /// <summary>
    /// Casts the ray with no distance limit against the menu layer mask and returns the hit
    /// collider's GameObject, or null.
    /// </summary>
    public GameObject PickObjectFromGUICamera(Vector2 screenPos)
    {
        var ray = this.guiCamera.ScreenPointToRay(screenPos);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, _mainMenuLayerMask))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
    
    /// <summary>
    /// On Android Platform, handle the Back button to pop up the quit window
    /// </summary>
    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Runs only on Android, where the back button arrives as Escape.
                PlaygroundSDK.ShowQuitMessaging();
            }
        }
    }
}
