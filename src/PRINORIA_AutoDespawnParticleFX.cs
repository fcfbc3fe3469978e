/*
 * A pooled particle effect that plays when it is spawned and goes back to the pool named poolName
 * once its particles have died out.
 */
using UnityEngine;

public class PRINORIA_AutoDespawnParticleFX : MonoBehaviour
{
	public string poolName;
	private ParticleSystem particles;

	void OnEnable()
	{
		particles = GetComponentInChildren<ParticleSystem>();
		if (particles != null) particles.Play(true);
	}

	void Update()
	{
		if (particles == null || !particles.IsAlive(true))
		{
			PoolManager.Pools[poolName].Despawn(transform);
		}
	}
}
