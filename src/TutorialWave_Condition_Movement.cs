/*
 * Tutorial condition that spawns a movement marker and completes when the player reaches it. The
 * marker raises OnMarkerHit and then removes itself.
 */
using UnityEngine;

public class TutorialWave_Condition_Movement : TutorialWave_Condition 
{
	#region Public Variables
	public Tutorial_MovementMarker markerPrefab;
	public float markerHeading = 0.0f;
	#endregion // Public Variables
	
	#region Private Variables
	private Tutorial_MovementMarker marker;
	#endregion // Private Variables
	
	#region Unity Callbacks

	protected override void Awake() 
	{
		conditionName = "Movement";
	}
	#endregion // Unity Callbacks
	
	#region Condition Methods
	public override void Begin()
	{
		base.Begin();
		Debug.Log ("movement marker begin");
		if(markerPrefab != null)
		{
			Debug.Log ("had markerprefab ref... instantiating now");
			
			// The marker is placed at the world origin, rotated markerHeading degrees about z.
			marker = (Tutorial_MovementMarker)Instantiate(markerPrefab, Vector3.zero, Quaternion.Euler( 0, 0, markerHeading ));
			marker.OnMarkerHit += OnMarkerReached;
		}
	}

	/// <summary>
	/// Empty because Begin subscribes on the spawned marker. Without markerPrefab no marker exists,
	/// and nothing here completes the condition.
	/// </summary>
	public override void RegisterEvents()
	{

	}
	
	public override void DeRegisterEvents()
	{
		if(marker != null)
		{
			marker.OnMarkerHit -= OnMarkerReached;
		}
	}
	#endregion // Condition Methods
	
	#region Event handlers
	private void OnMarkerReached ()
	{
		Debug.Log("we hit a marker!");
		MarkConditionComplete();
	}
	
	private void HandleOnMovePressed ()
	{
		Debug.Log ("move was pressed");
	}
	
	#endregion // Event handlers

}
