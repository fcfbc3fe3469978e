/*
 * Shared string constants naming the player, planet, hazard and enemy categories.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour {

    public const string PLAYER = "Player";
    public const string PLANET = "Planet";
    public const string HAZARD = "Hazard";
    public const string ENEMY = "Enemy";
}
