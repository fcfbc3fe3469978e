/*
 * Holds the results of one finished level: score, citizens, health and time bonuses, and planet
 * totals. It derives a star count from three of those results.
 */
using System.Collections.Generic;

public class LevelStatsVO 
{
	/// <summary>
	/// One star each for finishing at or under targetTime, for ending at
	/// PlayerLoadout.START_HEALTH, and for keeping all citizens. For example, a 95s finish against
	/// a 100s target with health lost and all citizens kept gives 2 stars.
	/// </summary>
	public int TotalStars
	{
		get
		{
			int stars = 0;

			if (yourTime <= targetTime)
			{
				stars++;
			}
			if (healthRemaining == PlayerLoadout.START_HEALTH)
			{
				stars++;
			}
			if (allCitizensRemaining)
			{
				stars++;
			}
			return stars;
		}
	}


	public bool didWin = true;

	public uint currentScore = 0;
	public List<uint> scores;

	public uint totalCitizens = 0;
	public uint citizensRemaining = 0;

	public uint citizenBonus = 0;
	public uint citizenBonusTotal = 0;

	public bool allCitizensRemaining = false;

	public uint healthRemaining = 0;
	public uint healthBonus = 0;
	public uint healthBonusTotal = 0;
	public bool isHealthFull = false;

	public float targetTime = 0f;
	public float yourTime = 0f;

	public float timeDiff = 0f;
	public int timeBonus = 0;

	public bool isTimeGood;

	public uint currentTotalPlanetScore;

	public uint newTotalPlanetScore;

	public int scoreTier = 0;
}
