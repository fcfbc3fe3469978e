/*
 * Base for major waves. It stores the id and time results, offers overridable Begin, Step and End
 * hooks, and raises one static completion event shared by every major wave.
 */
using UnityEngine;

public class MajorWaveBase : MonoBehaviour
{
	#region

	public delegate void WaveCompleteHandler();

	public static event WaveCompleteHandler OnMajorWaveComplete;

	#endregion

	#region public members
	
	public float playerTime;
	public float finalTimeDiff;
	
	#endregion

	#region inspector editable members

	public int majorWaveId = -1;
	public float targetTime = 10f;

	#endregion

	#region properties

	public int NonZeroBasedMajorWaveId {
		get {
			// Maps the zero-based id to one-based: 0 gives 1, and the unset -1 gives 0.
			return majorWaveId + 1;
		}
	}

	#endregion

	#region class methods
	
	public virtual void Begin(int inMajorWaveId)
	{
		majorWaveId = inMajorWaveId;
	}
	
	public virtual bool Step()
	{
		return true;
	}
	
	public virtual void End()
	{
		
	}

	public void NotifyMajorWaveComplete()
	{
		if(OnMajorWaveComplete != null)
			OnMajorWaveComplete();
	}

	#endregion
}
