using UnityEngine;

// An objective that is either met or not: its subclasses fail it when the thing to avoid happens.
public abstract class Objective_Binary : Objective
{
	public override float GetProgress()
	{
		return Completed ? 1f : 0f;
	}

	public override string ToProgressString()
	{
		return (Completed ? 1 : 0) + "/1";
	}
}
