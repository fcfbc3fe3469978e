/*
 * Tracks a planet's running score, high score and score-target tier. Adding or setting a score
 * raises the high score and sets newHighScore whenever it is beaten. EndLevelScoring turns the
 * final score into a tier of up to 3 targets. WaveScoreVO exposes read-only per-wave values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class PlanetScoreVO 
{
	private uint _planetScore = 0;
	private uint _planetHighScore = 0;
	private uint _planetRank = 0;

	private List<ScoreTargetVO> _scoreTargets;
	private int _scoreTargetTier = 0;
	public bool newHighScore = false;

	private int _currentWaveIndex = 0;

	private WaveScoreVO _currentWaveScore;

	private List<WaveScoreVO> _waveScores = new List<WaveScoreVO>();

	/// <summary>
	/// The score is added even when it is zero. The return value only reports whether scoreToAdd
	/// was nonzero.
	/// </summary>
	public bool AddScore(uint scoreToAdd)
	{
		_planetScore += scoreToAdd;
		CheckForHighScore();
		if (scoreToAdd == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Leaves the high score and newHighScore untouched.
	/// </summary>
	public void ResetScore()
	{
		Debug.Log("ResetScore");
		_planetScore = 0;
		_scoreTargetTier = 0;
	}

	/// <summary>
	/// Only raises the score, never lowers it. The return value reports whether the argument was
	/// nonzero, not whether the score changed.
	/// </summary>
	public bool SetScore(uint scoreToSet)
	{
		if (scoreToSet > _planetScore)
		{
			_planetScore = scoreToSet;
		}

		CheckForHighScore();

		if (scoreToSet == 0)
		{
			return false;
		}
		return true;
	}

	public void SetScoreTargets(List<ScoreTargetVO> inScoreTargets)
	{
		_scoreTargets = inScoreTargets;
	}


	private void CheckForHighScore()
	{
		if (_planetScore > _planetHighScore)
		{
			newHighScore = true;
			_planetHighScore = _planetScore;
		}
	}

	public uint PlanetScore
	{
		get { return _planetScore; }
		set { _planetScore = value; }
	}

	public uint PlanetHighScore
	{
		get { return _planetHighScore; }
		set { _planetHighScore = value; }
	}

	public uint PlanetRank
	{
		get { return _planetRank; }
	}

	public int ScoreTargetTier
	{
		get { return _scoreTargetTier; }
	}

	public void BeginLevelScoring()
	{
		_currentWaveIndex = 0;
	}

	/// <summary>
	/// Walks the targets in list order and stops at the first unmet one. It starts from the current
	/// tier, which only ResetScore returns to 0. For example, with targets 100/200/300, a score of
	/// 250 and tier 0, the tier becomes 2.
	/// </summary>
	public void EndLevelScoring()
	{
		if (_scoreTargets == null)
		{
			return;
		}

		for (int i = 0; i < _scoreTargets.Count; i++)
		{
			if (_planetScore >= _scoreTargets[i].value)
			{
				_scoreTargetTier = Mathf.Clamp(_scoreTargetTier + 1, 0, 3);
			}
			else
			{
				break;
			}
		}
	}

	public void GotoNextWave()
	{
		// Stops at the last wave index. With no wave scores, Count - 1 is -1, so the index keeps
		// increasing.
		if (_currentWaveIndex == _waveScores.Count - 1)
		{
			return;
		}

		_currentWaveIndex++;
	}
}

public class WaveScoreVO
{
	private int _waveId = 0;
	public int WaveId
	{
		get { return _waveId; }
	}

	private uint _currentWaveScore = 0;
	public uint CurrentWaveScore
	{
		get { return _currentWaveScore; }
	}

	private uint _highWaveScore = 0;
	public uint HighWaveScore
	{
		get { return _highWaveScore; }
	}
}
