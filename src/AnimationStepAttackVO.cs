/*
 * Holds the settings for an attack animation step. Init reads the firing time from a '|'-separated
 * list of '_'-separated pairs, picking the entry for the current enemy, and marks the step as an
 * attack step.
 */
using UnityEngine;

[System.Serializable()]
[ExecuteInEditMode()]
public class AnimationStepAttackVO : AnimationStepVO 
{
	public string firingTimingString;

	private float firingTime;
	public float FiringTime
	{
		get{ return firingTime; }
	}

	public float cooldownTime;

	public delegate void OnFiringTimeoutHandler();
	public static event OnFiringTimeoutHandler OnFiringTimeout;

	public override void Init(int inEntityId)
	{
		base.Init (inEntityId);

		// Overrides the PreviousStepType that base.Init just set, so attack steps always start
		// with AttackStep as their previous type.
		stepType = PreviousStepType = AnimationStepType.AttackStep;
		if (!string.IsNullOrEmpty(firingTimingString))
		{
			try
			{
				var curPair = firingTimingString.Split('|');
				// For example, "a|x_1.5|y_2.0" with enemyId 0 picks entry 1, "x_1.5". With enemyId
				// 5 the index is out of range, so it falls back to entry 1 and firingTime becomes
				// 1.5.
				if (enemyId+1 < curPair.Length)
				{
					curPair = curPair[enemyId+1].Split('_');	
				}
				else
				{
					curPair = curPair[1].Split('_');	
				}

				firingTime = float.Parse(curPair[1]);
			}
			catch
			{
				Debug.Log("something went wrong parsing firing times");
			}
		}
		else
		{
			Debug.Log("firingTimingString isn't specified");
		}
	}
}
