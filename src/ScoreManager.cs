using UnityEngine;
using System.Collections.Generic;

// Keeps the player's points and sprinkletonium (SK). Points come from defeated enemies, raised by a combo: each enemy
// defeated before the combo time-out runs out adds one to the combo (up to its maximum) and is worth combo_point_value
// more per step. SK picked up in a level is held apart until the level ends and is then committed to the saved
// currency; purchases and awards change the saved currency at once. At the end of a level the points, the time, health
// and citizen bonuses go into the planet's score.
public class ScoreManager : MonoBehaviour
{
	public delegate void UIntHandler(uint value);
	public delegate void IntHandler(int value);
	public delegate void ComboChangedHandler(int newMultiplier, int actualMultiplier);
	public delegate void ComboTimeHandler(float timeLeft, float percentComplete);
	public delegate void VoidHandler();

	public static event UIntHandler OnPlayerCurrencyScoreChanged;
	public static event UIntHandler OnPlayerCurrentScoreBegin;
	public static event UIntHandler OnPlayerCurrentScoreChanged;
	public static event ComboChangedHandler OnPlayerComboChanged;
	public static event ComboTimeHandler OnPlayerComboTimeChanged;
	public static event VoidHandler OnPlayerComboExpired;
	public static event IntHandler OnWaveStartUI;

	// The key under which the level complete screen keeps a planet's best "score|stars".
	private const string V2_SCORE_KEY = "v2_score_";

	private static ScoreManager _instance;
	private static float currencyMultiplier = 1f;
	private static uint levelCurrency;

	private ScoreDataVO scoreData;
	private Dictionary<string, PlanetScoreVO> planetScores = new Dictionary<string, PlanetScoreVO>();
	private PlanetScoreVO currentPlanetScore = new PlanetScoreVO();
	private List<MajorWaveBase> levelWaves = new List<MajorWaveBase>();
	private uint levelScore;
	private int comboCount;
	private float comboTime;

	public static ScoreManager Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
				if (!_instance)
					_instance = new GameObject("__ScoreManager").AddComponent<ScoreManager>();
			}
			return _instance;
		}
	}

	public static float CurrencyMultiplier
	{
		get { return currencyMultiplier; }
	}

	// The saved currency; SK picked up in the level being played joins it when the level ends.
	public static uint PlayerCurrency
	{
		get { return GameDataManager.GetCurrency(); }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		EnemyBehavior.OnEnemyAwardScore += OnEnemyAwardScore;
		EnemyBehavior.OnEnemyDestroyed += OnEnemyDestroyed;
		SK_Pickup.OnSKPickupScore += OnSKPickupScore;
		EnemyManager.OnWaveStart += OnWaveStart;
	}

	void OnDisable()
	{
		EnemyBehavior.OnEnemyAwardScore -= OnEnemyAwardScore;
		EnemyBehavior.OnEnemyDestroyed -= OnEnemyDestroyed;
		SK_Pickup.OnSKPickupScore -= OnSKPickupScore;
		EnemyManager.OnWaveStart -= OnWaveStart;
	}

	void Update()
	{
		if (comboCount == 0)
			return;

		float timeout = scoreData.comboData.comboTimeout;
		comboTime += Time.deltaTime;
		if (comboTime >= timeout)
		{
			comboCount = 0;
			if (OnPlayerComboExpired != null)
				OnPlayerComboExpired();
		}
		else if (OnPlayerComboTimeChanged != null)
		{
			OnPlayerComboTimeChanged(timeout - comboTime, comboTime / timeout);
		}
	}

	#region SETUP
	public void SetScoreData(ScoreDataVO inScoreData)
	{
		scoreData = inScoreData;
	}

	public void SetPlanetDataVO(string sectorId, string planetId, PlanetScoreVO planetScore)
	{
		planetScores[sectorId + "_" + planetId] = planetScore;
	}

	private PlanetScoreVO GetPlanetScoreVO(string sectorId, string planetId)
	{
		string key = sectorId + "_" + planetId;
		if (!planetScores.ContainsKey(key))
			planetScores[key] = new PlanetScoreVO();
		return planetScores[key];
	}

	public void InitGameplayLevel(string sectorId, string planetId)
	{
		PlanetDataVO planet = Galaxy.GetPlanetInformation(sectorId, planetId);
		if (planet != null)
			Galaxy.CurrentPlanetData = planet;

		currentPlanetScore = GetPlanetScoreVO(sectorId, planetId);
		currentPlanetScore.ResetScore();
		currentPlanetScore.BeginLevelScoring();
		levelWaves.Clear();
		levelScore = 0;
		comboCount = 0;

		if (OnPlayerCurrentScoreBegin != null)
			OnPlayerCurrentScoreBegin(levelScore);
	}

	private void OnWaveStart(MajorWaveBase inWave)
	{
		levelWaves.Add(inWave);
		if (OnWaveStartUI != null)
			OnWaveStartUI(inWave.majorWaveId);
	}
	#endregion

	#region POINTS
	public void OnEnemyAwardScore(EnemyBehavior inEnemy)
	{
		ComboDataVO combo = scoreData.comboData;
		comboCount++;
		comboTime = 0f;
		int multiplier = Mathf.Min(comboCount, combo.comboMax);

		AddPoints(inEnemy.currentPointValue + combo.comboPointValue * (multiplier - 1));

		if (OnPlayerComboChanged != null)
			OnPlayerComboChanged(multiplier, comboCount);
	}

	// An enemy that got away ends the combo.
	public void OnEnemyDestroyed(EnemyBehavior inEnemy)
	{
		if (inEnemy.DidEscape && comboCount > 0)
		{
			comboCount = 0;
			if (OnPlayerComboExpired != null)
				OnPlayerComboExpired();
		}
	}

	public void OnFakeScore(int points)
	{
		AddPoints(points);
	}

	private void AddPoints(int points)
	{
		levelScore += (uint)points;
		if (OnPlayerCurrentScoreChanged != null)
			OnPlayerCurrentScoreChanged(levelScore);
	}

	public void SetPlanetScore(string sectorId, string planetId, uint score)
	{
		GetPlanetScoreVO(sectorId, planetId).PlanetScore = score;
	}

	public void SetPlanetHighScore(string sectorId, string planetId, uint highScore)
	{
		GetPlanetScoreVO(sectorId, planetId).PlanetHighScore = highScore;
	}

	// Sums the best score that the level complete screen has kept for every planet.
	public static int GetTotalPointsForAllPlanets()
	{
		int total = 0;
		foreach (string planetKey in Instance.planetScores.Keys)
			total += GetStoredPlanetScore(planetKey, 0);
		return total;
	}

	public static int GetStoredPlanetStars(string sectorId, string planetId)
	{
		return GetStoredPlanetScore(sectorId + "_" + planetId, 1);
	}

	private static int GetStoredPlanetScore(string planetKey, int part)
	{
		string stored = PlayerPrefs.GetString(V2_SCORE_KEY + planetKey);
		if (string.IsNullOrEmpty(stored))
			return 0;
		return int.Parse(stored.Split('|')[part]);
	}
	#endregion

	#region LEVEL STATS
	// The level just won: the points, the waves' times, the health left and the citizens saved, each bonus added in
	// turn, and the total made the planet's score.
	public LevelStatsVO CalculateWaveStats()
	{
		float targetTime = 0f;
		float yourTime = 0f;
		foreach (MajorWaveBase wave in levelWaves)
		{
			targetTime += wave.targetTime;
			yourTime += wave.playerTime;
		}
		CitizenManager citizens = CitizenManager.Instance;
		return MakeLevelStats(targetTime, yourTime, (uint)PlayerLoadout.Instance.GetPlayerHealth(), citizens.CitizenCount(), (uint)citizens.ActiveCitizenCount);
	}

	// Stats for trying out the level complete screen: the points scored so far, on time, unhurt and with every citizen.
	public LevelStatsVO GetFakeWave()
	{
		return MakeLevelStats(0f, 0f, PlayerLoadout.START_HEALTH, 0, 0);
	}

	private LevelStatsVO MakeLevelStats(float targetTime, float yourTime, uint health, uint totalCitizens, uint citizensRemaining)
	{
		LevelStatsVO stats = new LevelStatsVO();
		stats.currentScore = levelScore;
		stats.currentTotalPlanetScore = currentPlanetScore.PlanetHighScore;

		stats.targetTime = targetTime;
		stats.yourTime = yourTime;
		stats.timeDiff = targetTime - yourTime;
		stats.isTimeGood = yourTime <= targetTime;
		stats.timeBonus = Mathf.Max(0, Mathf.RoundToInt(stats.timeDiff)) * (int)scoreData.timeBonus;

		stats.healthRemaining = health;
		stats.isHealthFull = health == PlayerLoadout.START_HEALTH;
		stats.healthBonus = scoreData.healthBonus;
		stats.healthBonusTotal = health * scoreData.healthBonus;

		stats.totalCitizens = totalCitizens;
		stats.citizensRemaining = citizensRemaining;
		stats.allCitizensRemaining = citizensRemaining == totalCitizens;
		stats.citizenBonus = scoreData.citizenBonus;
		stats.citizenBonusTotal = citizensRemaining * scoreData.citizenBonus;

		stats.scores = new List<uint>();
		stats.scores.Add(levelScore);
		stats.scores.Add(stats.scores[0] + (uint)stats.timeBonus);
		stats.scores.Add(stats.scores[1] + stats.healthBonusTotal);
		stats.scores.Add(stats.scores[2] + stats.citizenBonusTotal);
		stats.newTotalPlanetScore = stats.scores[3];

		currentPlanetScore.ResetScore();
		currentPlanetScore.SetScore(stats.newTotalPlanetScore);
		currentPlanetScore.EndLevelScoring();
		stats.scoreTier = currentPlanetScore.ScoreTargetTier;
		return stats;
	}
	#endregion

	#region CURRENCY
	public void SetInitialCurrencyMultiplier(uint multiplier)
	{
		currencyMultiplier = multiplier;
	}

	public void OnSKPickupScore(uint inSKScore, bool useMultiplier, bool depositImmediately)
	{
		uint amount = useMultiplier ? (uint)(inSKScore * currencyMultiplier) : inSKScore;
		if (depositImmediately)
		{
			AwardCurrency(amount);
			return;
		}
		levelCurrency += amount;
		NotifyCurrencyChanged();
	}

	public static void ResetLevelCurrency()
	{
		levelCurrency = 0;
	}

	public static void CommitLevelCurrency()
	{
		GameDataManager.SetCurrency(PlayerCurrency + levelCurrency);
		levelCurrency = 0;
		NotifyCurrencyChanged();
	}

	public bool SKCanAfford(uint cost)
	{
		return PlayerCurrency >= cost;
	}

	public void MakePurchase(uint cost)
	{
		if (!SKCanAfford(cost))
			return;
		GameDataManager.SetCurrency(PlayerCurrency - cost);
		NotifyCurrencyChanged();
	}

	public void AwardCurrency(uint amount)
	{
		GameDataManager.SetCurrency(PlayerCurrency + amount);
		NotifyCurrencyChanged();
	}

	public static void AwardFreeSK(uint amount)
	{
		Instance.AwardCurrency(amount);
	}

	// The HUD shows the saved currency and what the level has picked up so far.
	private static void NotifyCurrencyChanged()
	{
		if (OnPlayerCurrencyScoreChanged != null)
			OnPlayerCurrencyScoreChanged(PlayerCurrency + levelCurrency);
	}
	#endregion

	#region WEAPON SLOTS
	// Slots are counted from 1; the config lists each slot's cost in order.
	public int GetNextWeaponSlotCost(int slotNumber)
	{
		return WeaponsCatalog.Instance.GetWeaponSlotCostAtIndex(slotNumber - 1);
	}

	public bool CanPlayerAffordWeaponSlot(int slotNumber)
	{
		int cost = GetNextWeaponSlotCost(slotNumber);
		return cost >= 0 && SKCanAfford((uint)cost);
	}

	public void PurchaseWeaponSlot(int slotNumber)
	{
		MakePurchase((uint)GetNextWeaponSlotCost(slotNumber));
	}
	#endregion
}
