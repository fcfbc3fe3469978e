/*
 * Plays the end-of-wave results panel. It clears the labels, plays the in animation, counts up the
 * citizen and time bonuses step by step, then plays the out animation and hands control on.
 * SetStats must come first, because it stores the LevelStatsVO that every later step reads and
 * zeroes the displayed counters. When the in clip ends, TransitionInComplete starts
 * UpdateWaveCompleteUI, a phase machine driven by real time that reveals each title and value in
 * order and recomputes the total through UpdateWaveBonus. When it finishes it raises
 * OnWaveCompleteReady, and after the out clip it sends the menu request and raises
 * OnNextWaveButtonClick.
 */
using UnityEngine;
using System.Collections;

public class PRINORIA_Gameplay_WaveCompleteUI: MonoBehaviour {
	
	public enum WaveCompleteAnimPhase {
		CurrentScore, CitizenCount, TargetTime, YourTime, TimeDifference, WaveTotal, TotalScore
	}
	
	#region delegate
	public delegate void NextWaveButtonClickHandler();
    /// <summary>
    /// Static, so every listener hears these events from any instance.
    /// </summary>
    public static event NextWaveButtonClickHandler OnNextWaveButtonClick;
	
	public delegate void OnWaveCompleteReadyHandler();
	public static event OnWaveCompleteReadyHandler OnWaveCompleteReady;
	#endregion
	
    protected const string SECOND_ENGLISH = " seconds";
	
    public UILabel currentWaveUILabel;
    public UILabel currentScoreUILabel;
    public UILabel citizenRemainingUILabel;
    public UILabel targetTimeUILabel;
    public UILabel yourTimeUILabel;
    public UILabel timeBonusUILabel;
    public UILabel waveBonusUILabel;
    public UILabel totalScoreUILabel;
	
    public UILabel currentScoreTitleUILabel;
    public UILabel citizensRemainingTitleUILabel;
    public UILabel targetTimeTitleUILabel;
    public UILabel yourTimeTitleUILabel;
    public UILabel timeBonusTitleUILabel;
    public UILabel bonusTotalTitleUILabel;
    public UILabel totalScoreTitleUILabel;
	
	protected string className = "PRINORIA_Gameplay_WaveCompleteUI :: ";
	protected string currentScoreTitleStr;
	protected string citizensRemainingTitleStr;
	protected string targetTimeTitleStr;
	protected string yourTimeTitleStr;
	protected string timeBonusTitleStr;
	protected string bonusTotalTitleStr;
	protected string totalScoreTitleStr;
	
    public GameObject statsGO;
    public AnimationClip transitionInAnimation;
    public AnimationClip transitionOutAnimation;
    public PRINORIA_Gameplay_UIRequest gameplayUIRequest;
	
	/// <summary>
	/// Seconds to pause on each reveal step; CITIZENCOUNT_WAITTIME is the gap between citizens
	/// counted.
	/// </summary>
	public float STEP_WAITTIME = 0.7f;
	public float CITIZENCOUNT_WAITTIME = 1;
	
    protected LevelStatsVO _waveStats;
    /// <summary>
    /// Set false when the roll starts and true once its end condition is met.
    /// </summary>
    protected bool hasCounted = false;
	
	protected PRINORIA_LevelLoadStarter _levelLoadStarter;
	
	void Awake(){
		// Makes sure a loader is present for OnLevelQuit, adding one if none is attached.
		_levelLoadStarter = GetComponent<PRINORIA_LevelLoadStarter>();
		if(_levelLoadStarter == null){
			_levelLoadStarter = gameObject.AddComponent<PRINORIA_LevelLoadStarter>();
		}
		
		// Title texts are copied from the labels as authored, before SetStats blanks them; each
		// phase writes its title back from these copies.
		currentScoreTitleStr = currentScoreTitleUILabel.text;
		citizensRemainingTitleStr = citizensRemainingTitleUILabel.text;
		targetTimeTitleStr = targetTimeTitleUILabel.text;
		yourTimeTitleStr = yourTimeTitleUILabel.text;
		timeBonusTitleStr = timeBonusTitleUILabel.text;
		bonusTotalTitleStr = bonusTotalTitleUILabel.text;
		totalScoreTitleStr = totalScoreTitleUILabel.text;
	}
	
	public void SetPanelActive(bool active){
		NGUITools.SetActive(gameObject, active);
		
        gameObject.SetActive(active);
	}
	
	/// <summary>
	/// Suffix for the time bonus label; the target time and your time labels use SECOND_ENGLISH
	/// directly.
	/// </summary>
	protected string secondsSuffix = SECOND_ENGLISH;
	
    public void SetStats(LevelStatsVO inWaveStats){
		Debug.Log(className + "SetStats");
        _waveStats = inWaveStats;
        // Blanks the value labels and the title labels so the panel enters empty;
        // currentWaveUILabel is left untouched.
        currentScoreTitleUILabel.text = totalScoreUILabel.text = waveBonusUILabel.text = timeBonusUILabel.text = yourTimeUILabel.text = targetTimeUILabel.text = citizenRemainingUILabel.text = currentScoreUILabel.text = totalScoreTitleUILabel.text = bonusTotalTitleUILabel.text = timeBonusTitleUILabel.text = yourTimeTitleUILabel.text = targetTimeTitleUILabel.text = citizensRemainingTitleUILabel.text = string.Empty;
        // Counters go back to zero so a later wave counts from the start.
        _currentCitizensRemainingDisplayed = _currentTargetTimeDisplay = _currentYourTimeDisplay = _currentWaveBonusDisplay = _currentTotalScoreDisplayed = 0;
        // The clip-play coroutine is handed TransitionInComplete, so the roll begins after the in
        // animation.
        StartCoroutine(statsGO.animation.Play("waveComplete_transIn",false,TransitionInComplete));
    }	
	
	public float numberTweenSpeed = 1;
    public void TransitionInComplete(){
        currentScoreTitleUILabel.text = currentScoreTitleStr;
        totalScoreTitleUILabel.text = totalScoreTitleStr;
        // The current score and the total both start at the wave's score, before any bonus.
        currentScoreUILabel.text = totalScoreUILabel.text = _waveStats.currentScore.ToString();
        citizenRemainingUILabel.text= waveBonusUILabel.text = yourTimeUILabel.text= targetTimeUILabel.text = string.Empty;
        StartCoroutine("UpdateWaveCompleteUI");
    }
	
	protected PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase _currentAnimPhase;
	
	protected uint _currentCitizensRemainingDisplayed, _currentTargetTimeDisplay, _currentYourTimeDisplay, _currentWaveBonusDisplay, _currentTotalScoreDisplayed;
	protected float _currentTimeBonusDisplay;
	
    private IEnumerator UpdateWaveCompleteUI(){
		hasCounted = false;
		Debug.Log("Starting WaveCompleteUI number roll");
        bool isPlaying = true;
        		
		float _timeAtLastFrame = 0;
		float _timeAtCurrentFrame = 0;
		float deltaTime = 0;
		uint citizenBonusTotal = 0;
		
		
		_timeAtLastFrame = Time.realtimeSinceStartup;
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		// Start of the current phase. Each phase compares elapsed real time against this and
		// resets it when moving on.
		float timeReference = _timeAtCurrentFrame;
		
		string timeDiffStr = "0";

        _currentTimeBonusDisplay = 0;
        _currentAnimPhase = PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.CurrentScore;
		
		bonusTotalTitleUILabel.text = bonusTotalTitleStr;
		// Shows 0.0 x 0 = 0, with the total equal to the current score.
		UpdateWaveBonus( 0, 0);
		
		double timeDiff = _waveStats.timeDiff;
		
		while (isPlaying){
			_timeAtCurrentFrame = Time.realtimeSinceStartup;
			deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
			_timeAtLastFrame = _timeAtCurrentFrame;
			
			switch (_currentAnimPhase){
                case PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.CurrentScore:
					if(_timeAtCurrentFrame - timeReference > STEP_WAITTIME){
						_currentAnimPhase = PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.CitizenCount;
						timeReference = _timeAtCurrentFrame;
						citizensRemainingTitleUILabel.text = citizensRemainingTitleStr;
					}else{
						yield return new WaitForEndOfFrame();
					}
                    break;
                case PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.CitizenCount:
					// One citizen is added per CITIZENCOUNT_WAITTIME: with 3 citizens and a bonus
					// of 100, the label reads 1 x 100 = 100, then 200, then 300, about a second
					// apart at the default.
					if(_timeAtCurrentFrame - timeReference > CITIZENCOUNT_WAITTIME){
	                    _currentCitizensRemainingDisplayed++;
						citizenBonusTotal = _currentCitizensRemainingDisplayed * _waveStats.citizenBonus;
						citizenRemainingUILabel.text = _currentCitizensRemainingDisplayed.ToString() + " x " + _waveStats.citizenBonus + " = " + citizenBonusTotal.ToString();
						UpdateWaveBonus(0, citizenBonusTotal);
						timeReference = _timeAtCurrentFrame;
					}
					
                    // If citizensRemaining is zero this holds on the first frame, so the phase
                    // passes at once with a zero citizen total.
                    if (_currentCitizensRemainingDisplayed == _waveStats.citizensRemaining){
                        _currentAnimPhase = PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.TargetTime;
						timeReference = _timeAtCurrentFrame;
						targetTimeTitleUILabel.text = targetTimeTitleStr;
                    } else {
                        yield return new WaitForEndOfFrame();
                    }
                    break;
                case PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.TargetTime:
                    targetTimeUILabel.text = _waveStats.targetTime + SECOND_ENGLISH;
					if(_timeAtCurrentFrame - timeReference > STEP_WAITTIME){
						_currentAnimPhase = PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.YourTime;
						timeReference = _timeAtCurrentFrame;
						yourTimeTitleUILabel.text = yourTimeTitleStr;
					}else{
						yield return new WaitForEndOfFrame();
					}
                    break;
                case PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.YourTime:
                    yourTimeUILabel.text = _waveStats.yourTime.ToString("0.0") + SECOND_ENGLISH;
					if(_timeAtCurrentFrame - timeReference > STEP_WAITTIME){
						_currentAnimPhase = PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.TimeDifference;
						timeReference = _timeAtCurrentFrame;
						timeBonusTitleUILabel.text = timeBonusTitleStr;
						totalScoreTitleUILabel.text = totalScoreTitleStr;
					}else{
						yield return new WaitForEndOfFrame();
					}	
					break;
                case PRINORIA_Gameplay_WaveCompleteUI.WaveCompleteAnimPhase.TimeDifference:
					if(_currentTimeBonusDisplay != timeDiff){
						// The time bonus rolls toward timeDiff at numberTweenSpeed per second of
						// real time; at the default of 1, a difference of 2.5 takes about 2.5
						// seconds.
						_currentTimeBonusDisplay = Mathf.MoveTowards(_currentTimeBonusDisplay, (float)timeDiff, numberTweenSpeed * deltaTime);
						
						// A negative timeDiff drives the value below zero on the first step. It is
						// then set to 1 and the roll stops, so the wave bonus becomes 1 x the
						// citizen total.
						if(_currentTimeBonusDisplay < 0){
							_currentTimeBonusDisplay = 1;
							isPlaying = false;
						}
						
						timeDiffStr = _currentTimeBonusDisplay > 0 ?  _currentTimeBonusDisplay.ToString("0.0"): "0";
						timeBonusUILabel.text = timeDiffStr + secondsSuffix;
					
						// The end check compares this returned total with newTotalPlanetScore.
						_currentTotalScoreDisplayed = UpdateWaveBonus(_currentTimeBonusDisplay, citizenBonusTotal);
                   }else{
						isPlaying = false;
					}
					
					break;
            }
            // Ends when the displayed total reaches newTotalPlanetScore, or when the time bonus has
            // reached timeDiff or the negative case above has set it to 1. It then waits 3 seconds
            // before notifying listeners and hiding the panel.
            if (_waveStats.newTotalPlanetScore == _currentTotalScoreDisplayed || isPlaying == false){
                isPlaying = false;
				hasCounted = true;
				yield return new WaitForSeconds(3);
                Debug.Log("should hide wave complete results now");
				NotifyResultsComplete();
                HideWaveCompleteResults();
            } else {
                yield return new WaitForEndOfFrame();
            }
        }
    }
	
	private uint UpdateWaveBonus(double inTimeBonus, uint citizenBonusTotal){
		// The wave bonus is the time bonus times the citizen total, rounded: 2.5 x 300 = 750,
		// which is added to a current score of 5000 for a total of 5750.
		uint waveBonusTotal = (uint)Mathf.Round((float)(inTimeBonus * citizenBonusTotal));
		waveBonusUILabel.text = inTimeBonus.ToString("0.0") + " x " + citizenBonusTotal + " = " + waveBonusTotal.ToString();
		uint updatedScore = _waveStats.currentScore + waveBonusTotal;
		totalScoreUILabel.text = updatedScore.ToString();
		
		return updatedScore;
	}
	
	protected virtual void NotifyResultsComplete(){
		if(OnWaveCompleteReady != null){
			OnWaveCompleteReady();
		}
	}
	
    /// <summary>
    /// Hides the panel without waiting for the count to finish; the out animation still ends in the
    /// menu request and OnNextWaveButtonClick.
    /// </summary>
    public void NextWaveButtonClick(){
		Debug.Log("NextWaveButtonClick");
		HideWaveCompleteResults();
    }
	
	void HideWaveCompleteResults(){
		Debug.Log("HideWaveCompleteResults");
		StartCoroutine(statsGO.animation.Play("waveComplete_transOut", false, OnTransitionOutComplete));
	}
	
	void OnTransitionOutComplete(){
		Debug.Log("OnTransitionOutComplete");
		// The linked UIRequest sends its menu context before listeners of OnNextWaveButtonClick
		// run.
		gameplayUIRequest.OnMenuRequest();
		if(OnNextWaveButtonClick != null){
			OnNextWaveButtonClick();
		}
	}
	
    void OnLevelQuit(){
		// Relies on the loader that Awake made sure is attached.
		_levelLoadStarter.StartLoad();
    }
}
