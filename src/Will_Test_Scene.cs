/*
 * Sets up a gameplay UI test scene: it finds the UI manager by scene object name or static
 * Instance, retrying every frame until found. Once found, it initializes the UI, resets and starts
 * objectives and scoring for fixed level keys, and hooks two UI events to test handlers. Other
 * methods fake scoring, game over and completion.
 */
using UnityEngine;

public class Will_Test_Scene : MonoBehaviour {
	
	private PRINORIA_GameplayUIManager _gameplayUIManager;
	/// <summary>
	/// Set only when a manager is found; while false, Update keeps calling getUI.
	/// </summary>
	private bool initialized;
	private EnemyBehavior lilChip;
	
	
	void Start () {	
		getUI();
		
	}
	

	public void getUI(){
		GameObject gpui = GameObject.Find("PRINORIA_GameplayUIManager");
		
		if(gpui){
			Debug.Log("GOT A GAMEPLAY UI");
			_gameplayUIManager = gpui.GetComponent<PRINORIA_GameplayUIManager>();
			initialized = true;
		} else {
			Debug.Log("DID NOT GET A GAMEPLAY UI");
			// Falls back to the static Instance when no object with that name exists.
			if(PRINORIA_GameplayUIManager.Instance != null){
				_gameplayUIManager = PRINORIA_GameplayUIManager.Instance;
				initialized = true;
			}
		}
		
		if( initialized ){
			_gameplayUIManager.Init();
			ObjectiveManager.Instance.ClearLevelObjectiveSaveState("FUT", "FUT2");
			ScoreManager.Instance.InitGameplayLevel("FUT", "FUT2");
			ObjectiveManager.Instance.BeginLevelObjectives("FUT2", 3);
			PRINORIA_GameplayUIManager.OnInitiateJump += TestObjective;
			PRINORIA_GameplayUIManager.OnTapDefault_Weapon += TestLevelComplete;
			
			_gameplayUIManager.guiCamera.clearFlags = CameraClearFlags.SolidColor;
			_gameplayUIManager.guiCamera.backgroundColor = new Color(.25f, .25f, .25f);
			
		}
		
	}
	
	
	public void TestCombo(){
		// The fake enemy is built once and reused on later calls.
		if(lilChip == null){
			lilChip = new EnemyBehavior();
			lilChip.enemyType = EnemyBehavior.EnemyType.LilChip;
			lilChip.currentPointValue = 10;	
		}
		
		ScoreManager.Instance.OnEnemyAwardScore(lilChip);
		ScoreManager.Instance.OnEnemyDestroyed(lilChip);
	}
	
	public void TestGameOver(){
		Time.timeScale = 0;
		_gameplayUIManager.ShowGameOver();
	}
	
	public void TestLevelComplete(){
		Debug.Log("TEST LEVEL COMPLETE");
		// Score is reset for the level before adding 100 fake points.
		ScoreManager.Instance.InitGameplayLevel("FUT", "FUT2");
		ScoreManager.Instance.OnFakeScore(100);
		_gameplayUIManager.FakeLevelCompleteUI(true);
	}
	
	public void TestObjective(bool isFullJump){
		
		
		System.Collections.Generic.List<Objective> ao = ObjectiveManager.Instance.ActiveObjectives;
		Debug.Log("ACTIVE OBJECTIVES: " + ao.Count);
		
		// Each jump completes only the first unfinished objective.
		foreach(Objective o in ao){
			if(!o.Completed){
				o.State = Objective.COMPLETE;
				o.EndObjective();
				break;
			}
		}
	}
	
	
	
	
	
	void Update () {
		if(!initialized){
			getUI();	
		}
	}
	
	void OnDestroy () {
		// The events are static, so without unsubscribing they would keep pointing at this
		// destroyed component.
		PRINORIA_GameplayUIManager.OnInitiateJump -= TestObjective;
		PRINORIA_GameplayUIManager.OnTapDefault_Weapon -= TestLevelComplete;
	}
	
	
	
	

	
}
