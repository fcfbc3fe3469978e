/*
 * The scene's shared particle effects: Burst moves the impact particle system to a point and emits
 * a burst there.
 */
using UnityEngine;

public class WelralinParticleManager : MonoBehaviour
{
	private static WelralinParticleManager instance;

	public ParticleSystem impactParticles;
	public int burstCount = 20;

	public static WelralinParticleManager Instance
	{
		get
		{
			if (!instance) instance = (WelralinParticleManager)FindObjectOfType(typeof(WelralinParticleManager));
			return instance;
		}
	}

	public void Burst(Vector3 position)
	{
		if (impactParticles == null) return;
		impactParticles.transform.position = position;
		impactParticles.Emit(burstCount);
	}
}
