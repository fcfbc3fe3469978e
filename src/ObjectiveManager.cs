using UnityEngine;
using System;
using System.Collections.Generic;

// Holds each planet's objectives, made from the config as the classes that their type attribute names, and the ones
// active in the level being played. A completed objective is kept in PlayerPrefs (GameDataManager's objective keys), so
// that later runs of the planet move on to the objectives not yet met.
public class ObjectiveManager
{
	private static ObjectiveManager _instance;

	public static ObjectiveManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new ObjectiveManager();
			return _instance;
		}
	}

	public List<Objective> ActiveObjectives = new List<Objective>();
	public bool canSkip = true;
	// When the current wave began, for objectives timed against it.
	public float speedDemonTimerStart;

	private Dictionary<string, List<Objective>> planetObjectives = new Dictionary<string, List<Objective>>();
	private string currentPlanetId;

	private static string MakeObjectiveKey(string sectorId, string planetId, int index)
	{
		return sectorId + "_" + planetId + "_OBJECTIVE_" + index;
	}

	public void AddLevelObjectives(PlanetDataVO planet)
	{
		List<Objective> objectives = new List<Objective>();
		for (int i = 0; i < planet.objectives.Count; i++)
		{
			ObjectiveVO objectiveVO = planet.objectives[i];
			Objective objective = (Objective)Activator.CreateInstance(Type.GetType(objectiveVO.type));
			objective.Init(objectiveVO, MakeObjectiveKey(planet.sectorId, planet.id, i));
			objectives.Add(objective);
		}
		planetObjectives[planet.id] = objectives;
	}

	public void BeginLevelObjectives(string planetId, int count)
	{
		ClearLevelObjectives();
		currentPlanetId = planetId;
		ActiveObjectives.AddRange(GetActiveObjectivesWithExclusions(new List<Objective>(), count));
		foreach (Objective objective in ActiveObjectives)
			objective.BeginObjective();
	}

	// Up to count objectives of the current planet that are not yet completed and not among the exclusions.
	public List<Objective> GetActiveObjectivesWithExclusions(List<Objective> exclusions, int count)
	{
		List<Objective> objectives = new List<Objective>();
		List<Objective> all;
		if (currentPlanetId == null || !planetObjectives.TryGetValue(currentPlanetId, out all))
			return objectives;

		foreach (Objective objective in all)
		{
			if (objectives.Count >= count)
				break;
			if (!exclusions.Contains(objective) && !objective.Completed && !GameDataManager.GetObjectiveCompleted(objective.key))
				objectives.Add(objective);
		}
		return objectives;
	}

	public void StartSpeedDemonTimer()
	{
		speedDemonTimerStart = Time.time;
	}

	// The level is won: every active objective is settled, and the ones completed are kept and pay their reward.
	public void EndLevelObjectives()
	{
		foreach (Objective objective in ActiveObjectives)
		{
			objective.FinalizeObjective();
			if (objective.Completed && !GameDataManager.GetObjectiveCompleted(objective.key))
			{
				GameDataManager.SetObjectiveCompleted(objective.key, true);
				GameDataManager.SetEarnedObjectives(GameDataManager.GetEarnedObjectives() + 1);
				ScoreManager.Instance.AwardCurrency((uint)objective.reward);
			}
		}
	}

	// The level is left or lost: the active objectives stop listening and nothing is kept.
	public void ClearLevelObjectives()
	{
		foreach (Objective objective in ActiveObjectives)
			objective.EndObjective();
		ActiveObjectives.Clear();
	}

	public void ClearLevelObjectiveSaveState(string sectorId, string planetId)
	{
		List<Objective> objectives;
		if (!planetObjectives.TryGetValue(planetId, out objectives))
			return;
		for (int i = 0; i < objectives.Count; i++)
		{
			GameDataManager.SetObjectiveCompleted(MakeObjectiveKey(sectorId, planetId, i), false);
			objectives[i].State = Objective.NEW;
		}
	}
}
