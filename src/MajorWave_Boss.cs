/*
 * Spawns one boss prefab at the origin on Begin and steps it each frame. When the boss reports
 * completion, it destroys the boss and raises the major-wave-complete event.
 */
using UnityEngine;

public class MajorWave_Boss : MajorWaveBase
{
	#region

	#endregion

	#region inspector editable members
	
	public Transform bossPrefab;

	public float startHeading = 0.0f;
	public float startHeight = 40.0f;

	#endregion

	#region private members

	private EnemyBehavior_Boss_TEST boss;

	#endregion
	
	#region class methods
	
	public override void Begin(int inMajorWaveId)
	{
		base.Begin(inMajorWaveId);

		boss = ((Transform)Instantiate(bossPrefab, Vector3.zero, Quaternion.identity)).gameObject.GetComponent<EnemyBehavior_Boss_TEST>();
		boss.SetProps(0, null, startHeading, startHeight, 0, 0, "lobsterMobsters", true);
		boss.OnEnemyComplete += b => { Destroy(b.gameObject); NotifyMajorWaveComplete(); };
	}
	
	public override bool Step()
	{
		bool stillDeploying = true;

		// Before a boss exists, or after it is destroyed, Unity's null check fails and Step
		// returns true.
		if(boss)
			stillDeploying = boss.Step();

		return stillDeploying;
	}

	#endregion
}
