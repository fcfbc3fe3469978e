/*
 * Declares an empty MonoBehaviour subclass with no members.
 */
using UnityEngine;


public class EnemyBehavior_Old : MonoBehaviour {
}
