/*
 * Shows the level-complete score breakdown. SetStats fills each score item from a LevelStatsVO,
 * merges this level's result into the planet's stored best score and stars in PlayerPrefs, and
 * submits the all-planets total to the leaderboard on a new high score. TransitionIn then clears
 * the display and reveals the score items one at a time, waiting for each to finish and updating
 * the running total label. After that, ShowStats reveals the earned stars one per second. SetStats
 * must run first, because both coroutines and the high-score label read what it stores. Planets
 * whose id contains "ARB" store zero stars, hide the star assets and never get perfect flags.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class UI_Gameplay_LevelComplete_ScoreSummary : MonoBehaviour
{
    private const string POSTFIX_SECONDS = "SECONDS";

    public List<UI_CitizenIndicator> citizenIndicators = new List<UI_CitizenIndicator>();

    public List<UI_HealthHeartContainer> heartContainer = new List<UI_HealthHeartContainer>();

    public List<LevelComplete_ScoreItem> scoreItems = new List<LevelComplete_ScoreItem>();

    public List<UI_HealthHeartElement> healthHearts;

    public UILabel finalScoreLabel;

    public UILabel previousHighScore;

    public GameObject highScoreCelebration;

    public List<UI_LevelCompleteStar> levelCompleteStars;

    public List<GameObject> starAssets = new List<GameObject>();

    private LevelStatsVO _levelStats;

    private LevelComplete_ScoreItem currentScoreItem;

    public GameObject finalScoreAnimator;

    private int currentScoreItemIndex;

    private int planetHighScore;

    private int planetHighStars;

    private bool newHighScore;

    /// <summary>
    /// Together with the sector and planet ids, this forms the PlayerPrefs key. For example, sector
    /// 2 and planet P5 give "v2_score_2_P5". The stored value is "score|stars".
    /// </summary>
    public static string V2_SCORE_KEY = "v2_score_";


    public void SetStats(LevelStatsVO inWaveStats)
    {
        Debug.Log("SET STATS --------------------------------------------");
        _levelStats = inWaveStats;
        // currentScoreItem is set before each call because SetDataAtItemIndex writes through that
        // field, not through its index argument.
        for (int i = 0; i < scoreItems.Count; i++)
        {
            currentScoreItem = scoreItems[i];
            SetDataAtItemIndex(i);
        }
        string key = V2_SCORE_KEY + Galaxy.CurrentPlanetData.sectorId + "_" + Galaxy.CurrentPlanetData.id;
        string storedScore = PlayerPrefs.GetString(key);
        // With no stored value, planetHighScore and planetHighStars keep their current field
        // values. Otherwise a value such as "1500|3" is split on '|' into 1500 and 3.
        if (storedScore != null && storedScore != string.Empty)
        {
            string[] parts = storedScore.Split("|".ToCharArray());
            planetHighScore = int.Parse(parts[0]);
            planetHighStars = int.Parse(parts[1]);
        }
        // This is the only assignment to newHighScore, so once true it stays true for this
        // component.
        if (_levelStats.newTotalPlanetScore > planetHighScore)
        {
            newHighScore = true;
            planetHighScore = (int)_levelStats.newTotalPlanetScore;
        }
        if (_levelStats.TotalStars > planetHighStars)
        {
            planetHighStars = _levelStats.TotalStars;
        }
        Debug.Log("Galaxy.currentPlanetData.id: " + Galaxy.CurrentPlanetData.id);
        string newScore;
        // Planets whose id contains "ARB" always store 0 as the star count and have every star
        // asset hidden.
        if (Galaxy.CurrentPlanetData.id.Contains("ARB"))
        {
            newScore = planetHighScore + "|0";
            for (int j = 0; j < starAssets.Count; j++)
            {
                starAssets[j].SetActive(false);
            }
        }
        else
        {
            newScore = planetHighScore + "|" + planetHighStars;
        }
        // PlayerPrefs is written only when the value changed. A beaten score always changes it, so
        // the leaderboard update runs on every new high score with the total reported by
        // ScoreManager.
        if (newScore != storedScore)
        {
            PlayerPrefs.SetString(key, newScore);
            if (newHighScore)
            {
                int totalPointsForAllPlanets = ScoreManager.GetTotalPointsForAllPlanets();
                Debug.Log("NEW HIGH SCORE!!!! " + totalPointsForAllPlanets);
                LeaderboardManager.Instance.UpdateLeaderboard(totalPointsForAllPlanets);
            }
        }
    }

    public void TransitionIn()
    {
        ClearValues();
        gameObject.SetActive(true);
        // planetHighScore already includes this level's score when that score beat the stored one,
        // so this label shows the updated best.
        previousHighScore.text = planetHighScore.ToString();
        // StartCoroutine by name only finds the method while it is still called ShowTotals.
        StartCoroutine("ShowTotals");
    }

    private IEnumerator ShowTotals()
    {
        // An empty list only costs one extra frame. The loop below then does nothing, and the
        // celebration and star reveal still follow.
        if (scoreItems == null || scoreItems.Count == 0)
        {
            yield return null;
        }
        currentScoreItemIndex = 0;
        // The index is advanced inside ContinueTotals. Without that call, the loop would replay
        // the same item forever.
        while (currentScoreItemIndex < scoreItems.Count)
        {
            currentScoreItem = scoreItems[currentScoreItemIndex];
            SetDataAtItemIndex(currentScoreItemIndex);
            currentScoreItem.TransitionIn();
            // Polls once per frame until the item sets isComplete.
            while (!currentScoreItem.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }
            ContinueTotals();
        }
        if (newHighScore)
        {
            highScoreCelebration.SetActive(true);
        }
        TransitionInComplete();
    }

    private void ContinueTotals()
    {
        if (currentScoreItem.showFlavorText)
        {
            currentScoreItem.DoShowFlavorText();
        }
        // The total label shows the cumulative score reached after this item, not the item's own
        // value.
        finalScoreLabel.text = currentScoreItem.scoreToDate.ToString();
        finalScoreAnimator.animation.Play();
        currentScoreItemIndex++;
    }

    /// <summary>
    /// Each index has a fixed meaning: 0 is the target time, 1 the player's time plus one second, 2
    /// the time bonus, 3 health out of 3, and 4 the citizens. Items 0 and 1 both carry scores[0].
    /// Items 2 to 4 must be the cast subclasses, or the cast throws. Other indexes set nothing.
    /// </summary>
    private void SetDataAtItemIndex(int index)
    {
        string timeText = string.Empty;
        bool inIsPerfect = false;
        switch (index)
        {
            case 0:
                timeText = WelralinUtils.TimeFormatSecondsToMinutesSeconds(_levelStats.targetTime);
                currentScoreItem.SetData(timeText, false);
                currentScoreItem.scoreToDate = _levelStats.scores[0];
                break;
            case 1:
                timeText = WelralinUtils.TimeFormatSecondsToMinutesSeconds(_levelStats.yourTime + 1f);
                currentScoreItem.SetData(timeText, false);
                currentScoreItem.scoreToDate = _levelStats.scores[0];
                break;
            case 2:
                inIsPerfect = false;
                if (!Galaxy.CurrentPlanetData.id.Contains("ARB") && _levelStats.isTimeGood)
                {
                    inIsPerfect = true;
                }
                ((LevelComplete_ScoreItemRolling)currentScoreItem).SetData(_levelStats.timeBonus, inIsPerfect);
                currentScoreItem.scoreToDate = _levelStats.scores[1];
                break;
            case 3:
                if (!Galaxy.CurrentPlanetData.id.Contains("ARB") && _levelStats.isHealthFull)
                {
                    inIsPerfect = true;
                }
                ((LevelComplete_ScoreItem_IconBonus)currentScoreItem).SetData(_levelStats.healthRemaining, 3u, _levelStats.healthBonus, _levelStats.healthBonusTotal, inIsPerfect);
                currentScoreItem.scoreToDate = _levelStats.scores[2];
                break;
            case 4:
                if (!Galaxy.CurrentPlanetData.id.Contains("ARB") && _levelStats.allCitizensRemaining)
                {
                    inIsPerfect = true;
                }
                ((LevelComplete_ScoreItem_IconBonus)currentScoreItem).SetData(_levelStats.citizensRemaining, _levelStats.totalCitizens, _levelStats.citizenBonus, _levelStats.citizenBonusTotal, inIsPerfect);
                currentScoreItem.scoreToDate = _levelStats.scores[3];
                break;
        }
    }

    private void HandleOnDataRollUpdate(float progress)
    {
    }

    private void HandleOnDataRollBegin()
    {
    }

    private void ClearValues()
    {
        finalScoreLabel.text = string.Empty;
        highScoreCelebration.SetActive(false);
        // Hides every citizen indicator and heart container. Stars and star assets are not reset
        // here.
        int i = 0;
        for (i = 0; i < citizenIndicators.Count; i++)
        {
            citizenIndicators[i].gameObject.SetActive(false);
        }
        for (i = 0; i < heartContainer.Count; i++)
        {
            heartContainer[i].gameObject.SetActive(false);
        }
    }

    public void TransitionInComplete()
    {
        // Runs only after ShowTotals has finished walking through the score items.
        StartCoroutine("ShowStats");
    }

    public void TransitionOut()
    {
    }

    private IEnumerator ShowStats()
    {
        if (!Galaxy.CurrentPlanetData.id.Contains("ARB"))
        {
            // Reveals stars one per second, up to TotalStars, so levelCompleteStars needs at least
            // that many entries. Planets whose id contains "ARB" show none.
            for (int i = 0; i < _levelStats.TotalStars; i++)
            {
                levelCompleteStars[i].TransitionIn();
                yield return new WaitForSeconds(1f);
            }
        }
        if (newHighScore)
        {
            highScoreCelebration.SetActive(true);
        }
        yield return null;
    }
}
