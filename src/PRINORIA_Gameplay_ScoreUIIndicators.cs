/*
 * Keeps the on-screen score, currency, combo and wave readouts in step with ScoreManager events.
 * OnEnable subscribes the handlers and OnDisable removes them, so the object reacts only while it
 * is active. A score change stores a target and restarts the UpdateScoreUI coroutine, which rolls
 * the shown number up to that target and widens the background whenever the digit count changes. A
 * currency change replaces the text at once, drops any running tweens, slides the counter in from
 * above and schedules a fade back. Combo events toggle the multiplier label and its max or not-max
 * container, and the start of a wave pops the wave number.
 */
using System.Collections;
using UnityEngine;

public class PRINORIA_Gameplay_ScoreUIIndicators: MonoBehaviour{
    const int MAX_COMBO = 15;
	
	public UILabel currentScoreLabel;
	public GameObject currentScoreLabelContainer;
	public Transform scoreBackground;
	public int backgroundPadding;
	/// <summary>
	/// Read once in Awake. Every score background resize keeps this y and z and recomputes only x
	/// from the digit count.
	/// </summary>
	Vector3 _startingBackScale;
	
	public float scoreNumeralWidth = 58;
	int lastScoreDigitsDisplayed;
	int currentNumberDigits = 1;
	
	/// <summary>
	/// Float value the roll has reached so far. It is kept between calls, so a new target continues
	/// from what is on screen rather than from zero.
	/// </summary>
	float currentDisplayedScore;
	uint scoreToHit;
	public Color scoreColor;
	public float scoreColorInTime = 1;
	public float scoreColorOutTime = 1;

	public Vector3 scoreScaleInFactor = Vector3.one;
	public Vector3 scoreScaleOutFactor = Vector3.one;
	
	string defaultCurrencyPadding = "00000";
	char zero = '0';
	
	TweenColor currentScoreColorTween;
	
	public UILabel currencyLabel;
	public GameObject currencyContainer;
	public Transform currencyBackground;
	Vector3 _startingCurrencyBackScale;
	public int currencyBackgroundPadding;
	
	public UILabel positiveCurrencyDigits;
	public float currencyNumeralWidth = 58;
	int lastCurrencyDigitsDisplayed = -1;
	
	public Color currencyInColor;
	public Color currencyOutColor;
	
	public float currencyInTime = 1;
	public float currencyOutTime = 1;
	
	TweenPosition currencyPosition;
	Vector3 currencyUpdateStartPos;
	Vector3 currencyUpdateEndPos;
	
	Vector3 _initialCurrencyBackgroundScale;
	
	TweenColor currencyColor;
	
	public UILabel multiplierLabel;
	public UISlider comboTimerProgress;
	public GameObject comboMaxContainer;
	public GameObject comboNotMaxContainer;
	
	#region ignore wave UI + UT
	public GameObject waveUIContainer;
	public UILabel waveUILabel;
	public Color waveDefaultColor;
	public Vector3 waveScaleInFactor;
	
	int testScore;
	
	int _difference;
	#endregion
	
	void Awake(){
		if(waveUILabel){
			waveDefaultColor = waveUILabel.color;
		}
		
		// Captured before any tween runs, so later resizes are based on the authored scales.
		_startingBackScale = scoreBackground.localScale;
		_startingCurrencyBackScale = currencyBackground.localScale;
	}

	void OnEnable(){
		ScoreManager.OnPlayerCurrentScoreBegin += InitializeElements;
		ScoreManager.OnPlayerCurrentScoreChanged += UpdateCurrentScore;
		ScoreManager.OnPlayerCurrencyScoreChanged += UpdateCurrency;
		
		ScoreManager.OnPlayerComboChanged += OnPlayerCurrentMultiplierChanged;
		ScoreManager.OnPlayerComboTimeChanged += OnComboTimerChanged;
		ScoreManager.OnPlayerComboExpired += OnComboExpired;
		
		ScoreManager.OnWaveStartUI += OnWaveStartUI;
		
		// The counter rests at its authored position; each currency update snaps it 6 units higher
		// and tweens it back down to here.
		currencyUpdateEndPos = currencyContainer.transform.localPosition;
		currencyUpdateStartPos = new Vector3(currencyUpdateEndPos.x, currencyUpdateEndPos.y + 6, currencyUpdateEndPos.z);
		
		// -1 matches no real digit count, so the next currency update always resizes its
		// background.
		lastCurrencyDigitsDisplayed = lastScoreDigitsDisplayed = -1;
	}
	
	void OnDisable(){
		ScoreManager.OnPlayerCurrentScoreBegin -= InitializeElements;
		ScoreManager.OnPlayerCurrentScoreChanged -= UpdateCurrentScore;
		ScoreManager.OnPlayerCurrencyScoreChanged -= UpdateCurrency;
		
		ScoreManager.OnPlayerComboChanged -= OnPlayerCurrentMultiplierChanged;
		ScoreManager.OnPlayerComboTimeChanged -= OnComboTimerChanged;
		ScoreManager.OnPlayerComboExpired -= OnComboExpired;
		
		ScoreManager.OnWaveStartUI -= OnWaveStartUI;
	}
	
	public void InitializeElements(uint newScore){
		UpdateCurrentScore(newScore);
		positiveCurrencyDigits.text = ScoreManager.PlayerCurrency.ToString();
		lastCurrencyDigitsDisplayed = positiveCurrencyDigits.text.Length;
		// Width is numeral width times digit count plus padding on both sides: 1234 with width 58
		// and padding 10 gives 58*4 + 20 = 252. It is set directly here, without a tween, for the
		// starting value.
		float adjustedXScale = currencyNumeralWidth * lastCurrencyDigitsDisplayed + (currencyBackgroundPadding * 2);
		Vector3 adjustedScale = new Vector3(adjustedXScale, _startingCurrencyBackScale.y, _startingCurrencyBackScale.z);
		currencyBackground.localScale = adjustedScale;
	}
	
	public void UpdateCurrentScore(uint newScoreToHit){
		scoreToHit = newScoreToHit;
		
		// A zero target is stored but starts no roll and no tween.
		if(scoreToHit == 0){
			return;
		}
		
		// Roll speed in units per second: with a target of 1000 and 200 shown, speed is 1000 - 50
		// = 950.
		speed = (float)scoreToHit - (currentDisplayedScore  * 0.25f);
		currentScoreLabel.color = scoreColor;
		TweenColor.Begin(currentScoreLabel.gameObject, scoreColorInTime, scoreColor);
		
		TweenScale.Begin(currentScoreLabelContainer, 0.2f, scoreScaleInFactor);
		
		// Stopping by name first keeps only one roll running; a new target mid-roll restarts it
		// from the value currently shown.
		StopCoroutine("UpdateScoreUI");
		StartCoroutine("UpdateScoreUI");
	}
	
	public void UpdateCurrency(uint newCurrencyAmount){
		//lazy this switches into the changing number state but delays the command to trans out
		positiveCurrencyDigits.text = newCurrencyAmount.ToString();
		// Each change resets the timer, so the fade-out runs only currencyInTime seconds after the
		// latest change.
		CancelInvoke("TransitionCurrencyNormal");
		Invoke("TransitionCurrencyNormal", currencyInTime);
		
		//delete the existing tweens so we don't stall any animations still in progress
		if(currencyPosition){
			Destroy(currencyPosition);
		}
		if(currencyColor){
			Destroy(currencyColor);
		}
		/*
		 * if the character count is different, fire a background tween to adjust the width of 
		 * the background.
		 * 
		 */
		if(lastCurrencyDigitsDisplayed != positiveCurrencyDigits.text.Length){
			lastCurrencyDigitsDisplayed = positiveCurrencyDigits.text.Length;
			float adjustedXScale = currencyNumeralWidth * lastCurrencyDigitsDisplayed + (currencyBackgroundPadding * 2);
			Vector3 adjustedScale = new Vector3(adjustedXScale, _startingCurrencyBackScale.y, _startingCurrencyBackScale.z);
			TweenScale tweenScale = TweenScale.Begin(currencyBackground.gameObject, 1, adjustedScale);
			tweenScale.method = UITweener.Method.ElasticOut;
		}
		
		positiveCurrencyDigits.color = currencyInColor;
		
		currencyContainer.transform.localPosition = currencyUpdateStartPos;
		currencyPosition = TweenPosition.Begin(currencyContainer, 0.3f, currencyUpdateEndPos);
	}
	
	public void OnPlayerCurrentMultiplierChanged(int newMultiplier, int actualMultiplier){
		
		if(multiplierLabel.gameObject.activeSelf == false){
			multiplierLabel.gameObject.SetActive(true);
		}
		
		multiplierLabel.text = newMultiplier.ToString();
		// Exactly one container is active: the max one at 15 or more, the other one below that.
		comboMaxContainer.SetActive(newMultiplier >= MAX_COMBO);
		comboNotMaxContainer.SetActive(newMultiplier < MAX_COMBO);
	}
	
	public void OnComboTimerChanged(float timeLeft, float percentComplete){
		int newDisplay = Mathf.Clamp(Mathf.CeilToInt(timeLeft), 0, 100);
		
		comboTimerProgress.sliderValue = percentComplete;
	}
	
	public void OnComboExpired(){
		// Hidden here and shown again by the next multiplier change.
		this.multiplierLabel.gameObject.SetActive(false);
	}
	
	#region transitions and other visuals
	
	void TransitionCurrencyNormal(){
		// Reached only through Invoke from UpdateCurrency. The tween is kept in currencyColor so
		// the next update can destroy it before it finishes.
		currencyColor = TweenColor.Begin(currencyLabel.gameObject, currencyOutTime, currencyOutColor);
		
		currencyColor.steeperCurves = true;
	}
	
	#endregion
	
	public void RushScores(){
	}
	
	//for testing self contained
	IEnumerator UT_ScoreUI(){
		
		yield return new WaitForSeconds(1);
		UpdateCurrentScore((uint)9);
		
		yield return new WaitForSeconds(3);
		UpdateCurrentScore((uint)99);
		
		yield return new WaitForSeconds(3);
		UpdateCurrentScore((uint)999);
		
		yield return new WaitForSeconds(3);
		UpdateCurrentScore((uint)9999);
	}
	
	float speed = 1;
	IEnumerator UpdateScoreUI(){
		
		// The digit count starts from the value already on screen, so the background resizes only
		// when the roll crosses into a new length, for example from 99 to 100.
		int lastScoreDigitsDisplayed = currentDisplayedScore.ToString().Length;
		
		// Real time is used, so the roll still advances when Time.timeScale is zero.
		_timeAtLastFrame = Time.realtimeSinceStartup;
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		
		// If the target is at or below the shown value, the loop never runs and the label is left
		// as it is.
		while(currentDisplayedScore < (float)scoreToHit){
			_timeAtCurrentFrame = Time.realtimeSinceStartup;
			deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
			_timeAtLastFrame = _timeAtCurrentFrame;
			
			// MoveTowards never overshoots, so the last step lands exactly on the target.
			currentDisplayedScore = Mathf.MoveTowards(currentDisplayedScore, (float)scoreToHit, speed * deltaTime);
			
			// Shown truncated to a whole number.
			string newScore = ((int)currentDisplayedScore).ToString();
			/*
			 * if the character count is different, fire a background tween to adjust the width of 
			 * the background.
			 * 
			 */
			
			
			if(lastScoreDigitsDisplayed != newScore.Length){
				lastScoreDigitsDisplayed = newScore.Length;
				float adjustedXScale = scoreNumeralWidth * lastScoreDigitsDisplayed + (backgroundPadding * 2);
				
				Vector3 adjustedScale = new Vector3(adjustedXScale, _startingBackScale.y, _startingBackScale.z);
				TweenScale tweenScale = TweenScale.Begin(scoreBackground.gameObject, 1, adjustedScale);
				tweenScale.method = UITweener.Method.ElasticOut;
			}
			
			currentScoreLabel.text = newScore;
			
			// Because MoveTowards lands exactly on the target, this runs on the final step. It
			// zeroes speed and fades the color and scale back out; the next UpdateCurrentScore
			// sets a fresh speed.
			if(currentDisplayedScore == (float)scoreToHit){
				speed = 0;
				currentDisplayedScore = (float)scoreToHit;
				TweenColor.Begin(currentScoreLabel.gameObject, scoreColorOutTime, Color.white);
				TweenScale.Begin(currentScoreLabelContainer, scoreColorOutTime, scoreScaleOutFactor);
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		if(currentDisplayedScore == (float)scoreToHit){
			yield return null;
		}
	}
	
	//keep track of the last time this method was called in relation to Time.realtimeSinceStartup
	float _timeAtLastFrame;
	//keep track of the time this frame + the difference between the current time and time at the last frame
	float _timeAtCurrentFrame;
	
	float deltaTime;
	
	void OnWaveStartUI(int inWaveId){
		// Wave ids start at zero, so id 0 is shown as 1.
		waveUILabel.text = (inWaveId + 1).ToString();
		
		waveUILabel.color = Color.white;
		// Snaps to the in scale, then tweens back using the score's out time and out scale, so the
		// wave pop and the score pop share their timing.
		waveUIContainer.transform.localScale = waveScaleInFactor;
		TweenScale tweenScale = TweenScale.Begin(waveUIContainer, scoreColorOutTime, scoreScaleOutFactor);
		TweenColor tweenColor = TweenColor.Begin(waveUILabel.gameObject, scoreColorOutTime, waveDefaultColor);
	}
}
