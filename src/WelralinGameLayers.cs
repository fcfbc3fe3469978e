using UnityEngine;

// The project's layer numbers.
public enum WelralinGameLayers
{
	PlayerLethalLayer = 14,
	EnemyProjectileLayer = 15
}
