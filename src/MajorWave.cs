/*
 * Runs a major wave as an ordered sequence of MinorWaveList components from waveListing. Begin
 * resets the index and start time, starts list 0 and the objective timer. Step forwards each frame
 * to the current list. When a list raises its completion event, the handler ends that list and
 * begins the next one. After the last list it records the elapsed time, finalizes the active
 * objectives and raises the shared major-wave-complete event. Start only broadcasts the whole
 * listing to OnReportMinorWaveLists subscribers.
 */
using System.Collections.Generic;
using UnityEngine;

public class MajorWave : MajorWaveBase
{
	#region

	public delegate void DebugTimeUpdateHandler(float currentTime, float targetTime);

	public delegate void OnReportTotalsHandler(List<MinorWaveList> minorWaveLists);

	public static event DebugTimeUpdateHandler OnDebugTimeUpdate;
	public static event OnReportTotalsHandler OnReportMinorWaveLists;

	#endregion

	#region public settings members

	public MinorWaveList currentMinorWaveList;

	#endregion

	#region protected members

	protected int minorWavesCount;

	protected List<MinorWave> liveMinorWaves = new List<MinorWave>();

	protected int currentMinorWaveListId = -1;

	#endregion

	#region inspector editable members

	public List<MinorWaveList> waveListing = new List<MinorWaveList>();

	public List<GameObject> enemyTypes;
	public List<int> typeCounts;

	#endregion
	
	#region private members

	private float waveStartTime;

	private List<MinorWave> graveyard = new List<MinorWave>();

	#endregion

	#region class methods

	void Start()
	{
		CalculateTotalsAndNotify();
	}

	public override void Begin(int inMajorWaveId)
	{
		base.Begin(inMajorWaveId);

		ResetVariables();

		BeginNextMinorWaveList();

		ObjectiveManager.Instance.StartSpeedDemonTimer();
	}

	void CalculateTotalsAndNotify()
	{
		if(OnReportMinorWaveLists != null)
			OnReportMinorWaveLists(waveListing);
	}

	void ResetVariables()
	{
		currentMinorWaveListId = 0;
		waveStartTime = Time.time;
	}

	void BeginNextMinorWaveList()
	{		
		currentMinorWaveList = GetCurrentMinorWaveList();
		// This subscription is what advances currentMinorWaveListId, so without it Step would keep
		// stepping a finished list.
		currentMinorWaveList.OnMinorWaveListComplete += HandleOnMinorWaveListComplete;
		currentMinorWaveList.Begin(currentMinorWaveListId);
	}

	MinorWaveList GetCurrentMinorWaveList()
	{
		// There is no bounds check, so waveListing must hold at least one list before Begin.
		return waveListing[currentMinorWaveListId];
	}

	void HandleOnMinorWaveListComplete ()
	{
		currentMinorWaveList.End();

		currentMinorWaveListId++;

		// For example, with three lists the index goes 0, 1, 2, starting each list in turn; the
		// third completion makes it 3, which takes the else branch.
		if(currentMinorWaveListId < waveListing.Count)
		{
			BeginNextMinorWaveList();
		}
		else
		{
			AssessTimeTotals();
			NotifyMajorWaveComplete();
		}
	}

	void AssessTimeTotals()
	{
		playerTime = Time.time - waveStartTime;
		
		AnalyticsManager.LogEvent("Level", Galaxy.CurrentPlanetData.name, playerTime.ToString()); 
		
		// Positive when the player finished under targetTime, negative when slower.
		finalTimeDiff = targetTime - playerTime;
		
		foreach(Objective o in ObjectiveManager.Instance.ActiveObjectives)
			o.FinalizeObjective();
	}

	public override void End()
	{
		ResetVariables();
	}

	public bool CanGetNextMinorWave()
	{
		return true;
	}

	public int GetCurrentMinorWavesCount()
	{
		return waveListing[currentMinorWaveListId].minorWaves.Count;
	}
	
	public override bool Step()
	{
		if(currentMinorWaveList != null)
			currentMinorWaveList.Step();

		// Debug update
		if(OnDebugTimeUpdate != null)
			OnDebugTimeUpdate((Time.time - waveStartTime), targetTime);
		
		return true;
	}

	#endregion
}
