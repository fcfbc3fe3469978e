/*
 * Minor wave that, after a spawn, passes the first active enemy, cast to EnemyBehavior_Boss, to a
 * registered callback once and then clears that callback.
 */
using UnityEngine;

public class MinorWave_Boss : MinorWave
{
	#region
	
	public delegate void GetBossDelegate(EnemyBehavior_Boss boss);

	#endregion

	#region private members

	private GetBossDelegate myDelegate;
	private EnemyBehavior bossEB;

	#endregion
	
	#region class methods

	protected override void SpawnNext()
	{
		base.SpawnNext();
		
		if (myDelegate != null)
		{
			myDelegate(activeEnemyList[0] as EnemyBehavior_Boss);
			myDelegate=null;
		}
	}

	public void SetBossRegisterDelegate(GetBossDelegate inDelegate)
	{
		myDelegate = inDelegate;
	}

	#endregion
}
