/*
 * Makes the EnemyBehavior_Attack on the same object fire every firingRate seconds in a coroutine,
 * repeatTimes times, or forever when it is -1; a value of zero or a non-positive rate starts
 * nothing.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Handles testing firing test.
/// </summary>
public class AttackTest : MonoBehaviour
{
	private EnemyBehavior_Attack attackComponent;
	public float firingRate = 2f;
	public int repeatTimes = -1;
	
	// Repeats -1 forever

	void Start()
	{
		if (repeatTimes != 0 && firingRate > 0)
		{
			attackComponent = gameObject.GetComponent<EnemyBehavior_Attack>();
			if (attackComponent != null)
			{
				StartCoroutine ("BeginAttackTest"); 
			}
		}
	}
	
	private IEnumerator BeginAttackTest ()
	{
		while (repeatTimes == -1 || repeatTimes > 0)
		{
			// The wait comes before each shot, so the first shot follows firingRate seconds after
			// Start.
			yield return new WaitForSeconds (firingRate);
			attackComponent.DoFiring();
			if (repeatTimes != -1) 
			{
				repeatTimes--;
			}
		}
	}
}
