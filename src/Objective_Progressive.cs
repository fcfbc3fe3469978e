using UnityEngine;

// An objective that counts toward a target: settled at the end of a wave, it is complete once its progress is full.
public abstract class Objective_Progressive : Objective
{
	public override void FinalizeObjective()
	{
		if (state == NEW || hasBeenFinalized)
			return;

		if (state == IN_PROGRESS)
			state = GetProgress() >= 1f ? COMPLETE : FAILED;

		base.FinalizeObjective();
	}
}
