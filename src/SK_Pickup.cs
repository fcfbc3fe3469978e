using UnityEngine;

// A piece of sprinkletonium dropped by a defeated enemy: it flies to the hero (the object tagged Player) and, once it
// reaches him, reports its worth and goes back to its pool.
public class SK_Pickup : MonoBehaviour
{
	public delegate void SKPickupHandler(uint inSKScore, bool useMultiplier, bool depositImmediately);
	public static event SKPickupHandler OnSKPickupScore;

	public uint skValue = 1;
	public float speed = 12f;
	public float pickupDistance = 1f;
	public string poolName = "EnemyPool";

	void Update()
	{
		GameObject hero = GameObject.FindWithTag(GameConstants.PLAYER);
		if (hero == null)
			return;

		transform.position = Vector3.MoveTowards(transform.position, hero.transform.position, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, hero.transform.position) > pickupDistance)
			return;

		// EnemyManager already drops as many pickups as the currency multiplier says, so each counts once.
		if (OnSKPickupScore != null)
			OnSKPickupScore(skValue, false, false);
		PoolManager.Pools[poolName].Despawn(transform);
	}
}
