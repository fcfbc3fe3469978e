/*
 * Drives a level's lifecycle. While enabled it listens to pause, wave, defeat, UI and loading
 * events, and it starts play from Start when no loading screen is active, otherwise from the
 * loading screen's completion. BeginGameplay shows an optional narrative first, then sets up the
 * managers, hero and loadout and runs a countdown before enemies attack. Subclasses override
 * BeginGameplay and the EndLevel hooks to add level rules.
 */
using UnityEngine;
using System.Collections;

/*
 * 
 * This is the primary controller for gameplay.
 * 
 */
public class PRINORIA_GameController : MonoBehaviour {
	// Delegates
	public delegate void OnGameplayCountdownTickHandler (int tickNum);
	public delegate void OnGameplayStartHandler ();
	public delegate void OnWaveCompleteCoolDownBeginHandler (bool wasLastWave);
	public delegate void OnLevelCompleteHandler ();
	public delegate void OnPlayerLoseHandler ();
	public static event OnGameplayCountdownTickHandler OnGameplayCountdownTick;
	public static event OnGameplayStartHandler OnGameplayStart;
	public 	static event OnWaveCompleteCoolDownBeginHandler OnWaveCompleteCoolDownBegin;
	public 	static event OnLevelCompleteHandler OnLevelComplete;
	public 	static event OnPlayerLoseHandler OnPlayerLose;
	public static event PRINORIA_GameplayUIManager.OnUpdateHandler OnUpdate;
	
	protected const int INITIAL_GAMEDELAY = 2;
	
	/// <summary>
	/// Sin(0) and Cos(0) give (0, 1, 0), so the direction points straight up the Y axis.
	/// </summary>
	public static Vector3 GameDirection = new Vector3(Mathf.Sin(0), Mathf.Cos(0));

	
	public GameObject audioManagerPrefab;
	
	// Progress & Misc
	public bool hasLevelInitialized; // Is the level loaded and ready to play?
	
	// Managers
	protected EnemyManager enemyManager;
	protected BuildingManager buildingManager;
		
	// Objects
	protected Hero heroRef;
	protected Transform heroTruckRef;

	/// <summary>
	/// Default cooldown in seconds; BeginGameplay replaces it with the game settings value.
	/// </summary>
	private float END_OF_LEVEL_COOLDOWN = 4.0f;
	
	private CurrentGamePlayContext currentGameplayContext;
	
	public enum CurrentGamePlayContext
	{
		Gameplay,
		WaveComplete,
		LevelComplete,
		Paused
	}

    public GameObject narrativeObject;
	
	protected virtual void Awake () {
	}

	private bool wasLastWave;
			
	// Use this for initialization
	public void Start () {
        // Normally the loading screen is still active here, and its OnLoadComplete event starts
        // gameplay instead.
        if (!PRINORIA_LoadingScreen.isLoading) {
            Debug.Log("Calling BeginGameplay in Editor. LoadingScreen isn't loading");
            BeginGameplay();
        }
	}
	/**
	 * Subscribe to events
	 **/ 
	private bool hasRegisteredNarrativeListener;
	/// <summary>
	/// Resetting the narrative flag lets a re-enabled controller show its narrative again. Each
	/// subscription here is removed in OnDisable, and overrides must call this base.
	/// </summary>
	public virtual void OnEnable()
	{
		hasRegisteredNarrativeListener = false;
		
		Pauser.OnPause += new Pauser.OnPauseHandler(OnPause);
		Resumer.OnResume += new Resumer.OnResumeHandler(OnResume);
		
		OnGameplayStart += new OnGameplayStartHandler(ScoreManager.ResetLevelCurrency);
		OnLevelComplete += new OnLevelCompleteHandler(ScoreManager.CommitLevelCurrency);
		EnemyManager.OnWaveCompleteEvent += new EnemyManager.WaveCompleteHandler(OnWaveCompleteEvent);

		// Losing the hero and losing every citizen both lead to the same defeat path.
		Hero.OnPlayerDefeated += new Hero.OnPlayerEventHandler(NotifyPlayerDefeated);

		BuildingManager.OnCitizensAllGone += new BuildingManager.CitizensAllGoneHandler(NotifyPlayerDefeated);
		
		PRINORIA_GameplayUIManager.OnNextWaveRequested += new PRINORIA_GameplayUIManager.OnNotifyEventHandler(OnNextWaveRequested);
		PRINORIA_GameplayUIManager.OnNotifyPauseRequest += new PRINORIA_GameplayUIManager.OnNotifyEventHandler(OnPause);
		PRINORIA_GameplayUIManager.OnNotifyResumeRequest += new PRINORIA_GameplayUIManager.OnNotifyEventHandler(OnResume);
		PRINORIA_GameplayUIManager.OnNotifyRestartRequest += new PRINORIA_GameplayUIManager.OnNotifyEventHandler(OnRestart);
		
		PRINORIA_LoadingScreen.OnLoadComplete += BeginGameplay;
		PRINORIA_Gameplay_WeaponUI.OnWeaponChange += OnWeaponChange;
	}
	
	/**
	 * Unsubscribe
	 **/ 
	public virtual void OnDisable()
	{
		Pauser.OnPause -= new Pauser.OnPauseHandler(OnPause);
		Resumer.OnResume -= new Resumer.OnResumeHandler(OnResume);
		
		OnGameplayStart -= ScoreManager.ResetLevelCurrency;
		OnLevelComplete -= ScoreManager.CommitLevelCurrency;
		EnemyManager.OnWaveCompleteEvent -= new EnemyManager.WaveCompleteHandler(OnWaveCompleteEvent);

		Hero.OnPlayerDefeated -= NotifyPlayerDefeated;
		
		BuildingManager.OnCitizensAllGone -= NotifyPlayerDefeated;
		
		PRINORIA_GameplayUIManager.OnNextWaveRequested -= new PRINORIA_GameplayUIManager.OnNotifyEventHandler(OnNextWaveRequested);
		PRINORIA_GameplayUIManager.OnNotifyPauseRequest -= OnPause;
		PRINORIA_GameplayUIManager.OnNotifyResumeRequest -= OnResume;
		PRINORIA_GameplayUIManager.OnNotifyRestartRequest -= OnRestart;
		
		PRINORIA_LoadingScreen.OnLoadComplete -= BeginGameplay;
		PRINORIA_Gameplay_WeaponUI.OnWeaponChange -= OnWeaponChange;		
	}
	
	private void OnEnemyPoolFilled()
	{
		BeginCountdown();
	}
	
	
	/// <summary>
	/// The cooldown runs after every wave. The winning music, currency commit, pause lock and
	/// fanfare happen only on the last wave, and only when something listens to OnLevelComplete.
	/// </summary>
	private void OnWaveCompleteEvent(bool inWasLastWave)
	{
		wasLastWave = inWasLastWave;
		StartCoroutine("CoolEndOfWave", wasLastWave);
		if (wasLastWave && OnLevelComplete !=null)
		{
			AudioManager.PlayMusic(AudioManager.MusicState.Winning, AudioManager.SLOW_FADE_SPEED);
			ScoreManager.CommitLevelCurrency();
			PRINORIA_GameplayUIManager.Instance.canPause = false;
			heroRef.ShowFanfare();
		}

	}
	
	IEnumerator CoolEndOfWave(bool wasLastWave)
	{
		Debug.Log("CoolEndOfWave");

		// WaitForSeconds uses scaled time, so a pause holds the cooldown until resume.
		yield return new WaitForSeconds(END_OF_LEVEL_COOLDOWN);
		if (OnWaveCompleteCoolDownBegin != null)
		{
			OnWaveCompleteCoolDownBegin(wasLastWave);
		}
	}
	
	/// <summary>
	/// Pausing is blocked and the lose event raised only when a listener exists; with none, the
	/// defeat changes nothing here.
	/// </summary>
	protected virtual void NotifyPlayerDefeated()
	{
		if (OnPlayerLose !=null)
		{
			PRINORIA_GameplayUIManager.Instance.canPause = false;
			OnPlayerLose();
		}
	}

	private void OnNextWaveRequested()
	{
		enemyManager.BeginMajorWave();
	}
	
	private void BeginCountdown()
	{
		// Started by name so that LevelCountdown can stop itself by name.
		StartCoroutine("LevelCountdown", INITIAL_GAMEDELAY);
		currentGameplayContext = CurrentGamePlayContext.Gameplay;
	}
	
	/// <summary>
	/// Example with the delay of 2: after one second it ticks 1, after another it ticks 0 and
	/// starts enemies. A start value below 1 never equals 0 here, so the loop keeps going.
	/// </summary>
	IEnumerator LevelCountdown(int initialDelay)
	{
		while (true)
		{
			initialDelay--;
			yield return new WaitForSeconds(1);
			if (OnGameplayCountdownTick != null)
			{
				OnGameplayCountdownTick(initialDelay);
			}
			if (initialDelay == 0)
			{
				StopCoroutine("LevelCountdown");		
				StartEnemies();
				break;
			}
		}
	}

	/// <summary>
	/// Clears narrativeObject before re-entering BeginGameplay, so the second pass skips the
	/// narrative branch instead of waiting again.
	/// </summary>
	protected virtual void BeginGameplayFromNarrative() {
		UI_NarrativeDismisser.dismissNarrative -= BeginGameplayFromNarrative;
		narrativeObject = null;
		BeginGameplay();
	}

	// This involes the gameplay gettting launch setup to actually begin and all objects + managers are online
	protected virtual void BeginGameplay() {
		//If we have a narrative see if we should show it
		Debug.Log("BeginGameplay | narrativeObject: " + narrativeObject);
		// A set flag stops a second call, such as Start followed by the load event, from
		// subscribing twice.
		if(narrativeObject != null) {
			if(hasRegisteredNarrativeListener)
				return;
			
			Debug.Log("we have a narrative and going to listen before we start gameplay");
			narrativeObject.SetActive(true);
			UI_NarrativeDismisser.dismissNarrative += BeginGameplayFromNarrative;
			hasRegisteredNarrativeListener = true;
			return;
		}
			
		if (AudioManager.Instance == null)	
		{
			AudioManager.CreateAudioManagerFromPrefab(audioManagerPrefab);
		}
		
		// Unsubscribed so that a later load-complete event cannot start gameplay a second time.
		PRINORIA_LoadingScreen.OnLoadComplete -= BeginGameplay;
		
		//Instantiate manager objects and init
		enemyManager = (EnemyManager) FindObjectOfType(typeof(EnemyManager));
		buildingManager = BuildingManager.Instance;
		if (buildingManager != null) 
		{
			buildingManager.PopulateBuildings();
			CitizenManager.Instance.StartLevel();
		}
		
		World world = World.Instance;
		if (world != null) 
		{
			ScoreManager.Instance.InitGameplayLevel(world.sectorId, world.planetId);
			ObjectiveManager.Instance.BeginLevelObjectives(world.planetId, 3);
			AnalyticsManager.LogEvent("Level", "Start", world.planetId);
		}

		// A Hero must exist in the scene, since Setup is called without a null check.
		heroRef = (Hero) FindObjectOfType(typeof(Hero));
		heroRef.Setup();
		
		heroTruckRef = heroRef.truckRef;
				
		PlayerLoadout.Instance.Begin();

		// Without an EnemyManager the level is never marked initialized, so no countdown runs and
		// FixedUpdate never steps enemies.
		if (enemyManager != null)
		{
			hasLevelInitialized = true;
			BeginCountdown();
		}

		END_OF_LEVEL_COOLDOWN = GameSettings.Instance.LevelCooldown;
		if (OnGameplayStart != null) OnGameplayStart();
	} 
	
	protected void StartEnemies()
	{
		if(enemyManager)
			enemyManager.BeginAttack();
	}
	
	protected virtual void RestartLevel()
	{
	}
	
	protected virtual void EndLevel(bool wasSuccessful)
	{
		if (wasSuccessful)
		{
			EndLevelSuccessfully();
		}
		else
		{
			EndLevelUnsuccessfully();
		}
	}
	
	protected virtual void EndLevelSuccessfully()
	{
	}
	
	protected virtual void EndLevelUnsuccessfully()
	{
	}
	
	protected virtual void FixedUpdate()
	{
		if (GetHasLevelInitialized())
		{
			enemyManager.Step();
		}
		
	}
	
	
	private void Update()
	{
		if (OnUpdate != null)	OnUpdate(Time.deltaTime);
	}
	
	
	private void OnWeaponChange(int inWeaponIndex)	
	{
		heroRef.ChangeWeapon(inWeaponIndex);
	}
	
	protected virtual void OnPause()	
	{	
		// A time scale of 0 halts FixedUpdate and scaled waits, and iTween animations are paused
		// until OnResume.
		Time.timeScale = 0.0f;
		iTween.Pause();
	}

	protected virtual void OnResume()	
	{	
		Time.timeScale = 1.0f;
		iTween.Resume();
	}

	protected virtual void OnRestart()
	{
        Debug.Log("OnRestart");
	}
	
	public bool GetHasLevelInitialized()
	{
		return hasLevelInitialized;
	}

	/// <summary>
	/// Removes the narrative handler in case the narrative was never dismissed, so the static event
	/// no longer holds this destroyed controller.
	/// </summary>
	void OnDestroy() {
		heroRef = null;
		enemyManager = null;
		UI_NarrativeDismisser.dismissNarrative -= BeginGameplayFromNarrative;
	}
}
