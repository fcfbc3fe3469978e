/// <summary>
/// Tutorial condition that completes when a minor wave list finishes. The signal comes either from
/// the static wave-list event it subscribes to while registered or from the base OnWaveListComplete
/// callback, and both paths call MarkConditionComplete.
/// </summary>
public class TutorialWave_Condition_DefeatWaveListEnemies : TutorialWave_Condition 
{
	public TutorialWave_Condition_DefeatWaveListEnemies()
	{
		
	}
	
	#region Unity Callbacks

	protected override void Awake() 
	{
		conditionName = "DefeatWaveListEnemies";
	}
	#endregion // Unity Callbacks
	
	#region Condition Methods
	public override void Begin()
	{
		base.Begin();		
	}
	
	public override void RegisterEvents()
	{
		base.RegisterEvents();
		MinorWaveList.OnGlobalMinorWaveListComplete += HandleOnWaveListComplete;
	}
	
	public override void DeRegisterEvents()
	{
		base.DeRegisterEvents();
		// The event is static, so without this removal it would keep calling this instance.
		MinorWaveList.OnGlobalMinorWaveListComplete -= HandleOnWaveListComplete;
	}
	#endregion // Condition Methods
	
	#region Event handlers
	
	void HandleOnWaveListComplete ()
	{
		MarkConditionComplete();
	}
	
	#endregion // Event handlers

	#region Callbacks

	public override void OnWaveListComplete()
	{
		MarkConditionComplete();
	}
	#endregion // Callbacks
}
