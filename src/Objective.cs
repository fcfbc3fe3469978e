using UnityEngine;
using System.Xml;

// One objective of a planet, made from its <objective> in the config by ObjectiveManager. Begun, it listens to the
// game's events (RegisterEvents) until it ends; FinalizeObjective settles it at the end of a wave.
public abstract class Objective
{
	public const int NEW = 0;
	public const int IN_PROGRESS = 1;
	public const int COMPLETE = 2;
	public const int FAILED = 3;

	// The PlayerPrefs key that keeps whether it has been completed.
	public string key;
	public string title;
	public string description;
	public int reward;

	public int state = NEW;
	public bool hasBeenFinalized;

	private bool active;

	public bool Active
	{
		get { return active; }
		set
		{
			if (active == value)
				return;
			active = value;
			if (active)
				RegisterEvents();
			else
				DeRegisterEvents();
		}
	}

	public int State
	{
		get { return state; }
		set { state = value; }
	}

	public bool Completed
	{
		get { return state == COMPLETE; }
	}

	public void Init(ObjectiveVO objectiveVO, string inKey)
	{
		key = inKey;
		title = objectiveVO.title;
		description = objectiveVO.description;
		reward = objectiveVO.reward;
		if (objectiveVO.objectiveData != null)
			ProcessData(objectiveVO.objectiveData);
	}

	public virtual void BeginObjective()
	{
		state = IN_PROGRESS;
		hasBeenFinalized = false;
		Active = true;
	}

	public void EndObjective()
	{
		Active = false;
	}

	public virtual void FinalizeObjective()
	{
		hasBeenFinalized = true;
		EndObjective();
	}

	public virtual void RegisterEvents()
	{
	}

	public virtual void DeRegisterEvents()
	{
	}

	protected virtual void ProcessData(XmlNode objectiveData)
	{
	}

	protected int ProcessIntData(XmlNode objectiveData)
	{
		return int.Parse(objectiveData.InnerText);
	}

	public abstract float GetProgress();

	public abstract string ToProgressString();
}
