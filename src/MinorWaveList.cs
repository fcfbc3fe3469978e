/*
 * Groups MinorWave components that start together and reports when all of them have finished.
 * Begin gives each wave this list's id and its index, starting the waves in inspector order. Step
 * steps every active wave and drops those whose Step returns false. Once none remain, it raises
 * both the per-instance completion event, which MajorWave listens to, and the static global event.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MinorWaveList : MonoBehaviour
{
	#region

	public delegate void OnMinorWaveListCompleteHandler();

	public delegate void OnTimelineEventTriggeredHandler();

	public static event OnTimelineEventTriggeredHandler OnTimelineEventTriggered;

	public event OnMinorWaveListCompleteHandler OnMinorWaveListComplete;

	public static event OnMinorWaveListCompleteHandler OnGlobalMinorWaveListComplete;

	#endregion

	#region inspector editable members

	public bool triggersTimelineEvent;

	public List<MinorWave> minorWaves = new List<MinorWave>(5);

	[HideInInspector]
	public List<GameObject> types = new List<GameObject>();
	[HideInInspector]
	public List<int> typeCounts = new List<int>();

	#endregion

	#region proteced memebers

	protected int id;

	protected List<MinorWave> activeMinorWaves = new List<MinorWave>();

	#endregion

	#region class methods

	public virtual void Begin(int inId)
	{
		id = inId;

		// Raised only when triggersTimelineEvent is false, before any minor wave starts.
		if(!triggersTimelineEvent && OnTimelineEventTriggered != null)
			OnTimelineEventTriggered();

		// A fresh list is made on each Begin, since End sets the old one to null.
		activeMinorWaves = new List<MinorWave>();
		for(int i = 0; i < minorWaves.Count; i++)
		{
			MinorWave mw = minorWaves[i];
			mw.Begin(id, i);
			activeMinorWaves.Add(mw);
		}
	}

	public virtual int GetTotalWaveListEnemiesCount()
	{
		int total = 0;

		if(minorWaves != null && minorWaves.Count > 0)
		{
			for(int i = 0; i < minorWaves.Count; i++)
			{
				// Sums configured spawn counts, not live enemies; for example, waves of 3 and 5
				// give 8.
				total += minorWaves[i].totalUnitsToSpawn;
			}
		}

		return total;
	}

	public virtual void Step()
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

			// Not tied to anything being removed this frame, so a list with no minor waves
			// completes on its first Step.
			if(activeMinorWaves.Count == 0)
			{
				NotifyMinorWaveListComplete();
				NotifyGlobalMinorWaveListComplete();
			}
		}

		completeWaves.Clear();
	}

	protected void NotifyMinorWaveListComplete()
	{
		Debug.Log("NotifyMinorWaveListComplete call");
		if(OnMinorWaveListComplete != null)
		{
			OnMinorWaveListComplete();
		}
	}

	protected void NotifyGlobalMinorWaveListComplete()
	{
		if(OnGlobalMinorWaveListComplete != null)
		{
			OnGlobalMinorWaveListComplete();
		}
	}
	
	public virtual void End()
	{
		if(activeMinorWaves != null)
		{
			activeMinorWaves.Clear();
			activeMinorWaves = null;
		}
	}

	#endregion
}
