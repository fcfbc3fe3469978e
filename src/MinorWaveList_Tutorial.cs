/*
 * Minor wave list whose completion comes from a chain of TutorialWave_Condition components. Begin
 * starts the first condition, and starts the base enemy waves only if hasEnemies is set. Each
 * condition's completion ends it and starts the next one. After the last condition, the list
 * raises its completion events, after cooldown seconds when that is nonzero. Enemy waves that
 * empty here raise only the global event. While enabled, it listens for enemy-type deregistration
 * and marks matching waves' enemy type unknown.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MinorWaveList_Tutorial : MinorWaveList
{
	#region

	public delegate void OnTutorialWaveListCompleteHandler();
	
	#endregion

	#region inspector editable members

	public List<TutorialWave_Condition> conditions;
	public bool hasEnemies = false;
	public float cooldown = 0.5f;

	#endregion

	#region private members

	private int currentConditionIndex;

	private TutorialWave_Condition currentCondition;

	OnTutorialWaveListCompleteHandler OnTutorialWaveListComplete;

	#endregion

	#region class methods

	void OnEnable()
	{
		TutorialWave_Condition_EnemyAppearance.OnEnemyTypeDeregister += MakeEnemyTypeUnknown;
	}

	public override void Begin(int inId)
	{
		currentConditionIndex = 0;

		if(conditions != null && conditions.Count > 0 && conditions[currentConditionIndex] != null)
		{
			currentCondition = conditions[currentConditionIndex];
			
			if(currentCondition == null)
			{
				Debug.LogError("No condition specified for this MinorWaveList_Tutorial name: " + this.name);
				return;
			}
		}

		if(hasEnemies) 
		{
			base.Begin(inId);
		}
		else
		{
			// Without enemies, only the id is stored and no minor wave is begun.
			id = inId;
		}

		StartCurrentCondition();
	}

	virtual protected void StartCurrentCondition()
	{
		if( currentCondition != null )
		{
			currentCondition.Begin();
			OnTutorialWaveListComplete = currentCondition.OnWaveListComplete;
			currentCondition.OnConditionComplete += OnConditionComplete;
		}
	}

	public override void End()
	{
		base.End();

		if(currentCondition != null)
			currentCondition.End();
	}

	void OnSpawnEnemy()
	{

	}

	public override void Step()
	{
		List<MinorWave> completeWaves = new List<MinorWave>();
		
		for(int i = 0; i < activeMinorWaves.Count; i++)
		{
			MinorWave mw = activeMinorWaves[i];
			
			if(!mw.Step())
			{
				completeWaves.Add(mw);
			}
		}
		
		// After iterating through all active minor waves, remove the completed ones
		if(completeWaves != null)
		{
			for(int i = 0; i < completeWaves.Count; i++)
			{
				activeMinorWaves.Remove(completeWaves[i]);
			}
		}

		// Unlike the base Step, emptied waves raise only the global event; the per-instance
		// completion that advances MajorWave comes only from the condition chain.
		if(completeWaves.Count > 0 && activeMinorWaves.Count == 0)
		{
			NotifyGlobalMinorWaveListComplete();
		}
		
		completeWaves.Clear();
	}

	void OnConditionComplete()
	{
		currentCondition.End();

		currentConditionIndex++;

		// For example, with two conditions the first completion moves the index to 1 and starts
		// that condition; the second makes it 2, equal to Count, which ends the chain.
		if(currentConditionIndex == conditions.Count)
		{
			if(cooldown == 0)
			{
				DoCalloutMinorWaveListComplete();
			}
			else
			{
				Invoke("DoCalloutMinorWaveListComplete", cooldown);
			}
		}
		else
		{
			currentCondition = conditions[currentConditionIndex];
			StartCurrentCondition();
		}
	}

	void DoCalloutMinorWaveListComplete()
	{
		NotifyMinorWaveListComplete();
		NotifyGlobalMinorWaveListComplete();
	}
	
	void OnDisable()
	{
		OnTutorialWaveListComplete = null;
		// Cancels a pending cooldown callout, so a disabled list does not report completion later.
		CancelInvoke();

		if(currentCondition != null && currentCondition.inProgress)
			currentCondition.End();

		TutorialWave_Condition_EnemyAppearance.OnEnemyTypeDeregister -= MakeEnemyTypeUnknown;
	}

	void MakeEnemyTypeUnknown(EnemyBehavior.EnemyType inEnemyType)
	{
		for(int i = 0; i < minorWaves.Count; ++i)
		{
			minorWaves[i].SetEnemyTypeUnknown(inEnemyType);
		}
	}

	#endregion
}
