/*
 * Turns FingerGestures touch input into static gameplay events and drives the pause,
 * level-complete, game-over and codex panels. Each touch is hit-tested against GUI-camera
 * colliders and matched by reference to the throttle, jump and fire buttons, which become hero
 * speed calls, jump requests or weapon events. Menu changes go through OnMenuContextRequest, which
 * raises a resume, restart or pause notification and then calls SetMenuContext to show the new
 * panel and hide the old one. Touch handlers stay registered only while the context is MenuClose.
 * Start must run before any touch handler, because the movement paths call heroRef.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// PRINORIA_Gameplay user interface manager.
/// 
/// Add script to the main gameplay GUI empty game object.
/// </summary>
public class PRINORIA_GameplayUIManager : MonoBehaviour
{
    #region events

    /// <summary>
    /// Signatures for the static events below. A subscriber must match the parameter list exactly.
    /// </summary>
    public delegate void OnDirectionButtonPressedHandler();
    public delegate void OnDragBegin_WeaponDelegateHandler(Vector3 fingerPos);
    public delegate void OnDragEnd_WeaponDelegateHandler();
    public delegate void OnDragMove_WeaponDelegateHandler(Vector3 fingerPos);
    public delegate void OnFingerDownDefault_WeaponDelegateHandler();
    public delegate void OnFingerDown_WeaponDelegateHandler(Vector3 tapPosition);
    public delegate void OnFingerStationary_WeaponDelegateHandler(Vector3 fingerPos);
    public delegate void OnFingerUpDefault_WeaponDelegateHandler();
    public delegate void OnFingerUp_WeaponDelegateHandler();
    public delegate void OnInitiateJumpHandler(bool isFullJump);
    public delegate void OnInputNonUITapHandler(Vector2 fingerPosition);
    public delegate void OnLevelCompleteHandler(bool didWin);
    public delegate void OnNextWaveRequestedHandler();
    public delegate void OnNotifyEventHandler();
    public delegate void OnShowLevelCompleteHandler();
    public delegate void OnTapDefault_WeaponDelegateHandler();
    public delegate void OnTap_WeaponDelegateHandler(Vector3 tapPosition);
    public delegate void OnUpdateHandler(float dt);


    /// <summary>
    /// Occurs when on update.
    /// </summary>
    public static event OnUpdateHandler OnUpdate;

    // Requests level summary to be shown
    public static event OnShowLevelCompleteHandler OnShowLevelComplete;

    /// <summary>
    ///  Relays to game manager the level has been completed
    /// </summary>
    public static event OnLevelCompleteHandler OnLevelComplete;

    /// <summary>
    /// The flag is true when a finger goes down on the jump button or drags onto it. It is false
    /// for a single tap on it.
    /// </summary>
    public static event OnInitiateJumpHandler OnInitiateJump;
    /// <summary>
    /// The pressed events are raised from SetMoveDirection each time a throttle engages, before the
    /// hero's speed is set.
    /// </summary>
    public static event OnDirectionButtonPressedHandler OnLeftMovePressed;
    public static event OnDirectionButtonPressedHandler OnRightMovePressed;
    public static event OnDirectionButtonPressedHandler OnLeftMoveReleased;
    public static event OnDirectionButtonPressedHandler OnRightMoveReleased;

    /// <summary>
    /// Relayed from the UI to the weapon 
    /// </summary>
    public static event OnDragMove_WeaponDelegateHandler OnDragMove_Weapon;
    public static event OnDragBegin_WeaponDelegateHandler OnDragBegin_Weapon;
    public static event OnDragEnd_WeaponDelegateHandler OnDragEnd_Weapon;
    public static event OnTap_WeaponDelegateHandler OnTap_Weapon;
    /// <summary>
    /// Raised only for a single tap that lands on the fire button.
    /// </summary>
    public static event OnTapDefault_WeaponDelegateHandler OnTapDefault_Weapon;
    public static event OnFingerDown_WeaponDelegateHandler OnFingerDown_WeaponWithPosition;
    public static event OnFingerUp_WeaponDelegateHandler OnFingerUp_Weapon;
    /// <summary>
    /// The down event fires when a finger touches or drags onto the fire button. The up event fires
    /// when that same finger lifts.
    /// </summary>
    public static event OnFingerDownDefault_WeaponDelegateHandler OnFingerDownDefault_Weapon;
    public static event OnFingerUpDefault_WeaponDelegateHandler OnFingerUpDefault_Weapon;
    /// <summary>
    /// Raised from the drag handler when a drag leaves the fire button. The finger still owns the
    /// weapon until it lifts.
    /// </summary>
    public static event OnFingerUpDefault_WeaponDelegateHandler OnFingerDragOut_Weapon;
    /// <summary>
    /// Carries the finger's position projected onto the z = 0 plane through the main camera, not
    /// the GUI camera.
    /// </summary>
    public static event OnFingerStationary_WeaponDelegateHandler OnFingerStationary_Weapon;
    /// <summary>
    /// These notification events are raised by NotifyOnResume, NotifyOnRestart and NotifyOnPause,
    /// and by the next-wave button.
    /// </summary>
    public static event OnNotifyEventHandler OnNotifyResumeRequest;
    public static event OnNotifyEventHandler OnNextWaveRequested;
    public static event OnNotifyEventHandler OnNotifyRestartRequest;
    public static event OnNotifyEventHandler OnNotifyPauseRequest;

    //Relays non part of UI
    public static event OnInputNonUITapHandler OnInputNonUITap;

    #endregion
    
    #region Variables
    // Speed the throttle bar rises / descends
    const float BAR_UPDATESPEED			= 0.08f;

    // Max amount of time allowed between throttle release and jump button
    const float THROTTLE_RELEASE_TIMELIMIT = 0.37f;

    // Max distance for a throttle swipe to activate a jump
    const float JUMPSWIPE_THRESHOLD		= 500.0f;

    // Minimum distance required for a throttle swipe to set initial speed
    const float SPEEDSWIPE_THRESHOLD   = 8.0f;

    // Singleton to allow communication with the Weapon GUI
    public static PRINORIA_GameplayUIManager Instance					= null;

    /// <summary>
    /// Created in InitPrefabs and shown by HandleOnNotEnoughSK with a freshly computed message.
    /// </summary>
    Alert_NotEnoughSK NotEnoughSKAlert;
    
    /// <summary>
    /// Parent for every panel and tutorial popup created at runtime. It must be assigned before the
    /// component is first enabled.
    /// </summary>
    public GameObject anchor;

    /// <summary>
    /// These buttons are compared by reference with the object a raycast hits, so each must be the
    /// GameObject that carries the collider.
    /// </summary>
    public GameObject leftThrottleButton;
	public GameObject rightThrottleButton;
	public GameObject jumpButtonGO;
	public GameObject fireButtonGO;

	/// <summary>
	/// Filled with the citizen count sent by BuildingManager.OnCitizensCounted.
	/// </summary>
	public UI_CitizenIndicatorContainer citizenUI;

	private List<UI_CitizenIndicator> citizenUIList;
	
	public Color cruiseColor;
	
	/// <summary>
	/// Used for all button hit tests and for GetWorldPosFromGUICamera.
	/// </summary>
	public Camera guiCamera;
	
	/// <summary>
	/// Set at wave-complete cooldown or through WasLastWave. OnNextWaveButtonClick reads it to
	/// choose the level summary or the next wave.
	/// </summary>
	private bool _wasLastWave;
	/// <summary>
	/// Set to true when the summary is shown or level complete finishes, and to false at the start
	/// of the game-over delay. Its value is passed to OnLevelComplete.
	/// </summary>
	private bool _didWin;
	
	/// <summary>
	/// Taken from Hero.heroRef in Start and cleared in OnDisable.
	/// </summary>
	private Hero heroRef;
    
    // Pause menu
    UI_PauseMenu pausePanel;
	
	/// <summary>
	/// Handed to the pause panel in InitPrefabs as its confirm overlay.
	/// </summary>
	UI_AreYouSure confirmOverlay;

	UI_CodexCard enemyCodex;
	
	/// <summary>
	/// Reinitialised each time Init runs.
	/// </summary>
	public PRINORIA_Gameplay_WeaponUI weaponUI;
	public PRINORIA_Gameplay_WaveCompleteUI waveCompleteUI;
	
    public UI_Gameplay_ObjectivePopup objectivePopup;
	/// <summary>
	/// Created from a prefab in InitPrefabs. Its finished and restart events are wired to this
	/// manager there.
	/// </summary>
	PRINORIA_Gameplay_LevelCompleteUI levelCompleteUI;
    /// <summary>
    /// Played on this object's legacy Animation component, and only when a clip with the same name
    /// exists there. The in clip plays at Init and the out clip plays when level complete is shown.
    /// </summary>
    public AnimationClip transitionIn;
    public AnimationClip transitionOut;

	/// <summary>
	/// The level-failed panel. Its restart event calls ReloadLevel.
	/// </summary>
	GameObject levelFailedMenu;
    
    /// <summary>
    /// Fetched from this same GameObject in Init, so it stays null until OnGameplayStart has fired.
    /// </summary>
    PRINORIA_LevelLoadStarter _levelLoadStarter;
    
    #region CODEX CONTENT
    /// <summary>
    /// Held by OnNewEnemyFound until the delayed ShowCodex runs. ShowCodex then clears the details.
    /// </summary>
    EnemyBehavior.EnemyType currentEnemyType;
    EnemyDetails currentEnemyDetails;


    #endregion

    /// <summary>
    /// Gates only the Android back button in Update.
    /// </summary>
    public bool canPause = true;
    bool codexOn = false;

    #region MOVE CONTROLS
    /// <summary>
    /// Each flag is 1 while its throttle is engaged and 0 otherwise. Hero speed is released from a
    /// button only when both flags are 0.
    /// </summary>
    int m_LeftButton = 0;
    int m_RightButton = 0;

    // Throttle UI swipe support

    GameObject lastTappedGameObject = null;

    float _percentSpeed;

    /// <summary>
    /// The object under the dragging finger at the previous drag move. Comparing against it detects
    /// entering and leaving a control.
    /// </summary>
    GameObject lastDragGO;

    int _drivingFingerIndex = -1;

    /// <summary>
    /// Read and written only through LastFingerDown, which logs every write.
    /// </summary>
    int _lastFingerDown = -1;

    /// <summary>
    /// MenuClose means normal gameplay with touch input registered. This is the starting state.
    /// </summary>
    PRINORIA_Gameplay_UIRequest.MenuContext currentMenuContext = PRINORIA_Gameplay_UIRequest.MenuContext.MenuClose;

    #endregion
    // Dialog Controls
    private Dictionary<string, GameObject> dialogPopups = new Dictionary<string, GameObject>();

    #endregion

    /// <summary>
    /// The Android back key toggles between Pause and MenuClose. In any other context, such as
    /// GameOver or LevelComplete, the key is ignored.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && canPause)
        {
            if (currentMenuContext == PRINORIA_Gameplay_UIRequest.MenuContext.Pause)
            {
                OnMenuContextRequest(PRINORIA_Gameplay_UIRequest.MenuContext.MenuClose);
            }
            else if (currentMenuContext == PRINORIA_Gameplay_UIRequest.MenuContext.MenuClose)
            {
                OnMenuContextRequest(PRINORIA_Gameplay_UIRequest.MenuContext.Pause);
            }
        }
    }

    /// <summary>
    /// Write-only, so other code can set the flag without reading it.
    /// </summary>
    public bool WasLastWave {
        set {
            this._wasLastWave = value;     
        }
    }

    public int LastFingerDown {
        get {
            return _lastFingerDown;
        }
        set {
            Debug.Log("setting _lastFingerDown to value of " + value);
            _lastFingerDown = value;
        }
    }
    
    // Subscribe to user input
    void OnEnable()
    {
        // pausePanel is set only by InitPrefabs, so disabling and re-enabling the component does
        // not create the panels again.
        if (pausePanel == null) InitPrefabs();
        PlayerLoadout.OnNotEnoughSK += HandleOnNotEnoughSK;
        RegisterTouchEvents();
        Hero.OnForceThrottleUpdate += StartSlowdown;
        Hero.OnJumpComplete += OnHeroJumpComplete;
        PRINORIA_GameController.OnGameplayStart += Init;
        PRINORIA_GameController.OnWaveCompleteCoolDownBegin += OnWaveCompleteCoolDownBegin;
        PRINORIA_GameController.OnLevelComplete += ShowLevelComplete;
        PRINORIA_GameController.OnPlayerLose += HandleOnPlayerLose;
        PRINORIA_Gameplay_UIRequest.OnMenuContextRequest += OnMenuContextRequest;
        BuildingManager.OnCitizensCounted += OnCitizensCounted;
        PRINORIA_Gameplay_WaveCompleteUI.OnNextWaveButtonClick += OnNextWaveButtonClick;
        TutorialWave_Condition.OnTutorialDialogPopup += HandleOnTutorialDialogPopup;
        TutorialWave_Condition.OnConditionDialogDismiss += HandleOnTutorialDialogDismiss;
        EnemyCatalog.OnNewEnemyFound += OnNewEnemyFound;
    }

    /// <summary>
    /// Tracks one popup per dialog name. A second request for a name that is still tracked returns
    /// null, so the caller must handle null.
    /// </summary>
    private UI_TutorialPopup HandleOnTutorialDialogPopup(string dialogName, Transform dialogPrefab) {
        if(dialogPopups.ContainsKey(dialogName)) {
            return null;
        }
        
        // The prefab is instantiated under anchor. The dictionary keeps the instance until a
        // dismiss for the same name arrives.
        GameObject ui_tutorial_go = NGUITools.AddChild(anchor, dialogPrefab.gameObject);
        dialogPopups.Add(dialogName, ui_tutorial_go);
        UI_TutorialPopup dialog = ui_tutorial_go.GetComponent<UI_TutorialPopup>();
        return dialog;
    }

    /// <summary>
    /// Dismissing only forgets the name, so the same dialog can be created again. The popup
    /// GameObject itself is not destroyed here.
    /// </summary>
    private void HandleOnTutorialDialogDismiss(string dialogName) {
        Debug.Log("HandleOnTutorialDialogDismiss");
        if(dialogPopups.ContainsKey(dialogName)) {
            dialogPopups.Remove(dialogName);
        }
        else {
            Debug.LogWarning("Tutorial dialog key not found: " + dialogName);
        }
    }

    /// <summary>
    /// Each panel is loaded from Resources under the folder named by UI_Manager.AssetTag and
    /// parented to anchor.
    /// </summary>
    void InitPrefabs() {
        NotEnoughSKAlert = NGUITools.AddChild(anchor, Resources.Load<GameObject>(UI_Manager.AssetTag + "/Alert_NeedMoreSK")).GetComponent<Alert_NotEnoughSK>();
        pausePanel = NGUITools.AddChild(anchor, Resources.Load<GameObject>(UI_Manager.AssetTag + "/UI_PausePanel")).GetComponent<UI_PauseMenu>();
		levelCompleteUI = NGUITools.AddChild(anchor, Resources.Load<GameObject>(UI_Manager.AssetTag + "/UI_LevelComplete")).GetComponent<PRINORIA_Gameplay_LevelCompleteUI>();
		levelFailedMenu = NGUITools.AddChild(anchor, Resources.Load<GameObject>(UI_Manager.AssetTag + "/UI_LevelIncomplete"));
		confirmOverlay = NGUITools.AddChild(anchor, Resources.Load<GameObject>(UI_Manager.AssetTag + "/UI_AreYouSure")).GetComponent<UI_AreYouSure>();
		enemyCodex = NGUITools.AddChild(anchor, Resources.Load<GameObject>(UI_Manager.AssetTag + "/UI_CodexCard")).GetComponent<UI_CodexCard>();
        // The pause panel's references are set only after both it and the confirm overlay exist.
        pausePanel.manager = this;
        pausePanel.confirm = confirmOverlay;
		levelCompleteUI.OnLevelCompleteFinished += HandleOnLevelCompleteFinished;
		levelCompleteUI.OnRestart += HandleRestart;
		levelFailedMenu.GetComponent<PRINORIA_Gameplay_LevelIncompleteUI>().OnRestart += this.ReloadLevel; 
    }

    /// <summary>
    /// The label text is recomputed every time before the alert is activated.
    /// </summary>
    private void HandleOnNotEnoughSK() {
        NotEnoughSKAlert.messageLabel.text = SKPurchaseCalculator.GetPurchaseString();
        NotEnoughSKAlert.gameObject.SetActive(true);
    }
	
	/// <summary>
	/// The current _didWin is reported first. The Restart context then raises the restart
	/// notification and reloads the level through NotifyOnRestart.
	/// </summary>
	public void HandleRestart()
    {
        Debug.Log("HANDLE RESTART");
        if(OnLevelComplete != null) {
            OnLevelComplete(_didWin);
        }
		OnMenuContextRequest(PRINORIA_Gameplay_UIRequest.MenuContext.Restart);
        // On the default level, the narrative is suppressed for the reload.
        if(Galaxy.CurrentPlanetData.id == GameSettings.Instance.GetDefaultLevel()) {
            UI_NarrativeDismisser.showNarrative = false;
        }
	}

	/// <summary>
	/// The level-complete panel reports it has finished. The panel is hidden, a win is reported,
	/// and the sector map scene is loaded.
	/// </summary>
	private void HandleOnLevelCompleteFinished()
	{
        SetLevelCompleteUI(false);
        _didWin = true;
        if(OnLevelComplete != null) {
            OnLevelComplete(_didWin);
        }
		_levelLoadStarter.destination = GameSceneDirectory.SECTOR_MAP;
		_levelLoadStarter.StartLoad();
	}
	
	private void HandleOnLevelIncompleteFinished()
	{
		throw new Exception("Level incomplete not yet implemented!");
	}

    private void RelayGameLevelOver(bool didWin) {

    }
	
	/// <summary>
	/// The coroutine is started by name, so StopAllCoroutines in OnDisable cancels a pending game
	/// over.
	/// </summary>
	private void HandleOnPlayerLose()
	{
        StartCoroutine("DoGameOverWaitDelay");
	}
	
    void Start()
    {
        // Instance and heroRef are first set here rather than in OnEnable. TappableManager is
        // reset at scene start.
        heroRef = Hero.heroRef;
        Instance = this; 
        TappableManager.Reset();
    }

    // Function used to setup variables needed to reset the level
    public void Init()
    {
        // Runs on PRINORIA_GameController.OnGameplayStart. It hides every panel that exists,
        // reinitialises the weapon UI and plays the intro transition.
        Debug.Log("GAMEPLAY UI INIT");
        _levelLoadStarter = this.gameObject.GetComponent<PRINORIA_LevelLoadStarter>();
        if (pausePanel) pausePanel.gameObject.SetActive(false);
        if (weaponUI != null) weaponUI.Init();
		if (levelCompleteUI != null) levelCompleteUI.gameObject.SetActive(false);
        if (levelFailedMenu) levelFailedMenu.gameObject.SetActive(false);
        // Each guard checks that the Animation component, the clip and a state with that clip's
        // name all exist before playing.
        if (animation != null && transitionIn != null && animation[transitionIn.name] != null) {
            animation.Play(transitionIn.name);
        }
    }

    
    /// <summary>
    /// _didWin is cleared immediately. After 1.5 s the GameOver context pauses the game and shows
    /// the failed menu, and then the loser music starts.
    /// </summary>
    IEnumerator DoGameOverWaitDelay() {
        _didWin = false;
        yield return new WaitForSeconds(1.5f);
        OnMenuContextRequest(PRINORIA_Gameplay_UIRequest.MenuContext.GameOver);
        AudioManager.PlayMusic(AudioManager.MusicState.Loser, 0.1f);
    }

    #region Destruction

    void OnDisable()
    {

        PlayerLoadout.OnNotEnoughSK -= HandleOnNotEnoughSK;
        DeRegisterTouchEvents();
		Hero.OnForceThrottleUpdate -= StartSlowdown;
		Hero.OnJumpComplete -= OnHeroJumpComplete;
        PRINORIA_GameController.OnGameplayStart -= Init;
        PRINORIA_GameController.OnWaveCompleteCoolDownBegin -= OnWaveCompleteCoolDownBegin;
        PRINORIA_GameController.OnLevelComplete -= ShowLevelComplete;
		PRINORIA_GameController.OnPlayerLose -= HandleOnPlayerLose;
		BuildingManager.OnCitizensCounted -= OnCitizensCounted;
		PRINORIA_Gameplay_UIRequest.OnMenuContextRequest -= OnMenuContextRequest;
		heroRef = null;
		PRINORIA_Gameplay_WaveCompleteUI.OnNextWaveButtonClick -= OnNextWaveButtonClick;
        TutorialWave_Condition.OnTutorialDialogPopup -= HandleOnTutorialDialogPopup;
        TutorialWave_Condition.OnConditionDialogDismiss -= HandleOnTutorialDialogDismiss;
        EnemyCatalog.OnNewEnemyFound -= OnNewEnemyFound;
        // Cancels the game-over delay coroutine if it is still waiting.
        StopAllCoroutines();
    }
    #endregion 

    #region Touch Events

    /// <summary>
    /// Handlers are removed before being added, so repeated calls, such as after the codex or on
    /// each MenuClose, never subscribe twice.
    /// </summary>
    private void RegisterTouchEvents()
    {
        DeRegisterTouchEvents();
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnFingerStationary += FingerGestures_OnFingerStationary;
    }

    private void DeRegisterTouchEvents()
    {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        FingerGestures.OnFingerStationary -= FingerGestures_OnFingerStationary;
    }

    #endregion

    #region Codex

    /// <summary>
    /// The enemy is stored and ShowCodex is scheduled after codexDelay seconds. For example, with
    /// finds at 0 s and 0.2 s, the call at 0.75 s shows the second enemy and clears the details.
    /// The call at 0.95 s then finds null and shows nothing.
    /// </summary>
    void OnNewEnemyFound(EnemyBehavior.EnemyType inEnemyType, EnemyDetails inEnemyDetails) {

        Debug.Log("OnNewEnemyFound");

        currentEnemyType = inEnemyType;
        currentEnemyDetails = inEnemyDetails;
        Invoke("ShowCodex", codexDelay);

    }

    /// <summary>
    /// Delay in seconds between discovering an enemy and showing its codex card.
    /// </summary>
    public float codexDelay = 0.75f;

    /// <summary>
    /// Shows the card, pauses gameplay and removes touch handlers until the card is dismissed.
    /// Nothing happens if the details were already consumed or no card exists.
    /// </summary>
    void ShowCodex() {
        if(currentEnemyDetails != null && enemyCodex != null) {
            enemyCodex.Populate(currentEnemyType, currentEnemyDetails);
            enemyCodex.gameObject.SetActive(true);
            enemyCodex.TransitionIn();

            UI_CodexCard.OnDismissed += OnCodexDismissed;
            NotifyOnPause();
            AudioManager.Instance.UnpauseEnduringAudio(false, true);
            DeRegisterTouchEvents();
        }
        currentEnemyDetails = null;
    }

    /// <summary>
    /// Undoes ShowCodex: it unsubscribes, hides the card, resumes and restores touch handlers.
    /// </summary>
    void OnCodexDismissed() {
        UI_CodexCard.OnDismissed -= OnCodexDismissed;
        enemyCodex.gameObject.SetActive(false);
        NotifyOnResume();
        RegisterTouchEvents();
    }

    #endregion

    #region FINGER EVENTS

    /// <summary>
    /// The finger that currently drives the weapon, or -1 when there is none.
    /// </summary>
    int weaponFingerIndex = -1;

    Rect _bottomBounds = new Rect(0f, 0f, Screen.width, 260f);

    /// <summary>
    /// The finger that engaged a throttle, or -1. Lifting it or ending its drag releases movement.
    /// </summary>
    int movementFingerIndex = -1;

    /// <summary>
    /// The touched object decides the action. The fire button claims the finger for the weapon, the
    /// jump button starts a full jump, and a throttle engages movement and claims the finger.
    /// </summary>
    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
    	// find out if we hit 1 of the gui elements with our first finger
        GameObject hitObject = PickObjectFromGUICamera(fingerPos);
        if (hitObject != null && hitObject == fireButtonGO) {
			// The weapon finger is claimed only when something listens. With no subscriber, the
			// finger stays unowned.
			if(OnFingerDownDefault_Weapon != null) {
				weaponFingerIndex = fingerIndex;
				OnFingerDownDefault_Weapon();
			}
		}
		if (hitObject != null && hitObject == jumpButtonGO)	SetJumping();
        if (hitObject != null && hitObject == leftThrottleButton) {
            SetMoveDirection(Hero.MoveDirection.Left);
			movementFingerIndex = fingerIndex;
        }
        else if (hitObject != null && hitObject == rightThrottleButton) {
			SetMoveDirection(Hero.MoveDirection.Right);
			movementFingerIndex = fingerIndex;
		}

        // The tap is forwarded whenever tappables exist, even if the touch also hit a control.
        if (TappableManager.hasTappables && OnInputNonUITap != null)
            OnInputNonUITap(fingerPos);
    }

    #region MOVE 

    /// <summary>
    /// Sets the direction's flag, raises its pressed event and sets hero speed. inSpeed defaults to
    /// 1.0. A direction other than Left or Right changes nothing.
    /// </summary>
    void SetMoveDirection(Hero.MoveDirection inDirection, float inSpeed = 1.0f) {
        bool shouldSetMove = false;
        if (inDirection == Hero.MoveDirection.Left) {
            m_LeftButton = 1;
            shouldSetMove = true;
            if (OnLeftMovePressed != null)
                OnLeftMovePressed();
        }
        else if (inDirection == Hero.MoveDirection.Right) {
            m_RightButton = 1;
            shouldSetMove = true;
            if (OnRightMovePressed != null)
                OnRightMovePressed();
        }
        if (shouldSetMove)
            heroRef.SetSpeed(inSpeed, inDirection);
    }

    /// <summary>
    /// Sets only the direction flag, with no event and no hero call.
    /// </summary>
    void SetDashDirection(Hero.MoveDirection inDirection) {
        if (inDirection == Hero.MoveDirection.Left)
            m_LeftButton = 1;
        else if (inDirection == Hero.MoveDirection.Right) 
            m_RightButton = 1;
             
    }

    #endregion

    /// <summary>
    /// The weapon finger releases the weapon. The movement finger releases movement through
    /// CheckForMovementFinger. Any other finger releases whichever throttle lies under it.
    /// </summary>
    private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeld)
    {
        GameObject hitObj = PickObjectFromGUICamera(fingerPos);
        if(hitObj == jumpButtonGO)
            Debug.Log("jump show button up");

		if(fingerIndex == weaponFingerIndex) {
		    weaponFingerIndex = -1;
			if (OnFingerUpDefault_Weapon != null)
				OnFingerUpDefault_Weapon();
		}else if(!CheckForMovementFinger(fingerIndex)) {
		    CheckMovementControlsUpAtPos(fingerPos);
        }

    }

    /// <summary>
    /// The hero keeps moving if the opposite throttle is still held. For example, with left = 1 and
    /// right = 1, lifting over left gives left = 0 with no release.
    /// </summary>
    void CheckMovementControlsUpAtPos(Vector2 fingerPos) {
        GameObject hitObj = PickObjectFromGUICamera(fingerPos);
        if (hitObj == leftThrottleButton) {
            m_LeftButton = 0;
            if (m_RightButton == 0) heroRef.ReleaseSpeed();
		}
        else if (hitObj == rightThrottleButton) {
            m_RightButton = 0;
            if (m_LeftButton == 0) heroRef.ReleaseSpeed();
        }
    }

    /// <summary>
    /// Only the finger that owns the weapon reports stationary holds.
    /// </summary>
    private void FingerGestures_OnFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime)
    {
		// 1st Test.  Does Our Finger Index Belong To Weapon Related Behavior
		// 2nd Test.  Is OnFingerStationary_Weapon Not Null
        if (fingerIndex == weaponFingerIndex) {
            if (OnFingerStationary_Weapon != null)
                OnFingerStationary_Weapon(GetWorldPosFromGameCamera(fingerPos));
		}
    }

    /// <summary>
    /// Only single taps act. Tapping jump gives a short jump and tapping fire raises the default
    /// tap. lastTappedGameObject records a throttle, or null for any other hit.
    /// </summary>
    private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
        GameObject hitObject = PickObjectFromGUICamera(fingerPos);

        if (hitObject != null && tapCount == 1) {
            // If The Raycast Hits Our Jump Button, Then Jump Now
            if (hitObject == jumpButtonGO)
                SetJumping(false);
            else if (OnTapDefault_Weapon != null && hitObject == fireButtonGO)
                OnTapDefault_Weapon();
            if (hitObject == leftThrottleButton || hitObject == rightThrottleButton) {
                lastTappedGameObject = hitObject;
            }
            else 
                lastTappedGameObject = null; 
        }

        if (TappableManager.hasTappables && OnInputNonUITap != null) {
            OnInputNonUITap(fingerPos);
        }
    }

    // Debug functions
    void SetDebugUIButtonDown(UISprite inSprite)
    {
       // Debug helpers that tint a sprite green on press and red on release.
       inSprite.color = Color.green;
    }
    
    void SetDebugUIButtonUp(UISprite inSprite)
    {
        Debug.Log("set debug ui sprite: " + inSprite + ", to red");
       inSprite.color = Color.red;
    }


    /// <summary>
    /// fullJump defaults to true. Only the single-tap path passes false.
    /// </summary>
    void SetJumping(bool fullJump = true) {
        if (OnInitiateJump != null)
            OnInitiateJump(fullJump);
    }

    /// <summary>
    /// Hero speed is released after every jump, but the button flags are left as they were.
    /// </summary>
    void OnHeroJumpComplete() {
        StartSlowdown(); 
    }
    
    private void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
    }
    
    void FingerGestures_OnTwoFingerDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
    }

    // OnFingerMoveDrag
    // Discover Movement Controls
    // Discover Jump Button
    // Discover Fire Button
    private void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {

        GameObject hitObject = PickObjectFromGUICamera(fingerPos);

        // Only a change of the object under the finger matters. Moves that stay over the same
        // object do nothing.
        if (hitObject == lastDragGO)
            return;

        // Entering a throttle switches direction. If the other direction was active, the stop
        // animation plays and its flag is cleared. The early return skips the jump and fire checks
        // below.
        if (hitObject == leftThrottleButton) {
            if (m_LeftButton == 0) {
				//If We Are Already Moving The Other Way , Then Stop
                if (m_RightButton > 0) heroRef.ChooseStopAnimation();
                m_RightButton = 0;
                SetMoveDirection(Hero.MoveDirection.Left);
				movementFingerIndex = fingerIndex;
            }
            lastDragGO = hitObject;
            return;
        }
        else if (hitObject == rightThrottleButton) {
            if (m_RightButton == 0) {
                if (m_LeftButton > 0) heroRef.ChooseStopAnimation();  
                m_LeftButton = 0;
                SetMoveDirection(Hero.MoveDirection.Right);
				movementFingerIndex = fingerIndex;
            }
            lastDragGO = hitObject;
            return;
        }
        // Dragging off a throttle onto anything else releases movement.
        if (lastDragGO == leftThrottleButton || lastDragGO == rightThrottleButton) 
            CheckForMovementButtonsActive();
        // Dragging onto jump starts a full jump. Dragging onto fire claims the weapon finger even
        // when nothing listens, unlike the finger-down path.
        if (hitObject == jumpButtonGO)
            SetJumping();
		else if(hitObject == fireButtonGO){
      		weaponFingerIndex = fingerIndex;
			if (OnFingerDownDefault_Weapon != null)
				OnFingerDownDefault_Weapon();
		}	
		// Leaving the fire button raises drag-out. weaponFingerIndex is not cleared here.
		if(lastDragGO == fireButtonGO) {
			if (OnFingerDragOut_Weapon != null) {
				Debug.Log("firing drag out event");
				OnFingerDragOut_Weapon();
			}
		}
        lastDragGO = hitObject;
    }

    /// <summary>
    /// At most one flag is cleared per call, with left checked first. With left = 1 and right = 1,
    /// only left becomes 0.
    /// </summary>
    void CheckForMovementButtonsActive() {
        if (m_LeftButton > 0) {
            m_LeftButton = 0;
            heroRef.ReleaseSpeed();
        }
        else if (m_RightButton > 0) {
            m_RightButton = 0;
            heroRef.ReleaseSpeed();
        }
    }

    /// <summary>
    /// The position check runs before the finger check. lastDragGO is reset so the next drag starts
    /// with no remembered object.
    /// </summary>
    private void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        CheckMovementControlsUpAtPos(fingerPos);
        CheckForMovementFinger(fingerIndex);
        lastDragGO = null;
    }

    /// <summary>
    /// Returns true, after releasing movement and forgetting the finger, only when this finger
    /// engaged a throttle.
    /// </summary>
    private bool CheckForMovementFinger(int fingerIndex) {
        if (fingerIndex == movementFingerIndex) {
			CheckForMovementButtonsActive();
        	movementFingerIndex = -1;
			return true;
        }
        return false;
    }
	
	/// <summary>
	/// Runs on Hero.OnForceThrottleUpdate and after each jump.
	/// </summary>
	void StartSlowdown() {
		heroRef.ReleaseSpeed();
	}
	
    #endregion


    #region Utility Functions

    /// <summary>
    /// Emits particles only when the touch lands exactly on requiredObject, and returns whether
    /// that happened.
    /// </summary>
    private bool CheckSpawnParticles(Vector2 fingerPos, GameObject requiredObject)
    {
        GameObject hitObject = PickObjectFromGUICamera(fingerPos);

        if (!hitObject || hitObject != requiredObject)
            return false;
        
        SpawnParticles(hitObject);
        return true;
    }

    void SpawnParticles(GameObject obj)
    {

        // Uses the first legacy ParticleEmitter found on the object or its children. Without one,
        // nothing is emitted.
        ParticleEmitter emitter = obj.GetComponentInChildren<ParticleEmitter>();

        if (emitter)
            emitter.Emit();
 

    }

    /// <summary>
    /// Intersects the GUI-camera ray with the z = 0 plane. For example, origin z = -10 and
    /// direction z = 0.5 give dist = 20, and the returned point has z = 0. A ray parallel to the
    /// plane gives a non-finite distance.
    /// </summary>
    public Vector3 GetWorldPosFromGUICamera(Vector2 screenPos){

        Ray ray = guiCamera.ScreenPointToRay(screenPos);
        float dist = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(dist);
    }
    
    /// <summary>
    /// The same z = 0 projection as above, but through Camera.main.
    /// </summary>
    public Vector3 GetWorldPosFromGameCamera(Vector2 screenPos){

        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(screenPos);
        float dist = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(dist);
    }

    /// <summary>
    /// Returns the first collider's GameObject on the default raycast layers, or null when nothing
    /// is hit.
    /// </summary>
    public GameObject PickObjectFromGUICamera(Vector2 screenPos){
        Ray ray = guiCamera.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
            return hit.collider.gameObject;
        else
            return null;
    }

    /// <summary>
    /// Mask of layers 8 and 13, equal to 8448.
    /// </summary>
    int _firingLayerMask = (1 << 8) | (1 << 13); 
    /// <summary>
    /// True when the main-camera ray hits any collider on those two layers, at any distance.
    /// </summary>
    public bool DidHitFiringCollision(Vector2 screenPos) {
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, _firingLayerMask)) {
            return true;
        }
        else
            return false;
    }
    
    #endregion


    #region Main UI Events

    #region PAUSE MENU

    /// <summary>
    /// Initialize runs after activation, so the panel sets itself up while active.
    /// </summary>
    public void SetPauseUI(bool isVisible)
    {
        Debug.Log("SetPauseUI");
        if (isVisible) {
            pausePanel.gameObject.SetActive(true);
            pausePanel.Initialize();
        } else pausePanel.gameObject.SetActive(false);
    }

	/// <summary>
	/// Closing the menu this way also resumes the game and re-registers touch input.
	/// </summary>
	public void Unpause()
	{
		OnMenuContextRequest(PRINORIA_Gameplay_UIRequest.MenuContext.MenuClose);
	}

    /// <summary>
    /// Pausing the app opens the pause menu. Returning to the app leaves it open.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
		if(paused)
		{
			OnMenuContextRequest(PRINORIA_Gameplay_UIRequest.MenuContext.Pause);
		}
    }

    #endregion

#endregion


    #region Menu Context

    /// <summary>
    /// A request for the current context is ignored. MenuClose resumes, Restart reloads and
    /// MainMenu loads the sector map. Every other context, such as Pause, GameOver or
    /// LevelComplete, raises a pause. SetMenuContext then swaps panels. For example, Pause to
    /// MenuClose resumes, re-registers touch input and hides the pause panel.
    /// </summary>
    void OnMenuContextRequest(PRINORIA_Gameplay_UIRequest.MenuContext inMenuContext)
    {
		if (currentMenuContext == inMenuContext)
            return;

		if (inMenuContext == PRINORIA_Gameplay_UIRequest.MenuContext.MenuClose) {
            NotifyOnResume();
		} else if (inMenuContext == PRINORIA_Gameplay_UIRequest.MenuContext.Restart) {
			NotifyOnRestart();
		}
		else if (inMenuContext == PRINORIA_Gameplay_UIRequest.MenuContext.MainMenu)
		{
			LoadMainMenu ();
		}
		else
            NotifyOnPause();
		
        SetMenuContext(inMenuContext, currentMenuContext);
        currentMenuContext = inMenuContext;
    }

    public void NotifyOnResume() {
        if(OnNotifyResumeRequest != null)
            OnNotifyResumeRequest();
    }

    /// <summary>
    /// Listeners are notified before the scene reload starts.
    /// </summary>
    void NotifyOnRestart() {
        if (OnNotifyRestartRequest != null)
            OnNotifyRestartRequest();
        ReloadLevel();
    }

    public void NotifyOnPause() {
        if (OnNotifyPauseRequest != null)
            OnNotifyPauseRequest();
    }

    /// <summary>
    /// Touch input is live only in MenuClose. The first switch shows the new context's panel and
    /// the second hides the old one. Restart, MainMenu and MenuClose show nothing.
    /// </summary>
    public void SetMenuContext(PRINORIA_Gameplay_UIRequest.MenuContext inNewMenuContext, PRINORIA_Gameplay_UIRequest.MenuContext inCurrentContext)
    {
        if (inNewMenuContext == PRINORIA_Gameplay_UIRequest.MenuContext.MenuClose)
            RegisterTouchEvents();
        else
            DeRegisterTouchEvents();

        switch (inNewMenuContext) {
				case PRINORIA_Gameplay_UIRequest.MenuContext.LevelComplete:
					SetLevelCompleteUI(true);
					break;
                case PRINORIA_Gameplay_UIRequest.MenuContext.Pause:            
					SetPauseUI(true);
                    break;
                case PRINORIA_Gameplay_UIRequest.MenuContext.GameOver:
                    ShowGameOver();
                    break;
        }
        switch (inCurrentContext) {
                case PRINORIA_Gameplay_UIRequest.MenuContext.Consumable:
                    break;
				  case PRINORIA_Gameplay_UIRequest.MenuContext.LevelComplete:
					SetLevelCompleteUI(false);
					break;
                case PRINORIA_Gameplay_UIRequest.MenuContext.Pause:
                    SetPauseUI(false);
                    break;
                case PRINORIA_Gameplay_UIRequest.MenuContext.GameOver:
                    OnDismissGameOver();
                    break;
        }
        currentMenuContext = inNewMenuContext;
    }

    #endregion


    #region LEVEL COMPLETE

    /// <summary>
    /// For a non-final wave, when a wave UI exists, the wave panel shows the wave stats and the
    /// method returns. On the last wave, or without a wave UI, level complete is shown.
    /// </summary>
    public void OnWaveCompleteCoolDownBegin(bool wasLastWave)
    {
        _wasLastWave = wasLastWave;   
        DisableObjectivePopup();

        if (!wasLastWave && waveCompleteUI != null) { waveCompleteUI.SetPanelActive(true); waveCompleteUI.SetStats(ScoreManager.Instance.CalculateWaveStats()); return; }
        SetLevelCompleteUI(true);
    }
    /// <summary>
    /// Runs on the game controller's level-complete event and hides the objective popup first.
    /// </summary>
    void ShowLevelComplete()
    {
        DisableObjectivePopup();
        SetLevelCompleteUI(true);
    }

    private void DisableObjectivePopup() {
        if(objectivePopup != null) {
            objectivePopup.HideObjectivePopup();
            objectivePopup.gameObject.SetActive(false);
        }
    }
    
    void OnDebugTimeUpdate(float inCurrentTime, float inTargetTime)
    {
    }

    /// <summary>
    /// Hides the wave panel. After the last wave it shows the summary, otherwise it asks listeners
    /// for the next wave.
    /// </summary>
    void OnNextWaveButtonClick() {
        Debug.Log("OnNextWaveButtonClick");
        if (waveCompleteUI != null) waveCompleteUI.SetPanelActive(false);
        if (_wasLastWave) {
            Debug.Log("that was all of the waves... show level summary");
            OnLevelSummaryScreen();
        }
        else if (OnNextWaveRequested != null) {
            Debug.Log("Calling for next Wave");
            OnNextWaveRequested();
        } 
    }

	/// <summary>
	/// Shows the level-complete panel with scores from ScoreManager.GetFakeWave after storing 12345
	/// under the literal keys below. The panel is hidden when isVisible is false.
	/// </summary>
	public void FakeLevelCompleteUI(bool isVisible)
	{
        Debug.Log("FAKE LEVEL COMPLETE UI");
		if (levelCompleteUI != null)
		{
            levelCompleteUI.gameObject.SetActive(isVisible);
            if (isVisible) {
                DisableObjectivePopup();
                ScoreManager.Instance.SetPlanetHighScore("FUT", "FUT2", 12345u);
                ScoreManager.Instance.SetPlanetScore("FUT", "FUT2", 12345u);
                levelCompleteUI.SetStats(ScoreManager.Instance.GetFakeWave());
                levelCompleteUI.TransitionIn();
                if (animation != null && transitionOut != null && animation[transitionOut.name] != null) {
                    animation.Play(transitionOut.name);
                }
            }

        }
	}
	
	/// <summary>
	/// Fresh wave stats are computed and the transition starts each time the panel is made visible.
	/// Hiding only deactivates it.
	/// </summary>
	void SetLevelCompleteUI(bool isVisible)
	{
		if (levelCompleteUI != null)
		{
			levelCompleteUI.gameObject.SetActive(isVisible);
			if(isVisible)
			{
                levelCompleteUI.SetStats(ScoreManager.Instance.CalculateWaveStats());
                levelCompleteUI.TransitionIn();
                if (animation != null && transitionOut != null && animation[transitionOut.name] != null) {
                    animation.Play(transitionOut.name);
                }

			}
		}
	}


    /// <summary>
    /// Records a win with GameSettings and activates the panel directly, without SetStats or
    /// TransitionIn. Listeners then get OnShowLevelComplete.
    /// </summary>
    void OnLevelSummaryScreen() {
        _didWin = true;
        GameSettings.Instance.OnLevelComplete(true);
        levelCompleteUI.gameObject.SetActive(true);
        if (OnShowLevelComplete != null)
            OnShowLevelComplete();

    }


	#endregion

#region CITIZENS UI
	
	void ShowCitizenTaken(int numCitizensRemaining)
	{
	}

#endregion

	#region GAME OVER UI
	/// <summary>
	/// Reached through the GameOver context, which has already raised a pause. A second pause
	/// notification is raised here, and the level objectives are cleared.
	/// </summary>
	public void ShowGameOver()
	{
        Debug.Log("ShowGameOver");
        levelFailedMenu.SetActive(true);
        NotifyOnPause();

        ObjectiveManager.Instance.ClearLevelObjectives();
	}
	/// <summary>
	/// Runs when leaving GameOver and reports the result, which the game-over delay set to false.
	/// </summary>
	public void OnDismissGameOver()
	{
        levelFailedMenu.SetActive(false);
        if(OnLevelComplete != null) {
            OnLevelComplete(_didWin);
        }
	}
    /// <summary>
    /// Does nothing until Init has found the load starter.
    /// </summary>
    public void QuitGame() {
        if (_levelLoadStarter != null) {
            _levelLoadStarter.destination = GameSceneDirectory.STORE;
            _levelLoadStarter.StartLoad();
        }
    }
	#endregion

    #region JUMP BUTTONS

    #endregion
	
	#region EVENT HANDLERS

    /// <summary>
    /// Skipped when no citizen container is assigned.
    /// </summary>
    void OnCitizensCounted(int inCount) {
        if (citizenUI)
            citizenUI.Init(inCount);
    }
	#endregion
	
	
	#region RESTART

    /// <summary>
    /// Shows or hides the pause, level-complete and failed panels together.
    /// </summary>
    public void togglePanelVisibility(bool allPanels) {
		pausePanel.gameObject.SetActive(allPanels);
		levelCompleteUI.gameObject.SetActive(allPanels);
        levelFailedMenu.gameObject.SetActive(allPanels);
	}
	public void togglePanelVisibility(bool waveComplete, bool pause, bool weaponChange) {
		levelCompleteUI.gameObject.SetActive(waveComplete);
		pausePanel.gameObject.SetActive(pause);
	}
	

	/// <summary>
	/// Level objectives are reset for the current planet, and then the scene named by World is
	/// loaded again. Loading is skipped if Init never found the load starter.
	/// </summary>
	public void ReloadLevel()
	{
        ObjectiveManager.Instance.ClearLevelObjectives();
        ObjectiveManager.Instance.BeginLevelObjectives(Galaxy.CurrentPlanetData.id, 3);
        SetLevelCompleteUI(false);

        if (_levelLoadStarter != null) {
            World world = World.Instance;
            string levelSceneToLoad = world.GetSceneName();
            _levelLoadStarter.destination = levelSceneToLoad;
            Debug.Log("Loading scene: " + levelSceneToLoad);
            _levelLoadStarter.StartLoad();
        }

    }
	/// <summary>
	/// Goes to the sector map. Nothing happens before Init has run.
	/// </summary>
	public void LoadMainMenu()
	{
        if (_levelLoadStarter != null) {
            _levelLoadStarter.destination = GameSceneDirectory.SECTOR_MAP;
            _levelLoadStarter.StartLoad();
        }
	}
    #endregion
}
