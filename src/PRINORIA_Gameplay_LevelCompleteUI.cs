/*
 * Runs the level-complete screen. It fills the header and score data, then on TransitionIn picks
 * the objectives summary, or the score summary when no objectives are active. After short timed
 * steps it shows the header, the currency counter and the chosen summary. When the objectives
 * summary reports it is done, or was skipped, LoadScoreResults switches once to the score summary.
 * The next, menu and restart buttons raise events for the owner to act on.
 */
using UnityEngine;
using System.Collections;

public class PRINORIA_Gameplay_LevelCompleteUI : MonoBehaviour 
{
	//NEW HOTNESS
	public UI_Gameplay_LevelComplete_ObjectivesSummary		objectivesSummary;
	public UI_Gameplay_LevelComplete_ScoreSummary			scoreSummary;
	public UI_Gameplay_LevelCompleteHeader					header;
	public UILabel											headerLabel;
	
	//they get sprinkletonium mirite??
	public UILabel											sprinkletoniumLabel;
	
	public GameObject										sprinkletoniumContainer;
	public GameObject										sprinkletoniumBackground;
	public GameObject										nextButtonAnimationObject;
	
	private CurrentScreen									currentScreen;
	
	private bool 											skipObjectives;
	
	/// <summary>
	/// A value of -1 means the base width has not been recorded yet; until then SetCoins only
	/// updates the text.
	/// </summary>
	private float 											initial_bg_scale_x 					= -1.0f;
	
	public static event OnTransitionInHandler OnTransitionIn;
	public event OnLevelCompleteFinishedHandler OnLevelCompleteFinished;
	public event OnRestartHandler OnRestart;

	
	//propogate some data i stole from the old scoring crap
	public void SetStats( LevelStatsVO inLevelStats )
	{
		//NEW STUFF! :D
		scoreSummary.SetStats( inLevelStats );
		
		// Planet ids that contain this marker get the other header wording.
		if( Galaxy.CurrentPlanetData.id.Contains("ARB") ) 
		{
			headerLabel.text = "zalvano " + Galaxy.CurrentPlanetData.NumericID + " complete!";
		}
		else
		{
			headerLabel.text = "level " + Galaxy.CurrentPlanetData.NumericID + " complete!";			
		}
	}
	
	void OnEnable()
    {
		UI_Gameplay_LevelComplete_ObjectivesSummary.OnSummaryComplete += this.LoadScoreResults;
		ScoreManager.OnPlayerCurrencyScoreChanged += this.SetCoins;

		//DISABLE THE BUTTONS OVER TIME ... HUGE HACK! :(
		StartCoroutine( UIButtonMessage.DisableButtonsForSeconds( 2.0f ) );
    }

    
	void OnDisable()
    {
		UI_Gameplay_LevelComplete_ObjectivesSummary.OnSummaryComplete -= this.LoadScoreResults;
		ScoreManager.OnPlayerCurrencyScoreChanged -= this.SetCoins;
		
		// StopAllCoroutines also ends the button-disable timer begun in OnEnable, and the global
		// flag is cleared here directly.
		StopAllCoroutines();
		UIButtonMessage.globalButtonDeactivate = false;
    }

	public void SetCoins( uint coins )
	{
		sprinkletoniumLabel.text = ScoreManager.PlayerCurrency.ToString();
		
		//THE SPRITE AND THE TEXT IS NOT CENTERED :( 
		if( initial_bg_scale_x == -1.0f )
		{
			return;
		}
		Vector3 bg_scale = sprinkletoniumBackground.transform.localScale;
		
		const float mod = 0.15f;
		// Each character past the first widens the background by 15 percent of its base: a
		// four-character amount gives 1 + 0.15*3 = 1.45 times the base.
		float fontOffset = mod * ( sprinkletoniumLabel.text.Length -1 );
		bg_scale.x = initial_bg_scale_x * ( 1f + fontOffset );
		sprinkletoniumBackground.transform.localScale = bg_scale;
	}
	
	public void TransitionIn()
	{
		if( OnTransitionIn != null )
		{
			OnTransitionIn();
		}
		
		//DECIDE TO START ON objectivesSummary OR scoreSummary
		//IF THERE ARE NO OBJECTIVES, SHOW SCORE SUMMARY
		if( ObjectiveManager.Instance.ActiveObjectives.Count > 0 )
		{
			objectivesSummary.gameObject.SetActive( true );
			scoreSummary.gameObject.SetActive( false );
			
			skipObjectives = false;
		}
		else
		{
			objectivesSummary.gameObject.SetActive( false );
			scoreSummary.gameObject.SetActive( true );
			
			skipObjectives = true;
		}
		
		//DELAY SHOWING PROPER DATA TILL IT IS VISIBLE AFTER TWEEN
		//SO THAT THERE IS NO FLASH :)
		Invoke("FinishTransitionIn",0.25f);
	}
	
	public void FinishTransitionIn()
	{
		StartCoroutine("FinishTransitionInTimings");
	}
	
	private IEnumerator FinishTransitionInTimings()
	{
		Debug.Log("HEADER TRANSITION IN");
		header.TransitionIn();
		
		yield return new WaitForSeconds(0.4f);
		
		//SHOW THE SPRINKLETONIUM COUNTER AND INITIALIZE
		// ITS TEXT AND BACKGROUND SPRITE PROPORTION
		sprinkletoniumContainer.animation.Play();
		
		Vector3 bg_scale = sprinkletoniumBackground.transform.localScale;
		// The base width is taken before the first SetCoins, so that call already sizes the
		// background.
		initial_bg_scale_x = bg_scale.x;
		
		
		SetCoins(ScoreManager.PlayerCurrency);
	
		yield return new WaitForSeconds(0.1f);
	
		
		if( skipObjectives )
		{
			// Marked COMPLETE so that Next takes the complete branch rather than auditing the
			// hidden objectives.
			objectivesSummary.state = UI_Gameplay_LevelComplete_ObjectivesSummary.SummaryState.COMPLETE;
			LoadScoreResults();
		}
		else
		{
			objectivesSummary.TransitionIn();
			
			yield return new WaitForSeconds(0.5f);
			
			nextButtonAnimationObject.SetActive( true );
		}
	}
	
	public void LoadScoreResults()
	{
		// currentScreen starts as objectives, the enum's first value, and nothing here sets it
		// back. This guard makes the switch happen once, whether it is reached from the skip path
		// or from the summary event.
		if( currentScreen == CurrentScreen.objectives )
		{
			currentScreen = CurrentScreen.score;
			scoreSummary.TransitionIn();
			
			objectivesSummary.gameObject.SetActive( false );
		}
	}
	
	public void OnMenuClicked()
	{
		if( OnLevelCompleteFinished != null )
		{
			OnLevelCompleteFinished();
		}
	}
	
	public void OnRestartClicked()
	{
		if( OnRestart != null )
		{
			OnRestart();
		}
	}
	
	public void OnNextClicked()
	{
		//BAIL IF HITS LAST CONGRATS SCREEN
		if( objectivesSummary.state == UI_Gameplay_LevelComplete_ObjectivesSummary.SummaryState.FINISHED )
		{
			if( OnLevelCompleteFinished != null )
			{
				OnLevelCompleteFinished();
			}
		}
		else
		{
			// In OPEN, Next audits the objective entries. In COMPLETE with canExit, the next arrow
			// plays its intro backwards and the summary leaves half a second later. FINISHED,
			// checked above, ends the screen like the menu button.
			if( objectivesSummary.state == UI_Gameplay_LevelComplete_ObjectivesSummary.SummaryState.OPEN )
			{
				objectivesSummary.AuditObjectiveElements();
			}
			else if( objectivesSummary.state == UI_Gameplay_LevelComplete_ObjectivesSummary.SummaryState.COMPLETE )
			{
				if( objectivesSummary.canExit )
				{
					//brute force cache bust - HUGE HACK THIS FEELS TERRIBLE!
					AnimationState arrowAnimationState = nextButtonAnimationObject.animation["button_right_transitionIn"];
					arrowAnimationState.speed = -1;
					// Setting time to the clip length before Play makes the reversed clip start
					// from its last frame.
					arrowAnimationState.time = arrowAnimationState.length;
					nextButtonAnimationObject.animation.Play();
					
					StartCoroutine( "BringSexyBack" );
				}
			}
			else
			{
				Debug.LogWarning("TRYING TO HIT NEXT, BUT objectiveSummary IS IN NO STATE TO DO SO!    " + objectivesSummary);
			}
		}
	}
	
	private IEnumerator BringSexyBack()
	{
		yield return new WaitForSeconds(0.5f);
		
		objectivesSummary.TransitionOut();
	}
	
	private enum CurrentScreen
    {
        objectives,
        score,
    }

	public delegate void OnTransitionInHandler();
}
